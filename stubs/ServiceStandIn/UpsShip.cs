// Stand-in for the UPS ship web service (Ship v1.0, ProcessShipment). It checks the UPSSecurity header, numbers the
// shipment and its packages (tracking numbers with their check digit), computes the charges from the packages'
// weights and dimensions, the service and the options, draws a label per package, writes a receipt per package and
// the international forms when the request asks for them, a form for a package with UPSPremiumCareIndicator (its image
// only when the forms hold a UPSPremiumCareForm), and keeps the shipments it made for the void service.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ServiceStandIn
{
    public class UpsShip : StandInService
    {
        internal static readonly XNamespace Ship = "http://www.ups.com/XMLSchema/XOLTWS/Ship/v1.0";
        internal static readonly XNamespace IF = "http://www.ups.com/XMLSchema/XOLTWS/IF/v1.0";
        internal static readonly XNamespace Common = "http://www.ups.com/XMLSchema/XOLTWS/Common/v1.0";
        internal static readonly XNamespace Err = "http://www.ups.com/XMLSchema/XOLTWS/Error/v1.1";
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>The shipments made here and not yet voided: shipment number to its tracking numbers.</summary>
        internal static readonly ConcurrentDictionary<string, List<string>> Shipments = new ConcurrentDictionary<string, List<string>>();
        private static int serial;

        // Service code: name, base charge, charge per kg (or lb)
        private static readonly Dictionary<string, Tuple<string, decimal, decimal>> Services = new Dictionary<string, Tuple<string, decimal, decimal>>
        {
            { "01", Tuple.Create("UPS NEXT DAY AIR", 32m, 4.1m) }, { "02", Tuple.Create("UPS 2ND DAY AIR", 24m, 3.2m) },
            { "03", Tuple.Create("UPS GROUND", 9m, 1.1m) }, { "07", Tuple.Create("UPS EXPRESS", 38m, 4.6m) },
            { "08", Tuple.Create("UPS EXPEDITED", 29m, 3.4m) }, { "11", Tuple.Create("UPS STANDARD", 12m, 1.4m) },
            { "12", Tuple.Create("UPS 3 DAY SELECT", 16m, 2.2m) }, { "54", Tuple.Create("UPS EXPRESS PLUS", 55m, 5.2m) },
            { "65", Tuple.Create("UPS EXPRESS SAVER", 34m, 4.2m) }
        };

        public override string Path => "/ups/ship";

        public override void Handle(HttpListenerContext context)
        {
            var request = ReadXml(context);
            if (!LoggedOn(context, request))
            {
                return;
            }
            var shipment = Find(request, "Shipment");
            var shipper = Find(shipment, "Shipper");
            var packages = shipment?.Elements().Where(e => e.Name.LocalName == "Package").ToList() ?? new List<XElement>();
            Tuple<string, decimal, decimal> service;
            if (shipper == null || Text(shipper, "ShipperNumber").Length != 6)
            {
                Fault(context, "Hard", "120100", "Missing or invalid shipper number");
                return;
            }
            if (packages.Count == 0)
            {
                Fault(context, "Hard", "120801", "A shipment must contain at least one package");
                return;
            }
            if (!Services.TryGetValue(Text(Find(shipment, "Service"), "Code"), out service))
            {
                Fault(context, "Hard", "120119", "Invalid or missing service code");
                return;
            }
            var format = Text(Find(request, "LabelImageFormat"), "Code").ToUpperInvariant();
            if (format != "GIF" && format != "PNG" && format != "ZPL")
            {
                Fault(context, "Hard", "120500", "Invalid label image format: " + format);
                return;
            }
            var currency = Currency(Text(Find(shipper, "Address"), "CountryCode"));
            var first = Interlocked.Add(ref serial, packages.Count) - packages.Count + 1;
            // The numbers follow the 1Z layout of shipper number, service code and serial plus a
            // check digit. The serial comes from a counter in this process, so the numbers start
            // over when the process restarts, and none of them can be tracked at UPS.
            var tracking = packages.Select((p, i) => TrackingNumber(Text(shipper, "ShipperNumber") + Text(Find(shipment, "Service"), "Code") + (first + i).ToString("D7"))).ToList();
            var options = shipment.Elements().FirstOrDefault(e => e.Name.LocalName == "ShipmentServiceOptions");

            // Weights: each package bills its actual weight or its dimensional weight, whichever is higher, in half units
            var alerts = new List<XElement>();
            var unit = Text(Find(packages[0], "PackageWeight"), "Code");
            unit = unit == "" ? "KGS" : unit;
            decimal billing = 0, weight = 0, packageOptions = 0;
            var packageResults = new List<XElement>();
            for (var i = 0; i < packages.Count; i++)
            {
                var p = packages[i];
                var actual = Number(Text(Find(p, "PackageWeight"), "Weight"));
                var dims = Find(p, "Dimensions");
                var dimensional = dims == null ? 0 : Number(Text(dims, "Length")) * Number(Text(dims, "Width")) * Number(Text(dims, "Height")) / (unit == "LBS" ? 139m : 5000m);
                if (dimensional > actual)
                {
                    alerts.Add(Code(Common + "Alert", "120901", "Package " + (i + 1) + ": dimensional weight billed"));
                }
                weight += actual;
                billing += Math.Ceiling(Math.Max(actual, dimensional) * 2) / 2;

                // Package options: declared value 0.9 % (at least 3.00), additional handling 14.50
                var accessorials = new List<XElement>();
                decimal charge = 0;
                var declared = Find(p, "DeclaredValue");
                if (declared != null)
                {
                    charge += Math.Max(3m, Math.Round(Number(Text(declared, "MonetaryValue")) * 0.009m, 2));
                    accessorials.Add(Code(Ship + "Accessorial", "5", "DECLARED VALUE"));
                }
                if (p.Elements().Any(e => e.Name.LocalName == "AdditionalHandlingIndicator"))
                {
                    charge += 14.5m;
                    accessorials.Add(Code(Ship + "Accessorial", "100", "ADDITIONAL HANDLING"));
                }
                packageOptions += charge;
                var label = LabelLines(shipment, service.Item1, tracking[i], i + 1, packages.Count, Text(Find(p, "PackageWeight"), "Weight") + " " + unit);
                packageResults.Add(new XElement(Ship + "PackageResults",
                    new XElement(Ship + "TrackingNumber", tracking[i]),
                    accessorials,
                    Charge(Ship + "ServiceOptionsCharges", currency, charge),
                    new XElement(Ship + "ShippingLabel", Code(Ship + "ImageFormat", format, format),
                        new XElement(Ship + "GraphicImage", Convert.ToBase64String(format == "ZPL" ? Zpl(label) : Picture(label, format)))),
                    Find(request, "ReceiptSpecification") == null ? null : new XElement(Ship + "ShippingReceipt", Code(Ship + "ImageFormat", "HTML", "HTML"),
                        new XElement(Ship + "GraphicImage", Convert.ToBase64String(Encoding.UTF8.GetBytes("<html><body><pre>" + WebUtility.HtmlEncode(string.Join("\n", label)) + "</pre></body></html>")))),
                    Find(p, "UPSPremiumCareIndicator") == null ? null : new XElement(Ship + "Form", new XElement(IF + "Code", "02"), new XElement(IF + "Description", "Package Form"),
                        Find(options, "UPSPremiumCareForm") == null ? null : new XElement(IF + "Image", Code(IF + "ImageFormat", "PDF", "PDF"), new XElement(IF + "GraphicImage", Convert.ToBase64String(Pdf(new[] { label })))),
                        new XElement(IF + "FormGroupId", "FG" + tracking[i].Substring(10)))));
            }

            // Charges: service base plus the weight rate, 12.5 % fuel surcharge, shipment options
            var transport = service.Item2 + service.Item3 * billing;
            // The fuel surcharge is a flat 12.5 % of transport, while UPS changes its surcharge
            // percentage over time.
            var fuel = Math.Round(transport * 0.125m, 2);
            var shipmentAccessorials = new List<XElement>();
            decimal shipmentOptions = 0;
            if (Find(options, "SaturdayDeliveryIndicator") != null)
            {
                shipmentOptions += 16m;
                shipmentAccessorials.Add(Charge(Ship + "AccessorialCharges", currency, 16m, "300", "SATURDAY DELIVERY"));
            }
            if (Find(options, "COD") != null)
            {
                var cod = Math.Max(6m, Math.Round(Number(Text(Find(options, "COD"), "MonetaryValue")) * 0.01m, 2));
                shipmentOptions += cod;
                shipmentAccessorials.Add(Charge(Ship + "AccessorialCharges", currency, cod, "500", "C.O.D."));
            }
            var rating = Find(shipment, "ShipmentRatingOptions");
            // Negotiated and FRS charges are always 80 % of transport, with a fixed 20 % discount;
            // UPS takes them from the shipper account's agreement.
            var negotiated = Math.Round(transport * 0.8m, 2);
            var frs = Find(rating, "FRSShipmentIndicator") != null && Find(shipment, "FRSPaymentInformation") != null;
            var number = tracking[0];
            Shipments[number] = tracking;
            var results = new XElement(Ship + "ShipmentResults",
                new XElement(Ship + "ShipmentCharges",
                    Find(rating, "RateChartIndicator") == null ? null : new XElement(Ship + "RateChart", "Daily Rates"),
                    Charge(Ship + "TransportationCharges", currency, transport),
                    shipmentAccessorials,
                    Charge(Ship + "SurCharges", currency, fuel, "375", "FUEL SURCHARGE"),
                    Charge(Ship + "ServiceOptionsCharges", currency, shipmentOptions + packageOptions),
                    Charge(Ship + "TotalCharges", currency, transport + fuel + shipmentOptions + packageOptions)),
                Find(rating, "NegotiatedRatesIndicator") == null ? null : new XElement(Ship + "NegotiatedRateCharges",
                    Charge(Ship + "SurCharges", currency, Math.Round(negotiated * 0.125m, 2), "375", "FUEL SURCHARGE"),
                    Charge(Ship + "TransportationCharges", currency, negotiated),
                    Charge(Ship + "TotalCharge", currency, negotiated + Math.Round(negotiated * 0.125m, 2) + shipmentOptions + packageOptions)),
                !frs ? null : new XElement(Ship + "FRSShipmentData", new XElement(Ship + "TransportationCharges",
                    Charge(Ship + "GrossCharge", currency, transport),
                    Charge(Ship + "DiscountAmount", currency, transport - negotiated),
                    new XElement(Ship + "DiscountPercentage", "20"),
                    Charge(Ship + "NetCharge", currency, negotiated))),
                new XElement(Ship + "BillingWeight", Code(Ship + "UnitOfMeasurement", unit, unit == "LBS" ? "Pounds" : "Kilograms"),
                    new XElement(Ship + "Weight", billing.ToString("0.0", Inv))),
                new XElement(Ship + "ShipmentIdentificationNumber", number),
                packageResults,
                Forms(Find(options, "InternationalForms"), number, weight, unit));
            SoapReply(context, new XElement(Ship + "ShipmentResponse", Response(request, alerts), results));
        }

        /// <summary>The international forms asked for, as one PDF: the form types, the parties and the products.</summary>
        private static XElement Forms(XElement forms, string number, decimal weight, string unit)
        {
            if (forms == null)
            {
                return null;
            }
            var lines = new List<string> { "INTERNATIONAL FORMS " + string.Join(", ", forms.Elements().Where(e => e.Name.LocalName == "FormType").Select(e => e.Value)),
                "Shipment " + number + "   Invoice " + Text(forms, "InvoiceNumber") + " of " + Text(forms, "InvoiceDate"),
                "Reason for export: " + Text(forms, "ReasonForExport") + "   Terms: " + Text(forms, "TermsOfShipment"), "" };
            foreach (var contact in (Find(forms, "Contacts")?.Elements() ?? Enumerable.Empty<XElement>()).Where(c => Text(c, "CompanyName") + Text(c, "Name") != ""))
            {
                lines.Add(contact.Name.LocalName + ": " + Text(contact, "CompanyName") + Text(contact, "Name") + ", " + Text(contact, "City") + " " + Text(contact, "CountryCode"));
            }
            decimal total = 0;
            foreach (var product in forms.Elements().Where(e => e.Name.LocalName == "Product"))
            {
                var value = Number(Text(product, "Number")) * Number(Text(product, "Value"));
                total += value;
                lines.Add(Text(product, "Number") + " x " + Text(product, "Description") + "   " + Text(product, "OriginCountryCode") + "   " + value.ToString("F2", Inv));
            }
            lines.Add("Total " + total.ToString("F2", Inv) + " " + Text(forms, "CurrencyCode") + "   Weight " + weight.ToString("0.0", Inv) + " " + unit);
            return new XElement(Ship + "Form", new XElement(IF + "Code", "01"), new XElement(IF + "Description", "All Requested International Forms"),
                new XElement(IF + "Image", Code(IF + "ImageFormat", "PDF", "PDF"), new XElement(IF + "GraphicImage", Convert.ToBase64String(Pdf(new[] { lines })))),
                new XElement(IF + "FormGroupId", "FG" + number.Substring(10)),
                Text(forms, "FormGroupIdName") == "" ? null : new XElement(IF + "FormGroupIdName", Text(forms, "FormGroupIdName")));
        }

        private static List<string> LabelLines(XElement shipment, string service, string tracking, int nr, int count, string weight)
        {
            var from = Find(shipment, "ShipFrom");
            var lines = Address(Text(from, "Name") == "" ? Find(shipment, "Shipper") : from);
            lines.Add(weight + "   " + nr + " OF " + count);
            lines.Add("");
            lines.Add("SHIP TO:");
            lines.AddRange(Address(Find(shipment, "ShipTo")));
            lines.Add("");
            lines.Add(service);
            lines.Add("TRACKING #: " + tracking.Substring(0, 2) + " " + tracking.Substring(2, 3) + " " + tracking.Substring(5, 3) + " " + tracking.Substring(8, 2) + " " + tracking.Substring(10, 4) + " " + tracking.Substring(14));
            return lines;
        }

        private static List<string> Address(XElement party)
        {
            var address = Find(party, "Address");
            var lines = new List<string> { Text(party, "Name") };
            lines.AddRange((address?.Elements() ?? Enumerable.Empty<XElement>()).Where(e => e.Name.LocalName == "AddressLine" && e.Value != "").Select(e => e.Value));
            lines.Add((Text(address, "PostalCode") + " " + Text(address, "City") + " " + Text(address, "StateProvinceCode")).Trim());
            lines.Add(Text(address, "CountryCode"));
            return lines;
        }

        private static byte[] Picture(List<string> lines, string format)
        {
            // The label is only the text lines inside a frame, without the barcodes that labels
            // from UPS carry.
            using (var bitmap = new Bitmap(800, 40 + 34 * lines.Count))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 18))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(Color.White);
                for (var i = 0; i < lines.Count; i++)
                {
                    graphics.DrawString(lines[i], font, Brushes.Black, 20, 20 + 34 * i);
                }
                graphics.DrawRectangle(Pens.Black, 5, 5, bitmap.Width - 11, bitmap.Height - 11);
                bitmap.Save(stream, format == "GIF" ? ImageFormat.Gif : ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static byte[] Zpl(List<string> lines)
        {
            // The ZPL holds only text fields and no barcode commands, unlike the ZPL labels UPS
            // returns.
            return Encoding.ASCII.GetBytes("^XA^CF0,30" + string.Concat(lines.Select((l, i) => "^FO30," + (30 + 40 * i) + "^FD" + l + "^FS")) + "^XZ");
        }

        /// <summary>"1Z" + shipper number, service and serial, and the check digit over them.</summary>
        private static string TrackingNumber(string body)
        {
            var sum = 0;
            for (var i = 0; i < body.Length; i++)
            {
                var c = char.ToUpperInvariant(body[i]);
                var value = char.IsDigit(c) ? c - '0' : (c - 'A' + 2) % 10;
                sum += i % 2 == 1 ? 2 * value : value;
            }
            return "1Z" + body.ToUpperInvariant() + (10 - sum % 10) % 10;
        }

        private static string Currency(string country)
        {
            switch (country)
            {
                case "US": return "USD";
                case "CA": return "CAD";
                case "GB": return "GBP";
                case "CH": return "CHF";
                default: return "EUR";
            }
        }

        private static decimal Number(string text)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Float, Inv, out value) ? value : 0;
        }

        internal static XElement Code(XName name, string code, string description)
        {
            return new XElement(name, new XElement(name.Namespace + "Code", code), new XElement(name.Namespace + "Description", description));
        }

        private static XElement Charge(XName name, string currency, decimal amount, string code = null, string description = null)
        {
            return new XElement(name, code == null ? null : new XElement(Ship + "Code", code), description == null ? null : new XElement(Ship + "Description", description),
                new XElement(Ship + "CurrencyCode", currency), new XElement(Ship + "MonetaryValue", amount.ToString("F2", Inv)));
        }

        /// <summary>The common response part: status, alerts and the customer context the request sent.</summary>
        internal static XElement Response(XDocument request, IEnumerable<XElement> alerts)
        {
            var reference = Find(Find(request, "Request"), "TransactionReference");
            return new XElement(Common + "Response", Code(Common + "ResponseStatus", "1", "Success"), alerts,
                reference == null ? null : new XElement(Common + "TransactionReference", new XElement(Common + "CustomerContext", Text(reference, "CustomerContext"))));
        }

        /// <summary>Checks the UPSSecurity header; answers the authentication fault when a part is missing.</summary>
        internal static bool LoggedOn(HttpListenerContext context, XDocument request)
        {
            var security = Find(request, "UPSSecurity");
            if (Text(security, "AccessLicenseNumber") == "")
            {
                Fault(context, "Authentication", "250003", "Invalid Access License number");
                return false;
            }
            if (Text(security, "Username") == "" || Text(security, "Password") == "")
            {
                Fault(context, "Authentication", "250002", "Invalid Authentication Information.");
                return false;
            }
            return true;
        }

        internal static void Fault(HttpListenerContext context, string severity, string code, string description)
        {
            SoapFault(context, "Client", "An exception has been raised as a result of client data.",
                new XElement(Err + "Errors", new XElement(Err + "ErrorDetail", new XElement(Err + "Severity", severity),
                    new XElement(Err + "PrimaryErrorCode", new XElement(Err + "Code", code), new XElement(Err + "Description", description)))));
        }
    }
}
