// Stand-in for the UPS pickup web service (Pickup v1.1: creation, rate, cancel, pending status), which cannot be
// reached from here. A pickup gets a PRN derived from the request and is held until it is cancelled; charges are
// computed from the pieces, the weight, the address and the service date.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace ServiceStandIn
{
    public class UpsPickup : StandInService
    {
        private static readonly XNamespace Pkup = "http://www.ups.com/XMLSchema/XOLTWS/Pickup/v1.1";

        // PRN -> (account, pickup), in the order they were made
        private readonly List<Tuple<string, string, XElement>> pickups = new List<Tuple<string, string, XElement>>();

        public override string Path => "/ups/pickup";

        public override void Handle(HttpListenerContext context)
        {
            var envelope = ReadXml(context);
            var request = Find(envelope, "Body").Elements().First();
            if (!UpsShip.LoggedOn(context, envelope))
            {
                return;
            }
            lock (pickups)
            {
                switch (request.Name.LocalName)
                {
                    case "PickupCreationRequest":
                        Creation(context, request);
                        break;
                    case "PickupRateRequest":
                        var sameDay = Text(request, "ServiceDateOption") == "01";
                        SoapReply(context, UpsRate.Reply(Pkup, "pkup", "PickupRateResponse", request, RateResult(Find(request, "PickupAddress"), 1, 0m, sameDay)));
                        break;
                    case "PickupCancelRequest":
                        var prn = Text(request, "PRN");
                        var pickup = pickups.FirstOrDefault(p => p.Item1 == prn);
                        if (pickup == null)
                        {
                            UpsShip.Fault(context, "Hard", "9510113", "The Pickup Request Number " + prn + " is not found");
                            return;
                        }
                        pickups.Remove(pickup);
                        SoapReply(context, UpsRate.Reply(Pkup, "pkup", "PickupCancelResponse", request,
                            new XElement(Pkup + "PickupType", "01"),
                            new XElement(Pkup + "GWNStatus", new XElement(Pkup + "Code", "005"), new XElement(Pkup + "Description", "Cancelled"))));
                        break;
                    case "PickupPendingStatusRequest":
                        var account = Text(request, "AccountNumber");
                        SoapReply(context, UpsRate.Reply(Pkup, "pkup", "PickupPendingStatusResponse", request,
                            pickups.Where(p => p.Item2 == account).Select(p => p.Item3)));
                        break;
                    default:
                        SoapFault(context, "Client", "Unknown request " + request.Name.LocalName);
                        break;
                }
            }
        }

        private void Creation(HttpListenerContext context, XElement request)
        {
            var pieces = request.Elements().Where(e => e.Name.LocalName == "PickupPiece").Sum(p => UpsRate.Number(Text(p, "Quantity")));
            var account = Text(Find(request, "Account"), "AccountNumber");
            var date = Text(request, "PickupDate");
            if (pieces <= 0 || date.Length != 8)
            {
                UpsShip.Fault(context, "Hard", "9500531", pieces <= 0 ? "Missing or invalid pickup piece quantity" : "Missing or invalid pickup date");
                return;
            }
            var address = Find(request, "PickupAddress");
            var prn = "29" + (account + date + Text(request, "ReadyTime") + Text(address, "PostalCode") + pickups.Count)
                .Aggregate(7L, (h, c) => (h * 31 + c) % 2176782336L).ToString("X9");
            // Pickups are kept only in this instance's memory and vanish on restart, whereas UPS
            // keeps them until they are cancelled or done.
            pickups.Add(Tuple.Create(prn, account, new XElement(Pkup + "PendingStatus",
                new XElement(Pkup + "PickupType", "01"),
                new XElement(Pkup + "ServiceDate", date),
                new XElement(Pkup + "PRN", prn),
                new XElement(Pkup + "GWNStatusCode", "002"),
                new XElement(Pkup + "OnCallStatusCode", "001"),
                new XElement(Pkup + "PickupStatusMessage", "Received at dispatch"),
                new XElement(Pkup + "BillingCode", Text(request, "PaymentMethod")),
                new XElement(Pkup + "ContactName", Text(address, "ContactName")),
                new XElement(Pkup + "ReferenceNumber", Text(request, "ReferenceNumber")))));
            var rated = Text(request, "RatePickupIndicator") == "Y";
            SoapReply(context, UpsRate.Reply(Pkup, "pkup", "PickupCreationResponse", request,
                new XElement(Pkup + "PRN", prn),
                rated ? new XElement(Pkup + "RateStatus", new XElement(Pkup + "Code", "01"), new XElement(Pkup + "Description", "Rated successfully")) : null,
                rated ? RateResult(address, pieces, UpsRate.Number(Text(Find(request, "TotalWeight"), "Weight")), false) : null));
        }

        // Base charge per piece and weight, a same-day and a residential surcharge, and the country's tax.
        private static XElement RateResult(XElement address, decimal pieces, decimal weight, bool sameDay)
        {
            var country = Text(address, "CountryCode").ToUpperInvariant();
            // The same fixed rates apply to every account, whereas UPS rates a pickup by its own
            // tariffs.
            var charges = new List<Tuple<string, string, decimal>> { Tuple.Create("B", "BASE CHARGE", 4.50m + 0.60m * pieces + 0.10m * weight) };
            if (sameDay)
            {
                charges.Add(Tuple.Create("S", "SAME DAY SURCHARGE", 3.00m));
            }
            if (Text(address, "ResidentialIndicator") == "Y")
            {
                charges.Add(Tuple.Create("R", "RESIDENTIAL SURCHARGE", 2.10m));
            }
            var taxRate = country == "DE" ? 0.19m : country == "AT" ? 0.20m : country == "CH" ? 0.081m : 0m;
            var result = new XElement(Pkup + "RateResult",
                new XElement(Pkup + "RateType", "FD"),
                new XElement(Pkup + "CurrencyCode", country == "CH" ? "CHF" : country == "US" ? "USD" : "EUR"));
            foreach (var charge in charges)
            {
                result.Add(new XElement(Pkup + "ChargeDetail",
                    new XElement(Pkup + "ChargeCode", charge.Item1),
                    new XElement(Pkup + "ChargeDescription", charge.Item2),
                    new XElement(Pkup + "ChargeAmount", UpsRate.Amount(charge.Item3)),
                    new XElement(Pkup + "TaxAmount", UpsRate.Amount(charge.Item3 * taxRate))));
            }
            var total = charges.Sum(c => c.Item3);
            result.Add(new XElement(Pkup + "TotalTax", UpsRate.Amount(total * taxRate)), new XElement(Pkup + "GrandTotalOfAllCharge", UpsRate.Amount(total * (1 + taxRate))));
            return result;
        }
    }
}
