// Stand-in for the customs tariff web site (login page, query form, result page), which cannot be reached from here.
// The form sends traffic type, country of origin, date and tariff number to the result page; the result page looks
// the number's heading up in a small tariff kept here and shows it with the values sent, or the not-found page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace ServiceStandIn
{
    public class TaresSite : StandInService
    {
        private static readonly Dictionary<string, string> Laender = new Dictionary<string, string>
        {
            { "AT", "Österreich" }, { "CN", "China" }, { "DE", "Deutschland" }, { "FR", "Frankreich" },
            { "GB", "Vereinigtes Königreich" }, { "IT", "Italien" }, { "JP", "Japan" }, { "LI", "Liechtenstein" },
            { "US", "Vereinigte Staaten" }
        };

        /// <summary>
        /// Only these five headings are known here, so any other heading gives the not-found page,
        /// whereas the real customs tariff covers every heading.
        /// </summary>
        private static readonly Dictionary<string, string> Positionen = new Dictionary<string, string>
        {
            { "0901", "Kaffee, auch geröstet oder entkoffeiniert" },
            { "2204", "Wein aus frischen Weintrauben" },
            { "6109", "T-Shirts und Unterleibchen, gewirkt oder gestrickt" },
            { "8471", "Automatische Datenverarbeitungsmaschinen und ihre Einheiten" },
            { "8703", "Personenautomobile und andere Motorfahrzeuge zur Personenbeförderung" }
        };

        public override string Path => "/tares/";

        public override void Handle(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            if (path.EndsWith("/login/loginFormFiller.do"))
            {
                // the button to the query form sits in the fifth row, fourth cell of the login table
                Page(context, "Anmeldung", "<div id=\"content\"><table><tbody><tr><td><form action=\"../main/mainFormFiller.do\" method=\"get\">"
                    + "<table><tbody><tr><td><h1>Tares</h1></td></tr><tr><td>Anmeldung oder Weiter ohne Anmeldung</td></tr><tr><td><table><tbody>"
                    + "<tr><td>Benutzer</td><td><input name=\"benutzer\"></td></tr><tr><td>Passwort</td><td><input type=\"password\" name=\"passwort\"></td></tr>"
                    + "<tr><td></td></tr><tr><td></td></tr>"
                    + "<tr><td></td><td></td><td></td><td><input type=\"submit\" value=\"Weiter\"></td></tr>"
                    + "</tbody></table></td></tr></tbody></table></form></td></tr></tbody></table></div>");
            }
            else if (path.EndsWith("/main/mainFormFiller.do"))
            {
                Page(context, "Abfrage", "<form action=\"result.do\" method=\"get\">"
                    + "<select id=\"kopfdaten_dot_direction\" name=\"direction\"><option value=\"import\">Einfuhr</option><option value=\"export\">Ausfuhr</option></select>"
                    + "<select id=\"iso2CodeId\" name=\"iso2\">" + string.Concat(Laender.Select(l => "<option value=\"" + l.Key + "\">" + l.Value + "</option>")) + "</select>"
                    + "<input id=\"kopfdaten_dot_date\" name=\"date\" value=\"" + DateTime.Today.ToString("dd.MM.yyyy") + "\">"
                    + "<input id=\"tn\" name=\"tn\"><input type=\"submit\" value=\"Suchen\"></form>");
            }
            else if (path.EndsWith("/main/result.do"))
            {
                var query = context.Request.QueryString;
                var tn = query["tn"] ?? "";
                string position;
                if (!Regex.IsMatch(tn, @"^\d{4}\.\d{4}$") || !Positionen.TryGetValue(tn.Substring(0, 4), out position))
                {
                    Page(context, "Nicht gefunden", "<h1>Tarifnummer nicht gefunden</h1><p>" + WebUtility.HtmlEncode(tn) + "</p>", 404);
                    return;
                }
                string land;
                Laender.TryGetValue(query["iso2"] ?? "", out land);
                Page(context, "Resultat", "<h1>" + tn + " " + position + "</h1><p>" + (query["direction"] == "import" ? "Einfuhr" : "Ausfuhr")
                    + " " + WebUtility.HtmlEncode(land ?? query["iso2"]) + " " + WebUtility.HtmlEncode(query["date"]) + "</p>");
            }
            else
            {
                Page(context, "Nicht gefunden", "<h1>Seite nicht gefunden</h1>", 404);
            }
        }

        private static void Page(HttpListenerContext context, string title, string body, int status = 200)
        {
            Send(context, "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Tares - " + title + "</title></head><body>" + body + "</body></html>", "text/html; charset=utf-8", status);
        }
    }
}
