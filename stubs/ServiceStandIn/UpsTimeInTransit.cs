// Stand-in for the UPS time in transit web service (tnt v1.0, ProcessTimeInTransit), which cannot be reached from
// here. It checks the UPSSecurity header and places both addresses: a town given without postal code that fits more
// than one place gives the candidate list. Otherwise each service's transit days follow from the route (domestic,
// within Europe, beyond), and its arrival date from the pickup date, skipping weekends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace ServiceStandIn
{
    /// <summary>
    /// Handle checks the logon through UpsShip first, then turns ShipFrom and ShipTo into place
    /// rows with Place (town, city, state, country, lowest and highest postal code). An address
    /// outside the four listed names counts only when it has a postal code, which then stands as
    /// given without any check. Faults follow a fixed order: no place, then a bad pickup date, then
    /// missing weight or invoice across a border. With one place on each side, every service with
    /// non-zero days gets a ServiceSummary; Standard adds a day when the two lowest postal codes
    /// start with different digits.
    /// </summary>
    public class UpsTimeInTransit : StandInService
    {
        private static readonly XNamespace Tnt = "http://www.ups.com/XMLSchema/XOLTWS/tnt/v1.0";

        // Places whose name is shared: country, city, town, lowest and highest postal code.
        private static readonly string[][] Places =
        {
            new[] { "DE", "FRANKFURT", "FRANKFURT AM MAIN", "60306", "60599" },
            new[] { "DE", "FRANKFURT", "FRANKFURT (ODER)", "15230", "15236" },
            new[] { "CH", "BUCHS", "BUCHS SG", "9470", "9470" },
            new[] { "CH", "BUCHS", "BUCHS AG", "5033", "5033" },
        };

        private static readonly Dictionary<string, string> Countries = new Dictionary<string, string>
        {
            { "DE", "GERMANY" }, { "AT", "AUSTRIA" }, { "CH", "SWITZERLAND" }, { "LI", "LIECHTENSTEIN" }, { "FR", "FRANCE" },
            { "IT", "ITALY" }, { "NL", "NETHERLANDS" }, { "BE", "BELGIUM" }, { "GB", "UNITED KINGDOM" }, { "US", "UNITED STATES" },
        };

        private static readonly string[] Eu = { "DE", "AT", "FR", "IT", "NL", "BE", "LU", "DK", "ES", "PT", "PL", "CZ", "SE", "FI", "IE" };
        private static readonly string[] Europe = Eu.Concat(new[] { "CH", "LI", "GB", "NO" }).ToArray();

        // code, name, arrival time, business days domestic / within Europe / beyond (0 = not offered), guaranteed
        private static readonly Tuple<string, string, string, int, int, int, bool>[] Services =
        {
            Tuple.Create("23", "UPS EXPRESS PLUS", "090000", 1, 1, 2, true),
            Tuple.Create("24", "UPS EXPRESS", "103000", 1, 1, 2, true),
            Tuple.Create("28", "UPS EXPRESS SAVER", "233000", 1, 1, 2, true),
            Tuple.Create("05", "UPS EXPEDITED", "233000", 0, 3, 4, true),
            Tuple.Create("25", "UPS STANDARD", "233000", 1, 3, 0, false),
        };

        public override string Path => "/ups/timeintransit";

        public override void Handle(HttpListenerContext context)
        {
            var envelope = ReadXml(context);
            var request = Find(envelope, "Body").Elements().First();
            if (!UpsShip.LoggedOn(context, envelope))
            {
                return;
            }
            var from = Place(Find(request, "ShipFrom"));
            var to = Place(Find(request, "ShipTo"));
            DateTime pickup;
            if (from.Count == 0 || to.Count == 0)
            {
                UpsShip.Fault(context, "Hard", "270011", "Missing or invalid postal code.");
                return;
            }
            if (!DateTime.TryParseExact(Text(Find(request, "Pickup"), "Date"), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out pickup))
            {
                UpsShip.Fault(context, "Hard", "270024", "Missing or invalid pickup date.");
                return;
            }
            if (from.Count > 1 || to.Count > 1)
            {
                var most = (int)UpsRate.Number(Text(request, "MaximumListSize"));
                SoapReply(context, UpsRate.Reply(Tnt, "tnt", "TimeInTransitResponse", request,
                    new XElement(Tnt + "CandidateResponse", Candidates("ShipFromList", from, most), Candidates("ShipToList", to, most))));
                return;
            }

            var fromCountry = from[0][3];
            var toCountry = to[0][3];
            var zone = fromCountry == toCountry ? 0 : Europe.Contains(fromCountry) && Europe.Contains(toCountry) ? 1 : 2;
            var weight = Find(request, "ShipmentWeight");
            var invoice = Find(request, "InvoiceLineTotal");
            if (zone > 0 && (weight == null || invoice == null))
            {
                UpsShip.Fault(context, "Hard", "270033", "Shipment weight and invoice line total are required for international shipments.");
                return;
            }
            var pickupTime = Text(Find(request, "Pickup"), "Time");
            var summaries = new List<XElement>();
            foreach (var service in Services)
            {
                var days = zone == 0 ? service.Item4 : zone == 1 ? service.Item5 : service.Item6;
                if (days == 0)
                {
                    continue;
                }
                // Standard takes a day longer into another postal region
                days += service.Item1 == "25" && zone == 0 && from[0][4].Substring(0, 1) != to[0][4].Substring(0, 1) ? 1 : 0;
                var arrival = pickup;
                for (var left = days; left > 0;)
                {
                    arrival = arrival.AddDays(1);
                    left -= arrival.DayOfWeek == DayOfWeek.Saturday || arrival.DayOfWeek == DayOfWeek.Sunday ? 0 : 1;
                }
                summaries.Add(new XElement(Tnt + "ServiceSummary",
                    new XElement(Tnt + "Service", new XElement(Tnt + "Code", service.Item1), new XElement(Tnt + "Description", service.Item2)),
                    service.Item7 ? new XElement(Tnt + "GuaranteedIndicator", "") : null,
                    service.Item7 ? null : new XElement(Tnt + "Disclaimer", "Delivery time is not guaranteed."),
                    new XElement(Tnt + "EstimatedArrival",
                        new XElement(Tnt + "Arrival", new XElement(Tnt + "Date", arrival.ToString("yyyyMMdd")), new XElement(Tnt + "Time", service.Item3)),
                        new XElement(Tnt + "BusinessDaysInTransit", days.ToString()),
                        new XElement(Tnt + "Pickup", new XElement(Tnt + "Date", pickup.ToString("yyyyMMdd")), new XElement(Tnt + "Time", pickupTime == "" ? "180000" : pickupTime)),
                        new XElement(Tnt + "DayOfWeek", arrival.ToString("ddd", CultureInfo.InvariantCulture).ToUpperInvariant()),
                        new XElement(Tnt + "CustomerCenterCutoff", "180000"),
                        new XElement(Tnt + "RestDays", ((arrival - pickup).Days - days).ToString()),
                        new XElement(Tnt + "TotalTransitDays", (arrival - pickup).Days.ToString()))));
            }
            var value = UpsRate.Number(Text(invoice, "MonetaryValue"));
            SoapReply(context, UpsRate.Reply(Tnt, "tnt", "TimeInTransitResponse", request,
                new XElement(Tnt + "TransitResponse",
                    Address("ShipFrom", from[0]),
                    Address("ShipTo", to[0]),
                    new XElement(Tnt + "PickupDate", pickup.ToString("yyyyMMdd")),
                    Copy(weight),
                    Copy(invoice),
                    Find(request, "BillType") == null ? null : new XElement(Tnt + "BillType", Text(request, "BillType")),
                    Find(request, "MaximumListSize") == null ? null : new XElement(Tnt + "MaximumListSize", Text(request, "MaximumListSize")),
                    summaries,
                    zone == 0 ? null : new XElement(Tnt + "AutoDutyCode", Eu.Contains(fromCountry) && Eu.Contains(toCountry) ? "01" : value < 150m ? "02" : "00"),
                    Eu.Contains(fromCountry) && Eu.Contains(toCountry) || zone == 0 ? null : new XElement(Tnt + "Disclaimer", "All services are subject to customs clearance."))));
        }

        /// <summary>The places an address fits: town, city, state, country, lowest and highest postal code.</summary>
        private static List<string[]> Place(XElement party)
        {
            var country = Text(party, "CountryCode").ToUpperInvariant();
            var city = Text(party, "City").ToUpperInvariant();
            var town = Text(party, "Town").ToUpperInvariant();
            var postal = Text(party, "PostalCode");
            var places = Places.Where(p => p[0] == country && p[1] == city && (town == "" || p[2] == town)
                && (postal == "" || string.CompareOrdinal(p[3], postal) <= 0 && string.CompareOrdinal(postal, p[4]) <= 0))
                .Select(p => new[] { p[2], city, Text(party, "StateProvinceCode"), country, postal == "" ? p[3] : postal, postal == "" ? p[4] : postal }).ToList();
            if (places.Count == 0 && postal != "")
            {
                places.Add(new[] { town == "" ? city : town, city, Text(party, "StateProvinceCode"), country, postal, postal });
            }
            return places;
        }

        private static XElement Candidates(string name, List<string[]> places, int most)
        {
            return new XElement(Tnt + name, places.Take(most > 0 ? most : places.Count).Select(p => new XElement(Tnt + "Candidate", new XElement(Tnt + "Address",
                new XElement(Tnt + "Town", p[0]),
                new XElement(Tnt + "City", p[1]),
                p[2] == "" ? null : new XElement(Tnt + "StateProvinceCode", p[2]),
                new XElement(Tnt + "CountryCode", p[3]),
                new XElement(Tnt + "PostcodePrimaryLow", p[4]),
                new XElement(Tnt + "PostcodePrimaryHigh", p[5])))));
        }

        /// <summary>The request's element as the answer gives it back, in the service's namespace.</summary>
        private static XElement Copy(XElement node)
        {
            return node == null ? null : new XElement(Tnt + node.Name.LocalName, node.HasElements ? (object)node.Elements().Select(Copy) : node.Value);
        }

        private static XElement Address(string name, string[] place)
        {
            string country;
            return new XElement(Tnt + name, new XElement(Tnt + "Address",
                new XElement(Tnt + "Town", place[0]),
                new XElement(Tnt + "City", place[1]),
                place[2] == "" ? null : new XElement(Tnt + "StateProvinceCode", place[2]),
                new XElement(Tnt + "CountryCode", place[3]),
                new XElement(Tnt + "Country", Countries.TryGetValue(place[3], out country) ? country : place[3]),
                new XElement(Tnt + "PostalCode", place[4])));
        }
    }
}
