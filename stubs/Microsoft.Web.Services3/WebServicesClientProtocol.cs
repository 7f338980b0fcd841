// Stand-in for Microsoft Web Services Enhancements 3.0 (Microsoft.Web.Services3.dll) as the DHL client uses it: a
// SOAP client protocol whose request context holds security tokens; each token is written into the wsse:Security
// header of every request the protocol sends.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Security.Cryptography;
using System.Web.Services.Protocols;
using System.Xml;
using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3
{
    public class WebServicesClientProtocol : SoapHttpClientProtocol
    {
        public SoapContext RequestSoapContext { get; } = new SoapContext();

        protected override XmlWriter GetWriterForMessage(SoapClientMessage message, int bufferSize)
        {
            return new SecurityHeaderWriter(base.GetWriterForMessage(message, bufferSize), RequestSoapContext.Security);
        }
    }

    public class SoapContext
    {
        public Security.Security Security { get; } = new Security.Security();
    }

    /// <summary>
    /// Passes the envelope on to the inner writer and puts the soap:Header with wsse:Security in front of soap:Body.
    /// </summary>
    internal class SecurityHeaderWriter : XmlWriter
    {
        private readonly XmlWriter w;
        private readonly Security.Security security;

        public SecurityHeaderWriter(XmlWriter inner, Security.Security security)
        {
            w = inner;
            this.security = security;
        }

        public override void WriteStartElement(string prefix, string localName, string ns)
        {
            if (localName == "Body" && security.Tokens.Count > 0)
            {
                w.WriteStartElement(prefix, "Header", ns);
                security.WriteXml(w, prefix, ns);
                w.WriteEndElement();
            }
            w.WriteStartElement(prefix, localName, ns);
        }

        public override WriteState WriteState => w.WriteState;
        public override void Flush() => w.Flush();
        public override void Close() => w.Close();
        public override string LookupPrefix(string ns) => w.LookupPrefix(ns);
        public override void WriteBase64(byte[] buffer, int index, int count) => w.WriteBase64(buffer, index, count);
        public override void WriteCData(string text) => w.WriteCData(text);
        public override void WriteCharEntity(char ch) => w.WriteCharEntity(ch);
        public override void WriteChars(char[] buffer, int index, int count) => w.WriteChars(buffer, index, count);
        public override void WriteComment(string text) => w.WriteComment(text);
        public override void WriteDocType(string name, string pubid, string sysid, string subset) => w.WriteDocType(name, pubid, sysid, subset);
        public override void WriteEndAttribute() => w.WriteEndAttribute();
        public override void WriteEndDocument() => w.WriteEndDocument();
        public override void WriteEndElement() => w.WriteEndElement();
        public override void WriteEntityRef(string name) => w.WriteEntityRef(name);
        public override void WriteFullEndElement() => w.WriteFullEndElement();
        public override void WriteProcessingInstruction(string name, string text) => w.WriteProcessingInstruction(name, text);
        public override void WriteRaw(char[] buffer, int index, int count) => w.WriteRaw(buffer, index, count);
        public override void WriteRaw(string data) => w.WriteRaw(data);
        public override void WriteStartAttribute(string prefix, string localName, string ns) => w.WriteStartAttribute(prefix, localName, ns);
        public override void WriteStartDocument() => w.WriteStartDocument();
        public override void WriteStartDocument(bool standalone) => w.WriteStartDocument(standalone);
        public override void WriteString(string text) => w.WriteString(text);
        public override void WriteSurrogateCharEntity(char lowChar, char highChar) => w.WriteSurrogateCharEntity(lowChar, highChar);
        public override void WriteWhitespace(string ws) => w.WriteWhitespace(ws);
    }
}

namespace Microsoft.Web.Services3.Security
{
    public class Security
    {
        public const string Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        public const string Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

        public SecurityTokenCollection Tokens { get; } = new SecurityTokenCollection();

        /// <summary>Writes wsse:Security (mustUnderstand) with every token.</summary>
        internal void WriteXml(XmlWriter w, string soapPrefix, string soapNs)
        {
            w.WriteStartElement("wsse", "Security", Wsse);
            w.WriteAttributeString("xmlns", "wsu", null, Wsu);
            w.WriteAttributeString(soapPrefix, "mustUnderstand", soapNs, "1");
            foreach (SecurityToken token in Tokens)
            {
                token.WriteXml(w);
            }
            w.WriteEndElement();
        }
    }
}

namespace Microsoft.Web.Services3.Security.Tokens
{
    public enum PasswordOption
    {
        SendPlainText
    }

    public abstract class SecurityToken
    {
        public string Id { get; } = "SecurityToken-" + Guid.NewGuid().ToString("D");

        public abstract void WriteXml(XmlWriter w);
    }

    public class SecurityTokenCollection : Collection<SecurityToken>
    {
    }

    public class UsernameToken : SecurityToken
    {
        private const string TokenProfile = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-";

        /// <summary>
        /// The option is ignored and the password is always written as plain text; the stub's enum
        /// has only SendPlainText, whereas WSE 3.0 also offers SendHashed and SendNone.
        /// </summary>
        public UsernameToken(string username, string password, PasswordOption passwordOption)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; }
        public string Password { get; }

        /// <summary>wsse:UsernameToken with the password as plain text, a fresh nonce and the creation time.</summary>
        public override void WriteXml(XmlWriter w)
        {
            var nonce = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(nonce);
            }
            w.WriteStartElement("wsse", "UsernameToken", Security.Wsse);
            w.WriteAttributeString("wsu", "Id", Security.Wsu, Id);
            w.WriteElementString("wsse", "Username", Security.Wsse, Username);
            w.WriteStartElement("wsse", "Password", Security.Wsse);
            w.WriteAttributeString("Type", TokenProfile + "username-token-profile-1.0#PasswordText");
            w.WriteString(Password);
            w.WriteEndElement();
            w.WriteStartElement("wsse", "Nonce", Security.Wsse);
            w.WriteAttributeString("EncodingType", TokenProfile + "soap-message-security-1.0#Base64Binary");
            w.WriteString(Convert.ToBase64String(nonce));
            w.WriteEndElement();
            w.WriteElementString("wsu", "Created", Security.Wsu, DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture));
            w.WriteEndElement();
        }
    }
}
