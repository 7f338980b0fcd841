// Stand-in for the sanction-list check service (Check2, CheckList2), which cannot be reached from here. It scores
// each name and address against a small sanction list kept here: word by word, a word with at most one letter
// changed counts as the same word.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace ServiceStandIn
{
    public class Sam3Check : StandInService
    {
        private static readonly XNamespace Dc = "http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3";

        /// <summary>
        /// Only these four entries are screened here, while the real check service screens against
        /// full sanction lists, so a name missing here scores low even if the real lists hold it.
        /// </summary>
        private static readonly string[][] Sanktionsliste =
        {
            // list, name, address, country
            new[] { "EU-Sanktionsliste", "Ivan Petrovich Sidorov", "Leninskiy Prospekt 12 Moskau", "RU" },
            new[] { "EU-Sanktionsliste", "Northern Star Trading LLC", "Port Road 5 Bandar Abbas", "IR" },
            new[] { "UN-Sanktionsliste", "Kim Chol Su", "Pyongyang", "KP" },
            new[] { "US-Embargoliste", "Global Dual Use Supplies Ltd", "Harbour Street 9 Limassol", "CY" }
        };

        public override string Path => "/sam3";

        public override void Handle(HttpListenerContext context)
        {
            var request = Find(ReadXml(context), "Body").Elements().First();
            XNamespace ns = request.Name.Namespace;
            if (Text(request, "tenantRuid") == "")
            {
                SoapFault(context, "Client", "tenantRuid fehlt", new XElement("Fehler", "Ohne Mandant keine Prüfung"));
                return;
            }
            var details = Text(request, "returnDetails") == "true";
            if (request.Name.LocalName == "Check2")
            {
                SoapReply(context, new XElement(ns + "Check2Response", Result(ns + "Check2Result", Text(request, "erpNumber"), Text(request, "name"), Text(request, "address"), Text(request, "countryCode"), details)));
                return;
            }
            var results = Find(request, "records").Elements()
                .Select(r => Result(Dc + "SoapResult2", Text(r, "ErpNumber"), Text(r, "Name"), Text(r, "Addr"), Text(r, "CountryCode"), details));
            SoapReply(context, new XElement(ns + "CheckList2Response", new XElement(ns + "CheckList2Result", new XAttribute(XNamespace.Xmlns + "a", Dc), new XElement(Dc + "Results", results))));
        }

        /// <summary>The best entry decides the scores; the check state is 2 (hit) from 80, 1 (suspect) from 50, else 0.</summary>
        private static XElement Result(XName name, string erpNumber, string personName, string address, string country, bool details)
        {
            var matches = Sanktionsliste
                .Select(e => new { Entry = e, Name = Similarity(personName, e[1]), Addr = Similarity(address, e[2]) + (country.Equals(e[3], StringComparison.OrdinalIgnoreCase) ? 20 : 0) })
                .Select(m => new { m.Entry, m.Name, Addr = Math.Min(m.Addr, 100), Score = (m.Name * 8 + Math.Min(m.Addr, 100) * 2) / 10 })
                .OrderByDescending(m => m.Score)
                .ToList();
            var best = matches.First();
            var state = best.Score >= 80 ? 2 : best.Score >= 50 ? 1 : 0;
            return new XElement(name, new XAttribute(XNamespace.Xmlns + "a", Dc),
                new XElement(Dc + "AddressScore", best.Addr),
                new XElement(Dc + "CheckState", state),
                new XElement(Dc + "ErpNumber", erpNumber),
                new XElement(Dc + "NameScore", best.Name),
                new XElement(Dc + "Score", best.Score),
                !details ? null : new XElement(Dc + "SlMatches", matches.Where(m => m.Score >= 50).Select(m => new XElement(Dc + "SoapSlMatch2",
                    new XElement(Dc + "AddrScore", m.Addr),
                    new XElement(Dc + "Addrs", new XElement(Dc + "SoapSlAddr2", new XElement(Dc + "Addr", m.Entry[2]), new XElement(Dc + "CountryCode", m.Entry[3]), new XElement(Dc + "Score", m.Addr))),
                    new XElement(Dc + "ListName", m.Entry[0]),
                    new XElement(Dc + "NameScore", m.Name),
                    new XElement(Dc + "Names", new XElement(Dc + "SoapSlName2", new XElement(Dc + "Name", m.Entry[1]), new XElement(Dc + "Score", m.Name))),
                    new XElement(Dc + "Score", m.Score)))));
        }

        /// <summary>Share of the words of both texts that the other holds too, 0 to 100.</summary>
        private static int Similarity(string text, string listed)
        {
            var words = Words(text);
            var listedWords = Words(listed);
            if (words.Count == 0 || listedWords.Count == 0)
            {
                return 0;
            }
            var same = words.Count(w => listedWords.Any(l => Close(w, l))) + listedWords.Count(l => words.Any(w => Close(w, l)));
            return same * 100 / (words.Count + listedWords.Count);
        }

        private static List<string> Words(string text)
        {
            return new string(text.ToUpperInvariant().Select(c => char.IsLetterOrDigit(c) ? c : ' ').ToArray())
                .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>Equal, or one letter changed, added or left out.</summary>
        private static bool Close(string a, string b)
        {
            if (Math.Abs(a.Length - b.Length) > 1)
            {
                return false;
            }
            int i = 0, j = 0, changes = 0;
            while (i < a.Length && j < b.Length)
            {
                if (a[i] == b[j])
                {
                    i++;
                    j++;
                    continue;
                }
                if (++changes > 1)
                {
                    return false;
                }
                if (a.Length > b.Length)
                {
                    i++;
                }
                else if (b.Length > a.Length)
                {
                    j++;
                }
                else
                {
                    i++;
                    j++;
                }
            }
            return changes + (a.Length - i) + (b.Length - j) <= 1;
        }
    }
}
