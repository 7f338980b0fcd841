// Stand-in for the TNT express web services: pricing, tracking (with the proof-of-delivery PDF), shipping in two
// steps and the signed zoning look-up, each computed from the request. One customer account is known here.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace ServiceStandIn
{
    public abstract class TntService : StandInService
    {
        public const string Kunde = "tntkunde";
        public const string Passwort = "geheim";

        /// <summary>The Basic authorization must name the known account; else HTTP 401 and false.</summary>
        protected static bool Angemeldet(HttpListenerContext context)
        {
            var header = context.Request.Headers["Authorization"] ?? "";
            var daten = header.StartsWith("Basic ") ? Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))) : "";
            if (daten == Kunde + ":" + Passwort)
            {
                return true;
            }
            Send(context, "<error><code>401</code><description>Anmeldung fehlgeschlagen</description></error>", "text/xml; charset=utf-8", 401);
            return false;
        }

        /// <summary>The request body as XML; a form field "xml_in=" in front is dropped.</summary>
        protected static XDocument XmlIn(string body)
        {
            return XDocument.Parse(body.StartsWith("xml_in=") ? body.Substring(7) : body);
        }

        protected static decimal Zahl(string text)
        {
            decimal wert;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out wert) ? wert : 0;
        }

        /// <summary>Price in EUR for a weight: a base per service and a rate per started kilogram.</summary>
        protected static decimal Preis(string service, decimal kg)
        {
            var express = service.StartsWith("15") || service.StartsWith("09") || service.StartsWith("10") || service.StartsWith("12");
            // The price comes from this one formula for every account and route, whereas real TNT
            // pricing depends on tariffs and origin and destination. For example, 15N at 2.3 kg
            // gives 24.50 + 3 × 4.20 = 37.10.
            return (express ? 24.50m : 12.80m) + Math.Ceiling(Math.Max(kg, 0.5m)) * (express ? 4.20m : 1.90m);
        }

        protected static string F(decimal wert)
        {
            return wert.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Pricing: a rated service per product for the weight of each priceCheck.</summary>
    public class TntPricing : TntService
    {
        public override string Path => "/tnt/pricing";

        public override void Handle(HttpListenerContext context)
        {
            var body = ReadBody(context);
            if (!Angemeldet(context))
            {
                return;
            }
            var doc = XmlIn(body);
            var checks = doc.Descendants().Where(e => e.Name.LocalName == "priceCheck").DefaultIfEmpty(doc.Root);
            Send(context, new XElement("priceResponse", checks.Select(check =>
            {
                var kg = Zahl(Text(check, "totalWeight"));
                var produkt = Text(Find(check, "product"), "id");
                var produkte = produkt != "" ? new[] { produkt } : new[] { "15N", "48N" };
                return new XElement("priceCheck", new XAttribute("rateId", Text(check, "rateId")),
                    new XElement("ratedServices", new XAttribute("currency", "EUR"), produkte.Select(p =>
                        new XElement("ratedService", new XElement("product", p), new XElement("chargeableWeight", F(kg)), new XElement("totalPrice", F(Preis(p, kg)))))));
            })).ToString(SaveOptions.DisableFormatting));
        }
    }

    /// <summary>Tracking: a status history per consignment number; a delivered one names its POD.</summary>
    public class TntTracking : TntService
    {
        private static readonly string[][] Schritte =
        {
            new[] { "PU", "Sendung abgeholt" }, new[] { "IT", "Im Transit" }, new[] { "OD", "In Zustellung" }, new[] { "OK", "Zugestellt" }
        };

        public override string Path => "/tnt/tracking";

        /// <summary>The number's last digit gives the steps reached (1 to 4), its value the first day.</summary>
        public static DateTime Beginn(string nummer, out int schritte)
        {
            // The history is made from the number itself, starting in 2024 and moving on 20 hours
            // per step, unlike real tracking, which reports recorded scans. For example, a last
            // digit of '7' has code 55, and 55 % 4 + 1 = 4 steps, so the consignment counts as
            // delivered.
            schritte = nummer[nummer.Length - 1] % 4 + 1;
            return new DateTime(2024, 1, 1, 8, 0, 0).AddDays(long.Parse(nummer) % 300);
        }

        public override void Handle(HttpListenerContext context)
        {
            var body = ReadBody(context);
            if (!Angemeldet(context))
            {
                return;
            }
            var server = context.Request.Url.GetLeftPart(UriPartial.Authority);
            Send(context, new XElement("TrackResponse", XmlIn(body).Descendants().Where(e => e.Name.LocalName == "ConsignmentNumber").Select(e =>
            {
                var nummer = e.Value.Trim();
                if (nummer.Length != 9 || !nummer.All(char.IsDigit))
                {
                    return new XElement("Consignment", new XElement("ConsignmentNumber", nummer), new XElement("SummaryCode", "CNF"));
                }
                int schritte;
                var beginn = Beginn(nummer, out schritte);
                return new XElement("Consignment", new XAttribute("access", "public"),
                    new XElement("ConsignmentNumber", nummer),
                    new XElement("SummaryCode", schritte == 4 ? "DEL" : "INT"),
                    Enumerable.Range(0, schritte).Reverse().Select(i => new XElement("StatusData",
                        new XElement("StatusCode", Schritte[i][0]),
                        new XElement("StatusDescription", Schritte[i][1]),
                        new XElement("LocalEventDate", beginn.AddHours(20 * i).ToString("yyyyMMdd")),
                        new XElement("LocalEventTime", beginn.AddHours(20 * i).ToString("HHmm")))),
                    schritte == 4 ? new XElement("POD", server + "/tnt/pod/" + nummer + ".pdf") : null);
            })).ToString(SaveOptions.DisableFormatting));
        }
    }

    /// <summary>The proof of delivery of a delivered consignment as a one-page PDF.</summary>
    public class TntPod : TntService
    {
        public override string Path => "/tnt/pod/";

        public override void Handle(HttpListenerContext context)
        {
            var nummer = context.Request.Url.AbsolutePath.Substring(Path.Length).Replace(".pdf", "");
            var schritte = 0;
            var beginn = nummer.Length == 9 && nummer.All(char.IsDigit) ? TntTracking.Beginn(nummer, out schritte) : DateTime.MinValue;
            if (schritte != 4)
            {
                Send(context, "Kein Zustellnachweis fuer " + nummer, "text/plain", 404);
                return;
            }
            var zugestellt = beginn.AddHours(60);
            Send(context, Pdf(new[] { new[] { "Zustellnachweis", "Sendung " + nummer, "Zugestellt am " + zugestellt.ToString("dd.MM.yyyy HH:mm") } }), "application/pdf");
        }
    }

    /// <summary>
    /// Shipping: a shipment posted as xml_in is kept under an id derived from it and answered "COMPLETE:id";
    /// "GET_RESULT:id" and "GET_CONNOTE/LABEL/MANIFEST/INVOICE:id" then answer documents built from it.
    /// </summary>
    public class TntShipping : TntService
    {
        private static readonly string[] Dokumente = { "CONNOTE", "LABEL", "MANIFEST", "INVOICE" };
        /// <summary>
        /// Shipments are kept only in this process's memory and are gone after a restart, unlike
        /// the real service.
        /// </summary>
        private static readonly ConcurrentDictionary<string, XDocument> Sendungen = new ConcurrentDictionary<string, XDocument>();

        public override string Path => "/tnt/shipping";

        public override void Handle(HttpListenerContext context)
        {
            var body = ReadBody(context);
            if (!body.StartsWith("xml_in=GET_"))
            {
                var sendung = XmlIn(body);
                var id = (BitConverter.ToUInt32(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(body)), 0) % 90000000 + 10000000).ToString();
                Sendungen[id] = sendung;
                Send(context, "COMPLETE:" + id, "text/plain");
                return;
            }

            var art = body.Substring(11, Math.Max(body.IndexOf(':') - 11, 0));
            var nummer = body.Substring(body.IndexOf(':') + 1);
            XDocument doc;
            var login = Find(Sendungen.TryGetValue(nummer, out doc) ? doc : null, "LOGIN");
            if (login == null || Text(login, "COMPANY") != Kunde || Text(login, "PASSWORD") != Passwort)
            {
                Send(context, new XElement("document", new XElement("runtime_error", new XElement("error_reason",
                    doc == null ? "Unbekannte Sendung " + nummer : "Anmeldung fehlgeschlagen"))).ToString(SaveOptions.DisableFormatting));
                return;
            }

            var drucken = Find(Find(doc, "ACTIVITY"), "PRINT");
            var sendungen = doc.Descendants().Where(e => e.Name.LocalName == "CONSIGNMENT").Select((c, i) => new
            {
                Ref = Text(c, "CONREF"),
                Nummer = "GE" + nummer + i + "WW",
                Empfaenger = Find(c, "RECEIVER"),
                Service = Text(c, "SERVICE"),
                Stueck = Text(c, "ITEMS"),
                Kg = Zahl(Text(c, "TOTALWEIGHT"))
            }).ToList();
            var absender = Find(doc, "SENDER");
            XElement antwort;
            if (art == "RESULT")
            {
                antwort = new XElement("document",
                    sendungen.Select(s => new XElement("CREATE", new XElement("CONREF", s.Ref), new XElement("CONNUMBER", s.Nummer), new XElement("SUCCESS", "Y"))),
                    new XElement("PRINT", Dokumente.Where(d => Find(drucken, d) != null).Select(d => new XElement(d, "CREATED"))));
            }
            else if (Dokumente.Contains(art) && Find(drucken, art) != null)
            {
                antwort = new XElement(art,
                    new XElement("SENDER", Text(absender, "COMPANYNAME") + ", " + Text(absender, "POSTCODE") + " " + Text(absender, "CITY")),
                    sendungen.Select(s => new XElement("CONSIGNMENT",
                        new XElement("CONNUMBER", s.Nummer),
                        new XElement("CONREF", s.Ref),
                        new XElement("RECEIVER", Text(s.Empfaenger, "COMPANYNAME") + ", " + Text(s.Empfaenger, "COUNTRY") + "-" + Text(s.Empfaenger, "POSTCODE") + " " + Text(s.Empfaenger, "CITY")),
                        new XElement("SERVICE", s.Service),
                        new XElement("ITEMS", s.Stueck),
                        new XElement("WEIGHT", F(s.Kg)),
                        art == "INVOICE" ? new XElement("AMOUNT", new XAttribute("currency", "EUR"), F(Preis(s.Service, s.Kg))) : null)));
            }
            else
            {
                antwort = new XElement("document", new XElement("runtime_error", new XElement("error_reason", art + " nicht angefordert")));
            }
            Send(context, antwort.ToString(SaveOptions.DisableFormatting));
        }
    }

    /// <summary>
    /// Zoning: a GET with countrycode and postalcode or townname, signed with "&amp;Auth=user:HMAC". The HMAC (SHA-256,
    /// key the upper-cased password) covers the URL as the client built it, before escaping, so it is checked
    /// against the unescaped address of the request.
    /// </summary>
    public class TntZoning : TntService
    {
        /// <summary>
        /// Only these four towns can be found by name, and any other gives "Ort nicht gefunden",
        /// whereas the real look-up knows the whole country.
        /// </summary>
        private static readonly Dictionary<string, string> Orte = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Bad Ragaz", "7310" }, { "Zürich", "8001" }, { "Berlin", "10115" }, { "Wien", "1010" }
        };
        private static readonly string[] Nachbarn = { "DE", "AT", "FR", "IT" };
        private static readonly string[] Eu = { "BE", "NL", "LU", "DK", "ES", "PL", "CZ", "SE" };

        public override string Path => "/tnt/zoning";

        public override void Handle(HttpListenerContext context)
        {
            var roh = context.Request.RawUrl;
            var stelle = roh.IndexOf("&Auth=", StringComparison.Ordinal);
            var auth = stelle < 0 ? "" : roh.Substring(stelle + 6);
            var signiert = "http://" + context.Request.Headers["Host"] + Uri.UnescapeDataString(stelle < 0 ? roh : roh.Substring(0, stelle));
            string hash;
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(Passwort.ToUpper())))
            {
                hash = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(signiert)));
            }
            if (auth != Kunde + ":" + hash)
            {
                Send(context, "<ZoneResponse><Error>Auth ungueltig</Error></ZoneResponse>", "text/xml; charset=utf-8", 401);
                return;
            }

            var werte = signiert.Substring(signiert.IndexOf('?') + 1).Split('&').Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0].ToLowerInvariant(), p => p.Length > 1 ? p[1] : "");
            string land, plz, ort;
            werte.TryGetValue("countrycode", out land);
            werte.TryGetValue("postalcode", out plz);
            werte.TryGetValue("townname", out ort);
            land = (land ?? "").ToUpperInvariant();
            if (plz == null && ort != null)
            {
                Orte.TryGetValue(ort, out plz);
            }
            var antwort = new XElement("ZoneResponse", new XElement("CountryCode", land), ort == null ? null : new XElement("TownName", ort));
            if (land.Length != 2 || string.IsNullOrEmpty(plz))
            {
                antwort.Add(new XElement("Error", land.Length != 2 ? "Ländercode fehlt" : "Ort nicht gefunden"));
            }
            else
            {
                var zone = land == "CH" || land == "LI" ? 1 : Nachbarn.Contains(land) ? 2 : Eu.Contains(land) ? 3 : 4;
                antwort.Add(new XElement("PostalCode", plz), new XElement("Zone", zone), new XElement("Depot", land + plz.Substring(0, Math.Min(2, plz.Length))));
            }
            Send(context, antwort.ToString(SaveOptions.DisableFormatting));
        }
    }
}
