// Stand-in for the carrier's tracking web service (SOAP, operations track and getTrackingDocuments). A tracking
// number is known when it has 12 digits with a valid check digit; status, dates, package count, weights, addresses
// and the event history are derived from the number. getTrackingDocuments draws a signature proof of delivery as a
// PDF for a delivered number. Unknown numbers get the not-found notification; a request without key or password
// gets the authentication fault.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace ServiceStandIn
{
    public class FedexTrack : StandInService
    {
        private const string NichtGefunden = "This tracking number cannot be found. Please check the number or contact the sender.";
        private static readonly string[][] Orte =
        {
            new[] { "HAMBURG", "20095", "DE" }, new[] { "WIEN", "1010", "AT" }, new[] { "ZUERICH", "8001", "CH" }, new[] { "PARIS", "75001", "FR" }
        };
        private static readonly string[] Namen = { "K.MUELLER", "S.SCHMIDT", "A.WEBER", "T.FISCHER", "L.WAGNER" };
        private static readonly string[][] Zustellorte =
        {
            new[] { "RESIDENCE", "Residence" }, new[] { "SHIPPING_RECEIVING", "Shipping/Receiving" }, new[] { "RECEPTIONIST_OR_FRONT_DESK", "Receptionist/Front Desk" }
        };

        public override string Path => "/fedex/track";

        /// <summary>The facts of one shipment, all derived from its tracking number.</summary>
        private class Sendung
        {
            public string Nummer;
            public long N;
            public bool Zugestellt;
            public DateTime Versand, Zustellung;
            public int Packstuecke;
            public decimal Gewicht;
            public string[] Ziel, Abgang;
            public string Unterschrift;

            public static Sendung Finden(string nummer)
            {
                if (nummer.Length != 12 || !nummer.All(char.IsDigit))
                {
                    return null;
                }
                var gewichte = new[] { 1, 3, 7 };
                var summe = nummer.Take(11).Reverse().Select((c, i) => (c - '0') * gewichte[i % 3]).Sum();
                if (summe % 11 % 10 != nummer[11] - '0')
                {
                    return null;
                }
                var n = long.Parse(nummer);
                // The ship date, and everything else about the shipment, is computed from the
                // number alone, so the same number always gives the same dates and status. The
                // real service returns the recorded scans and dates of the shipment, which change
                // as it moves.
                var versand = new DateTime(2024, 3, 1, 8 + (int)(n % 9), (int)(n % 60), 0).AddDays(n % 200);
                return new Sendung
                {
                    Nummer = nummer,
                    N = n,
                    Zugestellt = n / 10 % 2 == 0,
                    Versand = versand,
                    Zustellung = versand.Date.AddDays(1 + n % 3).AddHours(9).AddMinutes(n / 100 % 60),
                    Packstuecke = 1 + (int)(n / 100 % 3),
                    Gewicht = (n % 300 + 10) / 10m,
                    Ziel = Orte[n % 4],
                    Abgang = Orte[(n + 1) % 4],
                    Unterschrift = Namen[n % 5]
                };
            }
        }

        public override void Handle(HttpListenerContext context)
        {
            var anfrage = Find(ReadXml(context), "Body").Elements().First();
            var ns = anfrage.Name.Namespace;
            if (Text(anfrage, "Key") == "" || Text(anfrage, "Password") == "")
            {
                SoapFault(context, "Client", "Authentication Failed", new XElement("desc", "Authentication Failed: key and password are required"));
                return;
            }
            var transaktion = Find(anfrage, "TransactionDetail");
            var nummer = Text(Find(anfrage, "PackageIdentifier"), "Value");
            var sendung = Sendung.Finden(nummer);
            if (anfrage.Name.LocalName == "TrackRequest")
            {
                var detail = sendung == null
                    ? new XElement(ns + "CompletedTrackDetails", Meldung(ns, "ERROR", "9040", NichtGefunden),
                        new XElement(ns + "DuplicateWaybill", "false"),
                        new XElement(ns + "TrackDetails", new XElement(ns + "TrackingNumber", nummer)))
                    : new XElement(ns + "CompletedTrackDetails", Meldung(ns, "SUCCESS", "0", "Request was successfully processed."),
                        new XElement(ns + "DuplicateWaybill", "false"),
                        Verlauf(ns, sendung, Find(anfrage, "Destination"), Text(anfrage, "ProcessingOptions") == "INCLUDE_DETAILED_SCANS"));
                SoapReply(context, new XElement(ns + "TrackReply", new XElement(ns + "HighestSeverity", "SUCCESS"),
                    Meldung(ns, "SUCCESS", "0", "Request was successfully processed."), transaktion, detail));
            }
            else if (anfrage.Name.LocalName == "GetTrackingDocumentsRequest")
            {
                var meldung = sendung == null ? Meldung(ns, "ERROR", "9040", NichtGefunden)
                    : !sendung.Zugestellt ? Meldung(ns, "ERROR", "9045", "Signature proof of delivery is not available until the shipment is delivered.")
                    : Meldung(ns, "SUCCESS", "0", "Request was successfully processed.");
                SoapReply(context, new XElement(ns + "GetTrackingDocumentsReply", new XElement(ns + "HighestSeverity", Text(meldung, "Severity")),
                    meldung, transaktion,
                    Text(meldung, "Severity") != "SUCCESS" ? null : new XElement(ns + "Documents",
                        new XElement(ns + "Type", "SIGNATURE_PROOF_OF_DELIVERY"),
                        new XElement(ns + "ImageType", "PDF"),
                        new XElement(ns + "Parts", new XElement(ns + "Content", Convert.ToBase64String(Zustellnachweis(sendung)))))));
            }
            else
            {
                SoapFault(context, "Client", "Unknown operation " + anfrage.Name.LocalName);
            }
        }

        private static XElement Meldung(XNamespace ns, string severity, string code, string text)
        {
            return new XElement(ns + "Notifications", new XElement(ns + "Severity", severity), new XElement(ns + "Source", "trck"),
                new XElement(ns + "Code", code), new XElement(ns + "Message", text), new XElement(ns + "LocalizedMessage", text));
        }

        private static XElement Adresse(XNamespace ns, string name, string[] ort, string strasse = null)
        {
            return new XElement(ns + name, strasse == null ? null : new XElement(ns + "StreetLines", strasse),
                new XElement(ns + "City", ort[0]), new XElement(ns + "PostalCode", ort[1]), new XElement(ns + "CountryCode", ort[2]));
        }

        private static string Zeit(DateTime zeit)
        {
            return zeit.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>The TrackDetails of a known shipment; the destination sent in the request replaces the derived one.</summary>
        private static XElement Verlauf(XNamespace ns, Sendung s, XElement ziel, bool alleScans)
        {
            var ort = ziel == null ? s.Ziel : new[] { Text(ziel, "City"), Text(ziel, "PostalCode"), Text(ziel, "CountryCode") };
            var strasse = ziel == null || Text(ziel, "StreetLines") == "" ? null : Text(ziel, "StreetLines");
            var ereignisse = new List<XElement>();
            Action<DateTime, string, string, string[], string> ereignis = (zeit, typ, text, o, ankunft) => ereignisse.Add(
                new XElement(ns + "Events", new XElement(ns + "Timestamp", Zeit(zeit)), new XElement(ns + "EventType", typ),
                    new XElement(ns + "EventDescription", text), Adresse(ns, "Address", o), new XElement(ns + "ArrivalLocation", ankunft)));
            if (s.Zugestellt)
            {
                ereignis(s.Zustellung, "DL", "Delivered", ort, "DELIVERY_LOCATION");
                ereignis(s.Zustellung.Date.AddHours(7), "OD", "On vehicle for delivery", ort, "DESTINATION_FEDEX_FACILITY");
            }
            ereignis(s.Versand.AddHours(6), "AR", "Arrived at facility", s.Abgang, "ORIGIN_FEDEX_FACILITY");
            ereignis(s.Versand, "PU", "Picked up", s.Abgang, "PICKUP_LOCATION");
            var zustellort = Zustellorte[s.N % 3];
            return new XElement(ns + "TrackDetails",
                new XElement(ns + "TrackingNumber", s.Nummer),
                new XElement(ns + "TrackingNumberUniqueIdentifier", (s.Versand.Date - new DateTime(2000, 1, 1)).Days + "~" + s.Nummer + "~FX"),
                new XElement(ns + "StatusDetail", new XElement(ns + "Code", s.Zugestellt ? "DL" : "IT"), new XElement(ns + "Description", s.Zugestellt ? "Delivered" : "In transit")),
                s.Zugestellt ? null : new XElement(ns + "ServiceCommitMessage", "Estimated delivery " + s.Zustellung.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                new XElement(ns + "CarrierCode", "FDXE"),
                new XElement(ns + "OtherIdentifiers", new XElement(ns + "PackageIdentifier", new XElement(ns + "Type", "SHIPPER_REFERENCE"), new XElement(ns + "Value", "REF" + s.Nummer.Substring(6)))),
                new XElement(ns + "Service", new XElement(ns + "Type", s.N % 2 == 0 ? "INTERNATIONAL_PRIORITY" : "INTERNATIONAL_ECONOMY"), new XElement(ns + "Description", s.N % 2 == 0 ? "International Priority" : "International Economy")),
                new XElement(ns + "PackageWeight", new XElement(ns + "Units", "KG"), new XElement(ns + "Value", s.Gewicht.ToString(CultureInfo.InvariantCulture))),
                new XElement(ns + "PackageDimensions", new XElement(ns + "Length", 20 + s.N % 40), new XElement(ns + "Width", 15 + s.N % 30), new XElement(ns + "Height", 10 + s.N % 20), new XElement(ns + "Units", "CM")),
                new XElement(ns + "ShipmentWeight", new XElement(ns + "Units", "KG"), new XElement(ns + "Value", (s.Gewicht * s.Packstuecke).ToString(CultureInfo.InvariantCulture))),
                new XElement(ns + "Packaging", new XElement(ns + "Description", "Your Packaging")),
                new XElement(ns + "PackageSequenceNumber", "1"),
                new XElement(ns + "PackageCount", s.Packstuecke),
                new XElement(ns + "DatesOrTimes", new XElement(ns + "Type", "SHIP"), new XElement(ns + "DateOrTimestamp", Zeit(s.Versand))),
                s.Zugestellt ? new XElement(ns + "DatesOrTimes", new XElement(ns + "Type", "ACTUAL_DELIVERY"), new XElement(ns + "DateOrTimestamp", Zeit(s.Zustellung))) : null,
                Adresse(ns, "DestinationAddress", ort, strasse),
                s.Zugestellt ? Adresse(ns, "ActualDeliveryAddress", ort, strasse) : null,
                s.Zugestellt ? new XElement(ns + "DeliveryLocationType", zustellort[0]) : null,
                s.Zugestellt ? new XElement(ns + "DeliveryLocationDescription", zustellort[1]) : null,
                s.Zugestellt ? new XElement(ns + "DeliverySignatureName", s.Unterschrift) : null,
                new XElement(ns + "NotificationEventsAvailable", s.Zugestellt ? "ON_DELIVERY" : "ON_ESTIMATED_DELIVERY"),
                alleScans ? ereignisse : ereignisse.Take(1));
        }

        /// <summary>A one-page PDF with the delivery facts and the name of the recipient who signed.</summary>
        private static byte[] Zustellnachweis(Sendung s)
        {
            var zeilen = new[]
            {
                "Signature Proof of Delivery",
                "Tracking number: " + s.Nummer,
                "Ship date: " + s.Versand.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                "Delivered: " + s.Zustellung.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
                "Delivered to: " + string.Join(" ", s.Ziel),
                "Pieces: " + s.Packstuecke + "   Weight: " + (s.Gewicht * s.Packstuecke).ToString(CultureInfo.InvariantCulture) + " KG",
                "Signed for by: " + s.Unterschrift
            };
            return Pdf(new[] { zeilen });
        }
    }
}
