// Stand-in for the FedEx pickup web service (createPickup, cancelPickup), which cannot be reached from here.
// A pickup gets a confirmation number and a location derived from the request; it is kept until it is cancelled.
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace ServiceStandIn
{
    public class FedexPickup : StandInService
    {
        private readonly ConcurrentDictionary<string, string> pickups = new ConcurrentDictionary<string, string>();

        public override string Path => "/fedex/pickup";

        public override void Handle(HttpListenerContext context)
        {
            var request = Find(ReadXml(context), "Body").Elements().First();
            XNamespace ns = request.Name.Namespace;
            var replyName = request.Name.LocalName.Replace("Request", "Reply");
            // The stub only checks that a key and a password are present, whereas FedEx checks the
            // credentials themselves.
            if (Text(request, "Key") == "" || Text(request, "Password") == "")
            {
                SoapReply(context, Reply(ns, replyName, request, "ERROR", "1000", "Authentication Failed"));
                return;
            }
            if (request.Name.LocalName == "CreatePickupRequest")
            {
                // The confirmation number is a hash of the request fields, so the same request
                // always gets the same number, unlike numbers issued by FedEx.
                var confirmation = (Text(request, "AccountNumber") + Text(request, "ReadyTimestamp") + Text(request, "PostalCode")).Aggregate(17L, (h, c) => (h * 31 + c) % 100000000).ToString("D8");
                var location = (Text(request, "CountryCode") + Text(request, "City").ToUpperInvariant() + "XX").Substring(0, 4);
                pickups[confirmation] = location;
                var reply = Reply(ns, replyName, request, "SUCCESS", "0000", "Success");
                reply.Add(new XElement(ns + "PickupConfirmationNumber", confirmation), new XElement(ns + "Location", location));
                if (Text(request, "BookingNumber") != "")
                {
                    reply.Add(new XElement(ns + "PRPControlNumber", "PRP" + Text(request, "BookingNumber")));
                }
                SoapReply(context, reply);
                return;
            }
            string cancelled;
            if (!pickups.TryRemove(Text(request, "PickupConfirmationNumber"), out cancelled))
            {
                SoapReply(context, Reply(ns, replyName, request, "ERROR", "9520", "Pickup confirmation number not found: " + Text(request, "PickupConfirmationNumber")));
                return;
            }
            SoapReply(context, Reply(ns, replyName, request, "SUCCESS", "0000", "Pickup " + Text(request, "PickupConfirmationNumber") + " at " + cancelled + " cancelled"));
        }

        private static XElement Reply(XNamespace ns, string name, XElement request, string severity, string code, string message)
        {
            return new XElement(ns + name,
                new XElement(ns + "HighestSeverity", severity),
                new XElement(ns + "Notifications",
                    new XElement(ns + "Severity", severity),
                    new XElement(ns + "Code", code),
                    new XElement(ns + "Message", message)),
                new XElement(ns + "TransactionDetail", new XElement(ns + "CustomerTransactionId", Text(request, "CustomerTransactionId"))));
        }
    }
}
