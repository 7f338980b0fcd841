// Stand-in for the UPS rating web service (Rate v1.1, ProcessRate), which cannot be reached from here. It checks the
// UPSSecurity header and rates each package from its billable weight (the larger of its weight and its dimensional
// weight), the service and the route, adds the package and shipment options and a fuel surcharge, and sums the
// shipment; with negotiated rates requested it adds the discounted charges.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace ServiceStandIn
{
    public class UpsRate : StandInService
    {
        private static readonly XNamespace Rate = "http://www.ups.com/XMLSchema/XOLTWS/Rate/v1.1";
        internal static readonly XNamespace Common = "http://www.ups.com/XMLSchema/XOLTWS/Common/v1.0";

        // service code -> name, base charge, charge per kg, guaranteed days (0 = none) and time
        private static readonly Dictionary<string, Tuple<string, decimal, decimal, int, string>> Services = new Dictionary<string, Tuple<string, decimal, decimal, int, string>>
        {
            { "07", Tuple.Create("UPS Express", 25m, 4.50m, 1, "10:30 A.M.") },
            { "54", Tuple.Create("UPS Express Plus", 45m, 5.00m, 1, "9:00 A.M.") },
            { "65", Tuple.Create("UPS Saver", 22m, 4.00m, 1, "End of Day") },
            { "08", Tuple.Create("UPS Expedited", 18m, 3.00m, 3, "End of Day") },
            { "11", Tuple.Create("UPS Standard", 9m, 1.20m, 0, "") },
        };

        public override string Path => "/ups/rate";

        public override void Handle(HttpListenerContext context)
        {
            var envelope = ReadXml(context);
            var request = Find(envelope, "Body").Elements().First();
            // Credentials pass here whenever they are non-empty, because the shared check only
            // tests for blanks; the UPS service rejects credentials that do not belong to a
            // registered account.
            if (!UpsShip.LoggedOn(context, envelope))
            {
                return;
            }
            var shipment = Find(request, "Shipment");
            var code = Text(Child(shipment, "Service"), "Code");
            var packages = shipment.Elements().Where(e => e.Name.LocalName == "Package").ToList();
            if (!Services.ContainsKey(code))
            {
                UpsShip.Fault(context, "Hard", "111210", "The requested service is unavailable between the selected locations.");
                return;
            }
            if (packages.Count == 0 || packages.Any(p => Number(Text(Child(p, "PackageWeight"), "Weight")) <= 0))
            {
                UpsShip.Fault(context, "Hard", "111057", "Missing or invalid package weight.");
                return;
            }
            if (packages.Any(p => Find(p, "DryIce") != null && (Number(Text(Find(p, "DryIceWeight"), "Weight")) <= 0 || Text(Find(p, "DryIce"), "RegulationSet") == "")))
            {
                UpsShip.Fault(context, "Hard", "111640", "Dry ice weight and regulation set are required for dry ice.");
                return;
            }
            var tariff = Services[code];
            var from = Text(Child(Child(shipment, "Shipper"), "Address"), "CountryCode").ToUpperInvariant();
            var international = from != Text(Child(Child(shipment, "ShipTo"), "Address"), "CountryCode").ToUpperInvariant();
            var currency = from == "CH" ? "CHF" : from == "US" ? "USD" : from == "GB" ? "GBP" : "EUR";

            var rated = new List<XElement>();
            decimal transport = 0m, options = 0m, billed = 0m;
            var unit = "";
            foreach (var package in packages)
            {
                var weightUnit = Text(Child(package, "PackageWeight"), "Code").ToUpperInvariant();
                unit = weightUnit == "LBS" ? "LBS" : "KGS";
                var weight = Number(Text(Child(package, "PackageWeight"), "Weight"));
                var dimensions = Child(package, "Dimensions");
                var volume = Number(Text(dimensions, "Length")) * Number(Text(dimensions, "Width")) * Number(Text(dimensions, "Height"));
                var billable = Math.Max(weight, volume / (unit == "LBS" ? 139m : 5000m));
                billable = unit == "LBS" ? Math.Ceiling(billable) : Math.Ceiling(billable * 2) / 2;
                var kilos = unit == "LBS" ? billable * 0.4536m : billable;
                // Charges come from the fixed table above and are multiplied by 1.5 whenever the
                // two country codes differ; UPS rates by zones and its own tariffs, so these
                // amounts match no real quote.
                var charge = (tariff.Item2 + tariff.Item3 * kilos) * (international ? 1.5m : 1m);

                var extras = new List<Tuple<string, string, decimal>>();
                var serviceOptions = Child(package, "PackageServiceOptions");
                if (Find(serviceOptions, "COD") != null)
                {
                    extras.Add(Tuple.Create("110", "COD", 8.00m));
                }
                if (Find(serviceOptions, "DeclaredValue") != null)
                {
                    extras.Add(Tuple.Create("5", "DECLARED VALUE", Math.Max(3.00m, Number(Text(Find(serviceOptions, "DeclaredValue"), "MonetaryValue")) / 100m)));
                }
                if (Find(serviceOptions, "DryIce") != null)
                {
                    extras.Add(Tuple.Create("440", "DRY ICE", 15.00m));
                }
                if (Child(package, "AdditionalHandlingIndicator") != null)
                {
                    extras.Add(Tuple.Create("100", "ADDITIONAL HANDLING", 12.50m));
                }
                if (Child(package, "LargePackageIndicator") != null)
                {
                    extras.Add(Tuple.Create("190", "LARGE PACKAGE", 40.00m));
                }
                var extra = extras.Sum(e => e.Item3);
                transport += charge;
                options += extra;
                billed += billable;
                rated.Add(new XElement(Rate + "RatedPackage",
                    extras.Select(e => new XElement(Rate + "Accessorial", new XElement(Rate + "Code", e.Item1), new XElement(Rate + "Description", e.Item2))),
                    Charges("TransportationCharges", currency, charge),
                    Charges("ServiceOptionsCharges", currency, extra),
                    Charges("TotalCharges", currency, charge + extra),
                    new XElement(Rate + "Weight", weight.ToString("0.0", CultureInfo.InvariantCulture)),
                    BillingWeight(unit, billable)));
            }

            var accessorials = new List<XElement>();
            var shipmentOptions = Child(shipment, "ShipmentServiceOptions");
            if (Child(shipmentOptions, "SaturdayDeliveryIndicator") != null)
            {
                accessorials.Add(Charges("AccessorialCharges", currency, 20.00m, "300", "SATURDAY DELIVERY"));
            }
            if (Child(shipmentOptions, "COD") != null)
            {
                accessorials.Add(Charges("AccessorialCharges", currency, 8.00m, "110", "COD"));
            }
            options += accessorials.Sum(a => Number(Text(a, "MonetaryValue")));
            // The fuel surcharge here is a flat 12 % of transport, while the UPS surcharge
            // percentage changes over time.
            var fuel = Math.Round(transport * 0.12m, 2);
            var total = transport + fuel + options;
            // When requested, negotiated charges are always 80 % of the published transport
            // charge, whereas UPS takes them from the shipper account's agreement.
            var negotiated = Find(shipment, "NegotiatedRatesIndicator") != null;

            SoapReply(context, Reply(Rate, "rate", "RateResponse", request,
                new XElement(Rate + "RatedShipment",
                    new XElement(Rate + "Service", new XElement(Rate + "Code", code), new XElement(Rate + "Description", tariff.Item1)),
                    new XElement(Rate + "RatedShipmentAlert", new XElement(Rate + "Code", "110971"), new XElement(Rate + "Description", "Your invoice may vary from the displayed reference rates")),
                    BillingWeight(unit, billed),
                    Charges("TransportationCharges", currency, transport),
                    accessorials,
                    Charges("SurCharges", currency, fuel, "375", "FUEL SURCHARGE"),
                    Charges("ServiceOptionsCharges", currency, options),
                    Charges("TotalCharges", currency, total),
                    negotiated ? new XElement(Rate + "NegotiatedRateCharges",
                        Charges("TransportationCharges", currency, transport * 0.8m),
                        Charges("TotalCharge", currency, total - transport * 0.2m)) : null,
                    tariff.Item4 == 0 ? null : new XElement(Rate + "GuaranteedDelivery",
                        new XElement(Rate + "BusinessDaysInTransit", (tariff.Item4 + (international ? 1 : 0)).ToString()),
                        new XElement(Rate + "DeliveryByTime", tariff.Item5)),
                    rated)));
        }

        private static XElement Child(XElement node, string localName)
        {
            return node?.Elements().FirstOrDefault(e => e.Name.LocalName == localName);
        }

        private static XElement Charges(string name, string currency, decimal value, string code = null, string description = null)
        {
            return new XElement(Rate + name,
                code == null ? null : new XElement(Rate + "Code", code),
                description == null ? null : new XElement(Rate + "Description", description),
                new XElement(Rate + "CurrencyCode", currency),
                new XElement(Rate + "MonetaryValue", Amount(value)));
        }

        private static XElement BillingWeight(string unit, decimal weight)
        {
            return new XElement(Rate + "BillingWeight",
                new XElement(Rate + "UnitOfMeasurement", new XElement(Rate + "Code", unit), new XElement(Rate + "Description", unit == "LBS" ? "Pounds" : "Kilograms")),
                new XElement(Rate + "Weight", weight.ToString("0.0", CultureInfo.InvariantCulture)));
        }

        // The UPS services' common parts (also used by the time in transit and pickup stand-ins).

        internal static XElement Reply(XNamespace ns, string prefix, string name, XElement request, params object[] content)
        {
            var customerContext = Text(Find(request, "TransactionReference"), "CustomerContext");
            return new XElement(ns + name, new XAttribute(XNamespace.Xmlns + prefix, ns), new XAttribute(XNamespace.Xmlns + "common", Common),
                new XElement(Common + "Response",
                    new XElement(Common + "ResponseStatus", new XElement(Common + "Code", "1"), new XElement(Common + "Description", "Success")),
                    new XElement(Common + "TransactionReference", new XElement(Common + "CustomerContext", customerContext))),
                content);
        }


        internal static decimal Number(string text)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0m;
        }

        internal static string Amount(decimal value)
        {
            return Math.Round(value, 2).ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
