// Stand-in base: one remote service of the ServiceStandIn, answering the requests under its Path, with the
// reading and answering helpers the services share.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace ServiceStandIn
{
    public abstract class StandInService
    {
        public static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>The path the service answers under, e.g. "/ups/ship".</summary>
        public abstract string Path { get; }

        public abstract void Handle(HttpListenerContext context);

        public static string ReadBody(HttpListenerContext context)
        {
            using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding ?? Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        public static XDocument ReadXml(HttpListenerContext context)
        {
            return XDocument.Parse(ReadBody(context));
        }

        public static void Send(HttpListenerContext context, byte[] body, string contentType, int status = 200)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.OutputStream.Close();
        }

        public static void Send(HttpListenerContext context, string body, string contentType = "text/xml; charset=utf-8", int status = 200)
        {
            Send(context, new UTF8Encoding(false).GetBytes(body), contentType, status);
        }

        /// <summary>Answers a SOAP 1.1 envelope whose body holds the given element.</summary>
        public static void SoapReply(HttpListenerContext context, XElement content)
        {
            Send(context, new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", content)).ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>Answers a SOAP 1.1 fault (HTTP 500), with an optional detail element.</summary>
        public static void SoapFault(HttpListenerContext context, string faultCode, string faultString, XElement detail = null)
        {
            var fault = new XElement(Soap + "Fault",
                new XElement("faultcode", "soap:" + faultCode),
                new XElement("faultstring", faultString),
                detail == null ? null : new XElement("detail", detail));
            Send(context, new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", fault)).ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8", 500);
        }

        /// <summary>The first element below the node with this local name, in any namespace.</summary>
        public static XElement Find(XContainer node, string localName)
        {
            return node?.Descendants().FirstOrDefault(e => e.Name.LocalName == localName);
        }

        /// <summary>The trimmed text of the first element with this local name, "" when there is none.</summary>
        public static string Text(XContainer node, string localName)
        {
            return Find(node, localName)?.Value.Trim() ?? "";
        }

        /// <summary>A PDF (Helvetica, A4) with one page per list of lines.</summary>
        public static byte[] Pdf(IEnumerable<IEnumerable<string>> pages)
        {
            var objects = new List<string> { null, null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            var kids = new List<string>();
            foreach (var page in pages)
            {
                var text = new StringBuilder("BT /F1 11 Tf 50 800 Td 15 TL");
                foreach (var line in page)
                {
                    text.Append(" (" + line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '");
                }
                text.Append(" ET");
                objects.Add("<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[0] = "<< /Type /Catalog /Pages 2 0 R >>";
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1 + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append(o.ToString("D10") + " 00000 n \n"));
            pdf.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.GetEncoding(1252).GetBytes(pdf.ToString());
        }
    }
}
