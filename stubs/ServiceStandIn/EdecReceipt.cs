// Stand-in for the customs receipt service (e-dec receipt request v3) that the eVV client (004) calls: it answers
// a receiptList request with the list of receipts for the role, account, date range and document type asked, and a
// receipt request with that receipt document, signed in a WS-Security header with the stand-in's own key. Its CA
// certificate (files/edec/ca.cer), CRL (ca.crl), signing key (signer.pfx, password "edec") and a client certificate
// (client.pfx, password "abcd") were made once with openssl (the client PFX with "pkcs12 -export -legacy").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace ServiceStandIn
{
    public class EdecReceipt : StandInService
    {
        private static readonly XNamespace Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private static readonly XNamespace Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private static readonly XNamespace Receipt = "http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3";
        private const string TokenType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3";

        private static readonly string[] ExportTypes = { "taxationDecisionExport" };
        private static readonly string[] ImportTypes = { "taxationDecisionVAT", "taxationDecisionCustomsDuties", "refundCustomsDuties", "refundVAT" };

        private static readonly Dictionary<string, string> Titles = new Dictionary<string, string>
        {
            { "taxationDecisionExport", "Veranlagungsverfügung Export" },
            { "taxationDecisionVAT", "Veranlagungsverfügung MWST" },
            { "taxationDecisionCustomsDuties", "Veranlagungsverfügung Zoll" },
            { "refundCustomsDuties", "Rückerstattungsverfügung Zoll" },
            { "refundVAT", "Rückerstattungsverfügung MWST" },
        };

        private static readonly Lazy<X509Certificate2> signer = new Lazy<X509Certificate2>(() => new X509Certificate2(
            System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files", "edec", "signer.pfx"), "edec", X509KeyStorageFlags.Exportable));

        public override string Path => "/edec/receipt";

        public override void Handle(HttpListenerContext context)
        {
            var request = Find(ReadXml(context), "receiptRequest");
            var requestor = Text(request, "requestorTraderIdentificationNumber");
            // Only an empty requestor number is refused here; beyond that the stub accepts any
            // requestor number without checking that the caller may see that trader's receipts,
            // which the e-dec service does check.
            if (requestor == "")
            {
                Fault(context, "requestorTraderIdentificationNumber fehlt");
            }
            else if (Find(request, "receiptList") != null)
            {
                AnswerList(context, requestor, Find(request, "receiptList"));
            }
            else if (Find(request, "receipt") != null)
            {
                AnswerReceipt(context, Find(request, "receipt"));
            }
            else
            {
                Fault(context, "Unbekannte Anfrage");
            }
        }

        /// <summary>One receipt a week from the start date on; the numbers carry the year, the direction, six digits
        /// of the account (role 1) or exporter (role 0) and the day, so a receipt request can be answered from them.</summary>
        private static void AnswerList(HttpListenerContext context, string requestor, XElement list)
        {
            var role = Text(list, "role");
            var account = Text(list, "accountNumber");
            var type = Text(list, "documentTypeList");
            DateTime start, end;
            if (!DateTime.TryParseExact(Text(list, "startDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out start)
                || !DateTime.TryParseExact(Text(list, "endDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out end))
            {
                Fault(context, "Ungültiger Datumsbereich");
                return;
            }
            if (!(role == "0" ? ExportTypes : ImportTypes).Contains(type))
            {
                Fault(context, "Dokumenttyp " + type + " passt nicht zur Rolle " + role);
                return;
            }
            var party = Digits(role == "0" ? Text(list, "exporteurTraderIdentificationNumber") : account, requestor);
            var receipts = new List<XElement>();
            // The list is built from the dates alone, with one receipt every seven days from the
            // start date through the end date. For example, 2024-03-01 to 2024-03-20 gives
            // receipts on the 1st, 8th and 15th. The e-dec service instead lists the receipts it
            // has actually issued in that range.
            for (var day = start; day <= end; day = day.AddDays(7))
            {
                var number = day.ToString("yy") + "CH" + (role == "0" ? "EX" : "IM") + party + day.ToString("MMdd");
                receipts.Add(new XElement(Receipt + "receiptInformation",
                    new XElement(Receipt + "customsDeclarationNumber", number),
                    new XElement(Receipt + "customsDeclarationVersion", LatestVersion(day)),
                    new XElement(Receipt + "documentType", type),
                    new XElement(Receipt + "documentDate", day.ToString("yyyy-MM-dd"))));
            }
            Reply(context, new XElement(Receipt + "receiptList",
                new XElement(Receipt + "receiptRequestSummary",
                    new XElement(Receipt + "requestorTraderIdentificationNumber", requestor),
                    new XElement(Receipt + "role", role),
                    account == "" ? null : new XElement(Receipt + "accountNumber", account),
                    new XElement(Receipt + "startDate", start.ToString("yyyy-MM-dd")),
                    new XElement(Receipt + "endDate", end.ToString("yyyy-MM-dd")),
                    new XElement(Receipt + "documentTypeList", type),
                    new XElement(Receipt + "numberOfReceipts", receipts.Count)),
                receipts));
        }

        /// <summary>The receipt of a number this service hands out in its lists, in the version asked or the latest.</summary>
        private static void AnswerReceipt(HttpListenerContext context, XElement receipt)
        {
            var number = Text(receipt, "customsDeclarationNumber");
            var type = Text(receipt, "documentType");
            var match = Regex.Match(number, @"^(\d\d)CH(EX|IM)(\d{6})(\d{4})$");
            DateTime day;
            if (!match.Success || !DateTime.TryParseExact(match.Groups[1].Value + match.Groups[4].Value, "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
            {
                Fault(context, "Unbekannte Zollanmeldungsnummer " + number);
                return;
            }
            if (!(match.Groups[2].Value == "EX" ? ExportTypes : ImportTypes).Contains(type))
            {
                Fault(context, "Kein Dokument " + type + " zur Zollanmeldung " + number);
                return;
            }
            var version = Text(receipt, "customsDeclarationVersion");
            if (version == "")
            {
                version = LatestVersion(day).ToString();
            }
            else if (!Regex.IsMatch(version, @"^\d+$") || int.Parse(version) < 1 || int.Parse(version) > LatestVersion(day))
            {
                Fault(context, "Version " + version + " der Zollanmeldung " + number + " existiert nicht");
                return;
            }
            var party = int.Parse(match.Groups[3].Value);
            // The receipt is derived entirely from the number. The time, trader declaration number
            // and reference are computed from its digits rather than taken from a stored
            // declaration, so asking for the same number again always gives the same document.
            Reply(context, new XElement(Receipt + type,
                new XElement(Receipt + "documentInformation",
                    new XElement(Receipt + "documentType", type),
                    new XElement(Receipt + "documentTitle", Titles[type]),
                    new XElement(Receipt + "documentDate", day.ToString("yyyy-MM-dd")),
                    new XElement(Receipt + "documentTime", new TimeSpan(7 + party % 10, party % 60, 0).ToString()),
                    new XElement(Receipt + "documentNumber", number),
                    new XElement(Receipt + "documentVersion", version),
                    new XElement(Receipt + "documentLanguage", "de")),
                new XElement(Receipt + "traderDeclarationNumber", match.Groups[3].Value + "-" + match.Groups[4].Value),
                new XElement(Receipt + "traderReference", "REF" + number.Substring(number.Length - 8))));
        }

        private static int LatestVersion(DateTime day)
        {
            // The number of versions comes from the day of the month: an odd day allows up to
            // version 2 and an even day only version 1. For example, the 3rd gives 1 + 1 = 2. The
            // real service reports the versions that actually exist.
            return 1 + day.Day % 2;
        }

        /// <summary>The last six digits of the first text that has any, padded with zeros.</summary>
        private static string Digits(params string[] texts)
        {
            var digits = texts.Select(t => new string(t.Where(char.IsDigit).ToArray())).FirstOrDefault(d => d != "") ?? "";
            return digits.PadLeft(6, '0').Substring(Math.Max(0, digits.Length - 6));
        }

        /// <summary>A SOAP fault with the SOAP-ENV prefix, by which the client tells a fault from a receipt.</summary>
        private static void Fault(HttpListenerContext context, string text)
        {
            Send(context, new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "SOAP-ENV", Soap),
                new XElement(Soap + "Body", new XElement(Soap + "Fault",
                    new XElement("faultcode", "SOAP-ENV:Client"),
                    new XElement("faultstring", text)))).ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8", 500);
        }

        /// <summary>Answers the receiptResponse with the content in a SOAP body that is signed, together with the
        /// timestamp, by a ds:Signature in the wsse:Security header carrying the signing certificate as token.</summary>
        private static void Reply(HttpListenerContext context, XElement content)
        {
            var envelope = new XElement(Soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "SOAP-ENV", Soap),
                new XAttribute(XNamespace.Xmlns + "wsse", Wsse),
                new XAttribute(XNamespace.Xmlns + "wsu", Wsu),
                new XElement(Soap + "Header", new XElement(Wsse + "Security", new XAttribute(Soap + "mustUnderstand", "1"),
                    new XElement(Wsse + "BinarySecurityToken", new XAttribute(Wsu + "Id", "X509-1"), new XAttribute("ValueType", TokenType),
                        new XAttribute("EncodingType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary"),
                        Convert.ToBase64String(signer.Value.RawData)),
                    new XElement(Wsu + "Timestamp", new XAttribute(Wsu + "Id", "TS-1"),
                        new XElement(Wsu + "Created", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'")),
                        new XElement(Wsu + "Expires", DateTime.UtcNow.AddMinutes(5).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'"))))),
                new XElement(Soap + "Body", new XAttribute(Wsu + "Id", "Body-1"),
                    new XElement(Receipt + "receiptResponse", new XAttribute("xmlns", Receipt.NamespaceName), new XAttribute("schemaVersion", "3.0"), content)));

            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(envelope.ToString(SaveOptions.DisableFormatting));
            var signedXml = new SignedXmlWithWsuId(doc) { SigningKey = signer.Value.GetRSAPrivateKey() };
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            signedXml.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
            foreach (var id in new[] { "#TS-1", "#Body-1" })
            {
                var reference = new Reference(id) { DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256" };
                reference.AddTransform(new XmlDsigExcC14NTransform());
                signedXml.AddReference(reference);
            }
            var tokenReference = doc.CreateElement("wsse", "SecurityTokenReference", Wsse.NamespaceName);
            var uri = (XmlElement)tokenReference.AppendChild(doc.CreateElement("wsse", "Reference", Wsse.NamespaceName));
            uri.SetAttribute("URI", "#X509-1");
            uri.SetAttribute("ValueType", TokenType);
            signedXml.KeyInfo.AddClause(new KeyInfoNode(tokenReference));
            signedXml.ComputeSignature();

            // The service writes the signature with the "ds" prefix; the signature value is then made again over
            // the prefixed SignedInfo, with its references (their digests stay) left as they are.
            var signature = signedXml.GetXml();
            signature.RemoveAttribute("xmlns");
            foreach (XmlElement element in signature.SelectNodes("descendant-or-self::*"))
            {
                if (element.NamespaceURI == SignedXml.XmlDsigNamespaceUrl)
                {
                    element.Prefix = "ds";
                }
            }
            doc.GetElementsByTagName("wsse:Security")[0].AppendChild(doc.ImportNode(signature, true));
            doc.LoadXml(doc.OuterXml);
            signature = (XmlElement)doc.GetElementsByTagName("ds:Signature")[0];
            var prefixed = new SignedXmlWithWsuId(doc) { SigningKey = signer.Value.GetRSAPrivateKey() };
            prefixed.LoadXml(signature);
            prefixed.SignedInfo.References.Clear();
            prefixed.ComputeSignature();
            doc.GetElementsByTagName("ds:SignatureValue")[0].InnerText = Convert.ToBase64String(prefixed.SignatureValue);
            Send(context, doc.OuterXml);
        }

        /// <summary>Finds the elements the references name by their wsu:Id.</summary>
        private class SignedXmlWithWsuId : SignedXml
        {
            public SignedXmlWithWsuId(XmlDocument doc) : base(doc)
            {
            }

            public override XmlElement GetIdElement(XmlDocument doc, string id)
            {
                var nsManager = new XmlNamespaceManager(doc.NameTable);
                nsManager.AddNamespace("wsu", Wsu.NamespaceName);
                return base.GetIdElement(doc, id) ?? (XmlElement)doc.SelectSingleNode("//*[@wsu:Id='" + id + "']", nsManager);
            }
        }
    }
}
