// Stand-in for the carrier's rate web service (rate v28, getRates): computes the rates of a shipment from the
// request's service type, packages (weights, dimensions, special services), commodities and countries, with
// surcharges and taxes; a request without credentials or without packages gets an ERROR notification.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace ServiceStandIn
{
    public class FedexRate : StandInService
    {
        private static readonly XNamespace Ns = "http://fedex.com/ws/rate/v28";
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // Service type: charge a package, charge a kg, fuel share, 1 = international
        private static readonly Dictionary<string, decimal[]> Services = new Dictionary<string, decimal[]>
        {
            { "INTERNATIONAL_FIRST", new[] { 45.00m, 9.80m, 0.215m, 1m } },
            { "INTERNATIONAL_PRIORITY", new[] { 30.00m, 7.40m, 0.215m, 1m } },
            { "INTERNATIONAL_ECONOMY", new[] { 24.00m, 5.10m, 0.195m, 1m } },
            { "PRIORITY_OVERNIGHT", new[] { 18.00m, 3.20m, 0.18m, 0m } },
            { "STANDARD_OVERNIGHT", new[] { 15.00m, 2.60m, 0.18m, 0m } },
            { "FEDEX_2_DAY", new[] { 12.00m, 1.90m, 0.17m, 0m } },
            { "FEDEX_GROUND", new[] { 8.00m, 0.90m, 0.12m, 0m } },
        };

        private static readonly string[] Europe = { "AT", "BE", "CH", "CZ", "DE", "DK", "ES", "FI", "FR", "GB", "IE", "IT", "LU", "NL", "NO", "PL", "PT", "SE" };

        private static readonly Dictionary<string, decimal> Vat = new Dictionary<string, decimal>
        {
            { "AT", 0.20m }, { "CH", 0.081m }, { "DE", 0.19m }, { "FR", 0.20m }, { "GB", 0.20m }, { "IT", 0.22m }, { "NL", 0.21m },
        };

        public override string Path => "/fedex/rate";

        public override void Handle(HttpListenerContext context)
        {
            var request = Find(ReadXml(context), "RateRequest");
            var shipment = Find(request, "RequestedShipment");
            var packages = shipment == null ? new List<XElement>() : Children(shipment, "RequestedPackageLineItems").ToList();
            int packageCount;
            int.TryParse(Child(shipment, "PackageCount")?.Value, out packageCount);
            var service = Child(shipment, "ServiceType")?.Value.Trim() ?? "";

            var errors = new List<string[]>();
            var credential = Find(request, "UserCredential");
            var client = Find(request, "ClientDetail");
            if (Text(credential, "Key") == "" || Text(credential, "Password") == "" || Text(client, "AccountNumber") == "" || Text(client, "MeterNumber") == "")
            {
                errors.Add(new[] { "1000", "Authentication Failed" });
            }
            if (packages.Count == 0 || packageCount < 1)
            {
                errors.Add(new[] { "2118", "Package count must be at least 1." });
            }
            if (service != "" && !Services.ContainsKey(service))
            {
                errors.Add(new[] { "540", "Service type " + service + " is not valid." });
            }

            var reply = new XElement(Ns + "RateReply", new XElement(Ns + "HighestSeverity", errors.Count > 0 ? "ERROR" : "SUCCESS"));
            foreach (var error in errors.DefaultIfEmpty(new[] { "0", "Request was successfully processed." }))
            {
                reply.Add(new XElement(Ns + "Notifications",
                    new XElement(Ns + "Severity", errors.Count > 0 ? "ERROR" : "SUCCESS"),
                    new XElement(Ns + "Source", "crs"),
                    new XElement(Ns + "Code", error[0]),
                    new XElement(Ns + "Message", error[1])));
            }
            reply.Add(new XElement(Ns + "TransactionDetail", new XElement(Ns + "CustomerTransactionId", Text(Find(request, "TransactionDetail"), "CustomerTransactionId"))));
            if (errors.Count == 0)
            {
                var origin = Text(Find(shipment, "Shipper"), "CountryCode");
                var destination = Text(Find(shipment, "Recipient"), "CountryCode");
                var international = origin != destination;
                var names = service != "" ? new[] { service } : Services.Where(s => s.Value[3] == (international ? 1m : 0m)).Select(s => s.Key).ToArray();
                foreach (var name in names)
                {
                    reply.Add(Rate(shipment, packages, packageCount, name, origin, destination));
                }
            }
            SoapReply(context, reply);
        }

        /// <summary>One service's rate details: the account rate, and the list rate when asked for.</summary>
        private static XElement Rate(XElement shipment, List<XElement> packages, int packageCount, string service, string origin, string destination)
        {
            var tariff = Services[service];
            var currency = origin == "CH" ? "CHF" : origin == "GB" ? "GBP" : Europe.Contains(origin) ? "EUR" : "USD";
            var zone = origin == destination ? 1.00m : Europe.Contains(origin) && Europe.Contains(destination) ? 1.35m : 2.10m;

            // Billed weight: the greater of the total weight and the packages' actual or dimensional weights
            decimal packageKg = 0, handling = 0, alert = 0, dryIceKg = Kg(Find(Find(shipment, "ShipmentDryIceDetail"), "TotalWeight")), insured = Amount(Child(shipment, "TotalInsuredValue"));
            foreach (var package in packages)
            {
                int group;
                group = int.TryParse(Text(package, "GroupPackageCount"), out group) && group > 0 ? group : 1;
                var dimensions = Child(package, "Dimensions");
                var cm = new[] { "Length", "Width", "Height" }.Select(d => Number(Text(dimensions, d)) * (Text(dimensions, "Units") == "IN" ? 2.54m : 1m)).ToArray();
                var kg = Kg(Child(package, "Weight"));
                packageKg += Math.Max(kg, cm[0] * cm[1] * cm[2] / 5000m) * group;
                if (cm.Max() > 120m || kg > 30m)
                {
                    handling += 14.50m * group;
                }
                var special = Child(package, "SpecialServicesRequested");
                if (Children(special, "SpecialServiceTypes").Any(t => t.Value.Trim() == "PRIORITY_ALERT"))
                {
                    alert += 42.00m * group;
                }
                dryIceKg += Kg(Child(special, "DryIceWeight")) * group;
                insured += Amount(Child(package, "InsuredValue"));
            }
            var billedKg = Math.Ceiling(Math.Max(Kg(Child(shipment, "TotalWeight")), packageKg) * 2m) / 2m;
            var pounds = Text(Child(shipment, "TotalWeight"), "Units") == "LB" || Text(Child(packages[0], "Weight"), "Units") == "LB";

            // Commodities: a clearance fee for each line and a share of the customs value, international only
            var commodities = Children(Find(shipment, "CustomsClearanceDetail"), "Commodities").ToList();
            var customsValue = commodities.Sum(c => Amount(Child(c, "CustomsValue")));
            var clearance = origin != destination && commodities.Count > 0 ? commodities.Count * 1.80m + customsValue * 0.001m : 0m;

            // The base charge is computed from the fixed per-package and per-kilogram figures in
            // the Services table, multiplied by a zone factor, so it is the same for every account
            // and every day. The real FedEx service prices from its own published and account
            // tariffs, which this formula does not follow.
            var baseCharge = Round((tariff[0] * packageCount + tariff[1] * billedKg) * zone);
            var listRate = Children(shipment, "RateRequestTypes").Any(t => t.Value.Trim() == "LIST");
            var detail = new XElement(Ns + "RateReplyDetails",
                new XElement(Ns + "ServiceType", service),
                new XElement(Ns + "ServiceDescription", new XElement(Ns + "Code", string.Concat(service.Split('_').Select(w => w[0])))));
            foreach (var rateType in listRate ? new[] { "PAYOR_ACCOUNT_SHIPMENT", "PAYOR_LIST_SHIPMENT" } : new[] { "PAYOR_ACCOUNT_SHIPMENT" })
            {
                // The account rate is discounted when the shipper names an account
                var discount = rateType == "PAYOR_ACCOUNT_SHIPMENT" && Text(Find(shipment, "Shipper"), "AccountNumber") != "" ? Round(baseCharge * 0.12m) : 0m;
                var netFreight = baseCharge - discount;
                var surcharges = new List<KeyValuePair<string, decimal>>
                {
                    new KeyValuePair<string, decimal>("FUEL", Round(netFreight * tariff[2])),
                    new KeyValuePair<string, decimal>("ADDITIONAL_HANDLING", handling),
                    new KeyValuePair<string, decimal>("PRIORITY_ALERT", alert),
                    new KeyValuePair<string, decimal>("DRY_ICE", Round(dryIceKg * 2.80m)),
                    new KeyValuePair<string, decimal>("INSURED_VALUE", insured > 0 ? Math.Max(3.00m, Round(insured * 0.01m)) : 0m),
                    new KeyValuePair<string, decimal>("CLEARANCE_ENTRY_FEE", Round(clearance)),
                }.Where(s => s.Value > 0).ToList();
                var totalSurcharges = surcharges.Sum(s => s.Value);
                var vat = Vat.ContainsKey(origin) ? Vat[origin] : 0m;
                var taxes = Round((netFreight + totalSurcharges) * vat);

                var rate = new XElement(Ns + "ShipmentRateDetail",
                    new XElement(Ns + "RateType", rateType),
                    new XElement(Ns + "TotalBillingWeight",
                        new XElement(Ns + "Units", pounds ? "LB" : "KG"),
                        new XElement(Ns + "Value", (pounds ? Math.Ceiling(billedKg / 0.45359237m * 2m) / 2m : billedKg).ToString("0.0", Inv))),
                    Money("TotalBaseCharge", currency, baseCharge),
                    Money("TotalFreightDiscounts", currency, discount),
                    Money("TotalNetFreight", currency, netFreight),
                    Money("TotalSurcharges", currency, totalSurcharges),
                    Money("TotalTaxes", currency, taxes),
                    Money("TotalNetFedExCharge", currency, netFreight + totalSurcharges + taxes));
                foreach (var surcharge in surcharges)
                {
                    rate.Add(new XElement(Ns + "Surcharges", new XElement(Ns + "SurchargeType", surcharge.Key), Money("Amount", currency, surcharge.Value)));
                }
                if (taxes > 0)
                {
                    rate.Add(new XElement(Ns + "Taxes", new XElement(Ns + "TaxType", "VAT"), Money("Amount", currency, taxes)));
                }
                detail.Add(new XElement(Ns + "RatedShipmentDetails", rate));
            }
            return detail;
        }

        private static XElement Money(string name, string currency, decimal amount)
        {
            return new XElement(Ns + name, new XElement(Ns + "Currency", currency), new XElement(Ns + "Amount", amount.ToString("0.00", Inv)));
        }

        private static XElement Child(XElement node, string localName)
        {
            return Children(node, localName).FirstOrDefault();
        }

        private static IEnumerable<XElement> Children(XElement node, string localName)
        {
            return node == null ? Enumerable.Empty<XElement>() : node.Elements().Where(e => e.Name.LocalName == localName);
        }

        private static decimal Number(string text)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Float, Inv, out value) ? value : 0m;
        }

        private static decimal Kg(XElement weight)
        {
            return Number(Text(weight, "Value")) * (Text(weight, "Units") == "LB" ? 0.45359237m : 1m);
        }

        private static decimal Amount(XElement money)
        {
            return Number(Text(money, "Amount"));
        }

        private static decimal Round(decimal amount)
        {
            return Math.Round(amount, 2, MidpointRounding.AwayFromZero);
        }
    }
}
