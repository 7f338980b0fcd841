// Stand-in for the DHL Express web services (proof of delivery, tracking, rate book with rating, shipment creation
// and pickup cancellation), which cannot be reached from here. Each request must carry a wsse:UsernameToken with
// user name and password, else a SOAP fault is answered. Waybill numbers are 10 digits whose last digit is the first
// nine modulo 7; histories, rates, labels and numbers are computed from the request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace ServiceStandIn
{
    internal abstract class DhlService : StandInService
    {
        private static readonly string[][] Areas =
        {
            new[] { "FRA", "FRANKFURT - GERMANY" }, new[] { "LEJ", "LEIPZIG - GERMANY" }, new[] { "MUC", "MUNICH - GERMANY" },
            new[] { "ZRH", "ZURICH - SWITZERLAND" }, new[] { "BSL", "BASEL - SWITZERLAND" }, new[] { "VIE", "VIENNA - AUSTRIA" },
            new[] { "CDG", "PARIS - FRANCE" }
        };

        private static readonly string[] Signatories = { "MUELLER", "SCHMID", "KELLER", "WEBER", "MEIER" };

        protected static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public override void Handle(HttpListenerContext context)
        {
            var envelope = ReadXml(context);
            var token = Find(envelope, "UsernameToken");
            // Any non-empty user name and password pass here, whereas the real DHL services check
            // them against an account.
            if (Text(token, "Username") == "" || Text(token, "Password") == "")
            {
                SoapFault(context, "Client", "Authentication failed: wsse:UsernameToken with user name and password required");
                return;
            }
            Answer(context, Find(envelope, "Body").Elements().First());
        }

        protected abstract void Answer(HttpListenerContext context, XElement request);

        /// <summary>Answers the element with it and every element below it in the given namespace.</summary>
        protected static void Reply(HttpListenerContext context, XElement answer, string ns)
        {
            foreach (var e in answer.DescendantsAndSelf())
            {
                e.Name = XNamespace.Get(ns) + e.Name.LocalName;
            }
            SoapReply(context, answer);
        }

        protected static long Hash(string text)
        {
            ulong h = 14695981039346656037;
            foreach (var b in Encoding.UTF8.GetBytes(text))
            {
                h = (h ^ b) * 1099511628211;
            }
            return (long)(h & long.MaxValue);
        }

        protected static string Awb(long number)
        {
            number %= 1000000000;
            return number.ToString("D9") + number % 7;
        }

        protected static bool IsAwb(string text)
        {
            // Any ten-digit number with a matching check digit counts as an existing shipment
            // here, whereas the real service answers only for shipments it has recorded.
            return text.Length == 10 && text.All(char.IsDigit) && Awb(long.Parse(text.Substring(0, 9))) == text;
        }

        /// <summary>The checkpoints of a waybill, oldest first: picked up at one service area, delivered at another.</summary>
        protected static List<string[]> History(string awb, out DateTime shipped, out string signatory)
        {
            // Route, times and signatory depend only on a hash of the waybill, so the same number
            // always gives the same history. The real tracking service reports recorded scans
            // instead.
            var h = Hash(awb);
            var from = Areas[h % Areas.Length];
            var to = Areas[(h / 7 + 1 + h % (Areas.Length - 1)) % Areas.Length];
            shipped = new DateTime(2024, 1, 1, 8, 0, 0).AddDays(h % 300).AddMinutes(h % 360);
            signatory = Signatories[h % Signatories.Length];
            var steps = new[]
            {
                new[] { "0", "PU", "Shipment picked up", from[0], from[1] },
                new[] { "3", "PL", "Processed at " + from[1], from[0], from[1] },
                new[] { "5", "DF", "Departed Facility in " + from[1], from[0], from[1] },
                new[] { "14", "AR", "Arrived at Sort Facility " + to[1], to[0], to[1] },
                new[] { "17", "WC", "With delivery courier", to[0], to[1] },
                new[] { "20", "OK", "Delivered - Signed for by: " + signatory, to[0], to[1] }
            };
            var start = shipped;
            return steps.Select(s => new[] { start.AddHours(int.Parse(s[0])).ToString("s", Inv) }.Concat(s.Skip(1)).ToArray()).ToList();
        }

    }

    /// <summary>Proof of delivery: for the summary image one PDF with a table row per waybill in the first shipment, else one PDF per
    /// waybill sent; an unknown waybill gets the error message code.</summary>
    internal class DhlEpod : DhlService
    {
        public override string Path => "/dhl/epod";

        protected override void Answer(HttpListenerContext context, XElement request)
        {
            var msg = Find(request, "MSG");
            var awbs = msg.Descendants().Where(e => e.Name.LocalName == "Shp").Select(e => (string)e.Attribute("Id") ?? "").ToList();
            var unknown = awbs.Where(a => !IsAwb(a)).ToList();
            var summary = msg.Descendants().Any(e => e.Name.LocalName == "GenrcRqCritr" && (string)e.Attribute("TyCd") == "IMG_CONTENT" && (string)e.Attribute("Val") == "epod-table-summary");
            var rows = awbs.Except(unknown).Select(awb =>
            {
                var delivered = History(awb, out var shipped, out var signatory).Last();
                return new[] { awb, shipped.ToString("yyyy-MM-dd HH:mm", Inv), delivered[0].Replace("T", " "), delivered[4], signatory };
            }).ToList();
            var bd = new XElement("Bd");
            if (summary && rows.Count > 0)
            {
                bd.Add(Shipment(rows[0][0], Pdf(new[] { new[] { "PROOF OF DELIVERY", "", "Waybill | Shipped | Delivered | Service area | Signed for by" }
                    .Concat(rows.Select(r => string.Join(" | ", r))) })));
            }
            else
            {
                foreach (var r in rows)
                {
                    bd.Add(Shipment(r[0], Pdf(new[] { new[] { "PROOF OF DELIVERY", "", "Waybill: " + r[0], "Shipped: " + r[1], "Delivered: " + r[2],
                        "Service area: " + r[3], "Signed for by: " + r[4] } })));
                }
            }
            XElement error;
            if (awbs.Count == 0)
            {
                error = ErrorMessage("100001", "Mandatory field missing", "No shipment given", "Bd/Shp/@Id", "Shipment id is required");
            }
            else if (unknown.Count > 0)
            {
                error = ErrorMessage("100002", "No document found", "No proof of delivery for " + string.Join(", ", unknown), "Bd/Shp/@Id", "Unknown waybill " + unknown[0]);
            }
            else
            {
                error = ErrorMessage("100000", "Success", null, null, null);
            }
            var hdr = Find(msg, "Hdr");
            Reply(context, new XElement(request.Name.LocalName.Replace("Req", "Resp"), new XElement("MSG",
                new XElement("Hdr", new XAttribute("Id", (string)hdr?.Attribute("Id") ?? ""), new XAttribute("Ver", "1.038"), new XAttribute("Dtm", DateTime.Now.ToString("s", Inv)),
                    new XElement("Sndr", new XAttribute("AppCd", "DHL"), new XAttribute("AppNm", "ePOD"))),
                bd, new XElement("DatTrErr", error))), request.Name.NamespaceName);
        }

        private static XElement Shipment(string awb, byte[] pdf)
        {
            return new XElement("Shp", new XAttribute("Id", awb), new XElement("ShpInDoc", new XElement("SDocs",
                new XElement("SDoc", new XAttribute("DocTyCd", "POD"), new XElement("Img", new XAttribute("Img", Convert.ToBase64String(pdf)))))));
        }

        private static XElement ErrorMessage(string code, string text, string detail, string field, string fieldText)
        {
            return new XElement("DatErrMsg",
                new XElement("ErrMsgDtl", new XAttribute("MsgCIgd", code), new XAttribute("Dsc", text), detail == null ? null : new XAttribute("DtlDsc", detail)),
                field == null ? null : new XElement("BOErr", new XElement("FldErr", new XElement("FldId", new XAttribute("FldXPth", field)), new XElement("ErrMsgDtl", new XAttribute("Dsc", fieldText)))));
        }
    }

    /// <summary>Tracking: status, shipment and piece checkpoints of each waybill.</summary>
    internal class DhlTrack : DhlService
    {
        public override string Path => "/dhl/track";

        protected override void Answer(HttpListenerContext context, XElement request)
        {
            var awbs = Find(request, "AWBNumber")?.Elements().Select(e => e.Value.Trim()).ToList();
            if (awbs == null || awbs.Count == 0)
            {
                SoapFault(context, "Client", "AWBNumber is required");
                return;
            }
            var all = Text(request, "LevelOfDetails") == "ALL_CHECKPOINTS";
            var pieces = Text(request, "PiecesEnabled");
            var infos = new XElement("AWBInfo");
            foreach (var awb in awbs)
            {
                var info = new XElement("ArrayOfAWBInfoItem", new XElement("AWBNumber", awb));
                if (!IsAwb(awb))
                {
                    info.Add(new XElement("Status", new XElement("ActionStatus", "No Shipments Found"), new XElement("Condition", new XElement("ArrayOfConditionItem",
                        new XElement("ConditionCode", "101"), new XElement("ConditionData", "No Shipments Found for AWBNumber " + awb)))));
                }
                else
                {
                    var history = History(awb, out var shipped, out var signatory);
                    var events = all ? history : history.Skip(history.Count - 1).ToList();
                    info.Add(new XElement("Status", new XElement("ActionStatus", "success")),
                        new XElement("ShipmentInfo", new XElement("ShipmentDate", shipped.ToString("s", Inv)),
                            pieces == "P" ? null : new XElement("ShipmentEvent", events.Select(c => Event("ArrayOfShipmentEventItem", c, signatory, true)))));
                    if (pieces != "S")
                    {
                        var count = Hash(awb) % 3 + 1;
                        info.Add(new XElement("Pieces", new XElement("PieceInfo", Enumerable.Range(1, (int)count).Select(n =>
                            new XElement("ArrayOfPieceInfoItem", new XElement("PieceEvent", events.Select(c => Event("ArrayOfPieceEventItem", c, signatory, false))))))));
                    }
                }
                infos.Add(info);
            }
            Reply(context, new XElement(request.Name.LocalName + "Response", new XElement("trackingResponse", new XElement("TrackingResponse", infos))), request.Name.NamespaceName);
        }

        private static XElement Event(string name, string[] checkpoint, string signatory, bool remarks)
        {
            var delivered = checkpoint[1] == "OK";
            return new XElement(name,
                new XElement("Date", checkpoint[0].Substring(0, 10)), new XElement("Time", checkpoint[0].Substring(11)),
                new XElement("ServiceEvent", new XElement("EventCode", checkpoint[1]), new XElement("Description", checkpoint[2])),
                delivered ? new XElement("Signatory", signatory) : null,
                new XElement("ServiceArea", new XElement("ServiceAreaCode", checkpoint[3]), new XElement("Description", checkpoint[4])),
                remarks ? new XElement("EventRemarks", new XElement("FurtherDetails", checkpoint[2] + " at " + checkpoint[4]),
                    new XElement("NextSteps", delivered ? "No further action required" : "Shipment is on its way")) : null);
        }
    }

    /// <summary>Rate book: rates from weights, dimensions and countries; shipments with waybill and label; cancellation of a booked pickup.</summary>
    internal class DhlRateBook : DhlService
    {
        private static readonly string[] Eu = { "AT", "BE", "DE", "DK", "ES", "FI", "FR", "IE", "IT", "LU", "NL", "PL", "PT", "SE" };

        public override string Path => "/dhl/ratebook";

        protected override void Answer(HttpListenerContext context, XElement request)
        {
            var name = request.Name.LocalName;
            var shipment = Find(request, "RequestedShipment");
            XElement[] answer;
            try
            {
                answer = name == "RateRequest" ? Rate(shipment) : name == "ShipmentRequest" ? Ship(shipment) : name == "DeleteRequest" ? Delete(request) : null;
            }
            catch (ArgumentException ex)
            {
                SoapFault(context, "Client", ex.Message);
                return;
            }
            if (answer == null)
            {
                SoapFault(context, "Client", "Unknown operation " + name);
                return;
            }
            Reply(context, new XElement(name.Replace("Request", "Response"), answer), request.Name.NamespaceName.Replace("Request", "Response"));
        }

        private static XElement Notification(string code, string message)
        {
            return new XElement("Notification", new XAttribute("code", code), new XElement("Message", message));
        }

        private static decimal Number(XElement node, string name)
        {
            decimal.TryParse(Text(node, name), NumberStyles.Float, Inv, out var value);
            return value;
        }

        /// <summary>The packages' chargeable weight: each the greater of weight and volume weight, rounded up to half units.</summary>
        private static decimal Chargeable(XElement shipment, string weightName)
        {
            var packages = shipment.Descendants().Where(e => e.Name.LocalName == "RequestedPackages").ToList();
            if (packages.Count == 0)
            {
                throw new ArgumentException("RequestedPackages is required");
            }
            var divisor = Text(shipment, "UnitOfMeasurement") == "SU" ? 139m : 5000m;
            return packages.Sum(p =>
            {
                var dim = Find(p, "Dimensions");
                var weight = Math.Max(Number(p, weightName), Number(dim, "Length") * Number(dim, "Width") * Number(dim, "Height") / divisor);
                return Math.Ceiling(weight * 2) / 2;
            });
        }

        private static string Country(XElement shipment, string party)
        {
            var code = Text(Find(shipment, party), "CountryCode");
            if (code == "")
            {
                throw new ArgumentException(party + "/CountryCode is required");
            }
            return code;
        }

        private static DateTime Timestamp(XElement shipment)
        {
            var text = Text(shipment, "ShipTimestamp");
            if (!DateTime.TryParse(text.Length > 19 ? text.Substring(0, 19) : text, Inv, DateTimeStyles.None, out var time))
            {
                throw new ArgumentException("ShipTimestamp '" + text + "' is not a valid date and time");
            }
            return time;
        }

        private static DateTime AddBusinessDays(DateTime day, int days)
        {
            while (days > 0 || day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
            {
                day = day.AddDays(1);
                if (day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday)
                {
                    days--;
                }
            }
            return day;
        }

        /// <summary>
        /// Charges come from a fixed formula of zone, chargeable weight and service type, whereas
        /// the real service prices from its own tariffs.
        /// </summary>
        private static XElement[] Rate(XElement shipment)
        {
            string from = Country(shipment, "Shipper"), to = Country(shipment, "Recipient");
            var weight = Chargeable(shipment, "Value");
            var time = Timestamp(shipment);
            if (from.Length != 2 || to.Length != 2)
            {
                return new[] { new XElement("Provider", Notification("1001", "Country code " + (from.Length != 2 ? from : to) + " is not served")) };
            }
            var zone = from == to ? 1 : Eu.Contains(from) && Eu.Contains(to) ? 2 : 3;
            var currency = from == "CH" ? "CHF" : from == "GB" ? "GBP" : from == "US" ? "USD" : "EUR";
            var services = zone == 1 ? new[] { "N", "I" } : new[] { Text(shipment, "Content") == "DOCUMENTS" ? "D" : zone == 2 ? "U" : "P", "K", "T" };
            var provider = new XElement("Provider", Notification("0", ""));
            foreach (var type in services)
            {
                var early = type == "K" || type == "I";
                var cutoff = time.Date.AddHours(early ? 16 : 18);
                var nextDay = time > cutoff || Text(shipment, "NextBusinessDay") == "Y";
                var pickup = AddBusinessDays(time.Date, nextDay ? 1 : 0);
                var delivery = AddBusinessDays(pickup, zone).AddHours(early ? 9 : type == "T" ? 12 : 18);
                var charges = new List<string[]> { new[] { "WEIGHT CHARGE", (zone * 9.5m + weight * zone * 2.8m * (early ? 1.6m : type == "T" ? 1.3m : 1m)).ToString("F2", Inv) } };
                foreach (var service in shipment.Descendants().Where(e => e.Name.LocalName == "Service"))
                {
                    var value = Number(service, "ServiceValue");
                    charges.Add(new[] { "SERVICE " + Text(service, "ServiceType"), (value > 0 ? Math.Max(value * 0.01m, 10m) : 5m).ToString("F2", Inv) });
                }
                charges.Add(new[] { "FUEL SURCHARGE", (decimal.Parse(charges[0][1], Inv) * 0.18m).ToString("F2", Inv) });
                provider.Add(new XElement("Service", new XAttribute("type", type),
                    new XElement("TotalNet", new XElement("Currency", currency), new XElement("Amount", charges.Sum(c => decimal.Parse(c[1], Inv)).ToString("F2", Inv))),
                    new XElement("Charges", new XElement("Currency", currency), charges.Select(c => new XElement("Charge", new XElement("ChargeType", c[0]), new XElement("ChargeAmount", c[1])))),
                    new XElement("DeliveryTime", delivery.ToString("s", Inv)), new XElement("CutoffTime", pickup.Add(cutoff.TimeOfDay).ToString("s", Inv)),
                    new XElement("NextBusinessDayInd", nextDay ? "Y" : "N")));
            }
            return new[] { provider };
        }

        private static XElement[] Ship(XElement shipment)
        {
            var info = Find(shipment, "ShipmentInfo");
            Country(shipment, "Shipper");
            Country(shipment, "Recipient");
            var weight = Chargeable(shipment, "Weight");
            var time = Timestamp(shipment);
            var product = info.Elements().FirstOrDefault(e => e.Name.LocalName == "ServiceType")?.Value ?? "";
            var image = Text(info, "PaperlessTradeImage");
            var services = info.Descendants().Where(e => e.Name.LocalName == "ServiceType" && e.Parent.Name.LocalName == "Service").Select(e => e.Value).ToList();
            if (product == "")
            {
                return new[] { Notification("1001", "ShipmentInfo/ServiceType is required") };
            }
            if (services.Contains("WY") && image == "")
            {
                return new[] { Notification("1002", "Service WY (paperless trade) requires a PaperlessTradeImage") };
            }
            var packages = shipment.Descendants().Where(e => e.Name.LocalName == "RequestedPackages").ToList();
            var given = Text(info, "ShipmentIdentificationNumber");
            // Without a valid given number, the waybill is derived from a hash of the request
            // text, so identical requests get the same waybill. The real service allocates a new
            // number per shipment.
            var awb = IsAwb(given) ? given : Awb(Hash(shipment.ToString(SaveOptions.DisableFormatting)));
            var documents = (image == "" ? 0 : 1) + info.Descendants().Count(e => e.Name.LocalName == "DocumentImage" && e.Parent.Name.LocalName == "DocumentImage");
            Func<string, string[]> party = p =>
            {
                var node = Find(shipment, p);
                return new[] { Text(node, "CompanyName"), Text(node, "PersonName"), Text(node, "StreetLines"), Text(node, "PostalCode") + " " + Text(node, "City"), Text(node, "CountryCode") };
            };
            var pages = new List<string[]>();
            var results = new XElement("PackagesResult");
            for (var n = 1; n <= packages.Count; n++)
            {
                var piece = "JD01" + (Hash(awb + "/" + n) % 10000000000000000).ToString("D16");
                results.Add(new XElement("PackageResult", new XAttribute("number", n), new XElement("TrackingNumber", piece)));
                pages.Add(new[] { "EXPRESS " + product + "   " + time.ToString("yyyy-MM-dd", Inv), "From:" }.Concat(party("Shipper")).Concat(new[] { "To:" }).Concat(party("Recipient"))
                    .Concat(new[] { "Waybill: " + awb, "Piece " + n + "/" + packages.Count + ": " + piece, "Weight: " + Number(packages[n - 1], "Weight").ToString(Inv) + ", shipment: " + weight.ToString(Inv),
                        "Paperless trade documents: " + documents }).ToArray());
            }
            var waybill = Find(info, "LabelOptions");
            if (Text(waybill, "RequestWaybillDocument") == "Y")
            {
                var copies = Text(waybill, "NumberOfWaybillDocumentCopies") == "2" ? 2 : 1;
                for (var c = 1; c <= copies; c++)
                {
                    pages.Add(new[] { "WAYBILL DOC " + c + "/" + copies, "Waybill: " + awb, "Pieces: " + packages.Count, "Reference: " + info.Descendants().LastOrDefault(e => e.Name.LocalName == "ShipmentReference")?.Value });
                }
            }
            var answer = new List<XElement> { Notification("0", "Success"), results,
                new XElement("LabelImage", new XElement("GraphicImage", Convert.ToBase64String(Pdf(pages)))), new XElement("ShipmentIdentificationNumber", awb) };
            if (Text(info, "DropOffType") == "REQUEST_COURIER")
            {
                var digits = time.ToString("yyMMdd", Inv) + (Hash(awb) % 100000).ToString("D5");
                answer.Add(new XElement("DispatchConfirmationNumber", Text(Find(shipment, "Shipper"), "CountryCode") + "P" + digits + long.Parse(digits) % 7));
            }
            return answer.ToArray();
        }

        /// <summary>Cancels a pickup booked by Ship: the confirmation number must carry the pickup date and its check digit.</summary>
        private static XElement[] Delete(XElement request)
        {
            foreach (var required in new[] { "PickupDate", "PickupCountry", "DispatchConfirmationNumber", "RequestorName", "Reason" })
            {
                if (Text(request, required) == "")
                {
                    throw new ArgumentException(required + " is required");
                }
            }
            var number = Text(request, "DispatchConfirmationNumber");
            var digits = number.Length == 15 ? number.Substring(3, 11) : "";
            var notification = !digits.All(char.IsDigit) || digits == "" || number.Substring(14) != (long.Parse(digits) % 7).ToString(Inv) || number[2] != 'P'
                ? Notification("1003", "Dispatch confirmation number " + number + " not found")
                : number.Substring(0, 2) != Text(request, "PickupCountry") || digits.Substring(0, 6) != DateTime.Parse(Text(request, "PickupDate"), Inv).ToString("yyMMdd", Inv)
                    ? Notification("1004", "Pickup " + number + " is not booked for " + Text(request, "PickupCountry") + " on " + Text(request, "PickupDate"))
                    : Notification("0", "Pickup " + number + " cancelled (" + Text(request, "Reason") + ")");
            return new[] { new XElement("Response", new XElement("ServiceHeader",
                new XElement("ServiceInvocationID", Hash(number + Text(request, "RequestorName")).ToString("D19").Substring(0, 12)),
                new XElement("MessageReference", Text(request, "MessageReference")))), notification };
        }
    }
}
