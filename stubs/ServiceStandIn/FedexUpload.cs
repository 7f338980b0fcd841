// Stand-in for the FedEx upload-document web service (uploadDocuments), which cannot be reached from here. It stores
// each document it receives, decoded, in a folder of its own and answers a document id derived from the content.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace ServiceStandIn
{
    public class FedexUpload : StandInService
    {
        /// <summary>Where the documents received are kept.</summary>
        public static readonly string Ablage = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ServiceStandIn", "fedex-upload");

        public override string Path => "/fedex/upload";

        public override void Handle(HttpListenerContext context)
        {
            var request = Find(ReadXml(context), "Body").Elements().First();
            XNamespace ns = request.Name.Namespace;
            var documents = request.Elements(ns + "Documents").ToList();
            if (Text(request, "Key") == "" || Text(request, "Password") == "")
            {
                SoapReply(context, Reply(ns, request, "ERROR", "1000", "Authentication Failed"));
                return;
            }
            var empty = documents.FirstOrDefault(d => Text(d, "DocumentContent") == "");
            if (documents.Count == 0 || empty != null)
            {
                SoapReply(context, Reply(ns, request, "ERROR", "2001", "Document content is empty: " + Text(empty, "FileName")));
                return;
            }
            var reply = Reply(ns, request, "SUCCESS", "0000", "Success");
            Directory.CreateDirectory(Ablage);
            foreach (var document in documents)
            {
                var content = Convert.FromBase64String(Text(document, "DocumentContent"));
                // The same content always gets the same id here, while the carrier's service
                // issues its own document ids.
                var id = "090" + content.Aggregate(7L, (h, b) => (h * 131 + b) % 1000000000).ToString("D9");
                File.WriteAllBytes(System.IO.Path.Combine(Ablage, id + "_" + System.IO.Path.GetFileName(Text(document, "FileName"))), content);
                reply.Add(new XElement(ns + "DocumentStatuses",
                    new XElement(ns + "LineNumber", Text(document, "LineNumber")),
                    new XElement(ns + "CustomerReference", Text(document, "CustomerReference")),
                    new XElement(ns + "DocumentType", Text(document, "DocumentType")),
                    new XElement(ns + "FileName", Text(document, "FileName")),
                    new XElement(ns + "Status", "SUCCESS"),
                    new XElement(ns + "Message", content.Length + " Bytes gespeichert"),
                    new XElement(ns + "DocumentId", id)));
            }
            SoapReply(context, reply);
        }

        private static XElement Reply(XNamespace ns, XElement request, string severity, string code, string message)
        {
            return new XElement(ns + "UploadDocumentsReply",
                new XElement(ns + "HighestSeverity", severity),
                new XElement(ns + "Notifications",
                    new XElement(ns + "Severity", severity),
                    new XElement(ns + "Code", code),
                    new XElement(ns + "Message", message)),
                new XElement(ns + "TransactionDetail", new XElement(ns + "CustomerTransactionId", Text(request, "CustomerTransactionId"))));
        }
    }
}
