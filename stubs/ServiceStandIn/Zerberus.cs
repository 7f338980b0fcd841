// Stand-in for the remote person check (checkPerson, SOAP 1.1): each requestrow is checked against a small list of
// listed names (with useBadGuy also by family name alone) and embargoed countries kept here, and answered with
// its own resultrow.
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace ServiceStandIn
{
    /// <summary>
    /// An embargoed country wins over a name hit. A name hits when a listed name occurs anywhere in
    /// the given name, ignoring case, and hits counts the rows whose hit is 1.
    /// </summary>
    public class Zerberus : StandInService
    {
        private static readonly string[] Namensliste = { "Max Sperrmann", "Erika Bann", "Boris Schatten" };
        private static readonly string[] Embargolaender = { "KP", "IR", "SY" };

        public override string Path => "/zerberus";

        public override void Handle(HttpListenerContext context)
        {
            var doc = ReadXml(context);
            var checkPerson = Find(doc, "checkPerson");
            var request = Find(checkPerson, "request");
            var kunde = Text(Find(request, "authentication"), "customernr");
            if (request == null || kunde == "")
            {
                SoapFault(context, "Client", "authentication/customernr fehlt");
                return;
            }

            var ns = checkPerson.Name.Namespace;
            var badGuy = Text(request, "useBadGuy") == "1" || Text(request, "useBadGuy") == "true";
            var zeilen = request.Elements().Where(e => e.Name.LocalName == "requestrow").Select(row =>
            {
                var name = Text(row, "name");
                var land = Text(row, "country").ToUpperInvariant();
                var grund = Embargolaender.Contains(land) ? "Embargoland " + land
                    : Namensliste.FirstOrDefault(n => name.IndexOf(n, StringComparison.OrdinalIgnoreCase) >= 0 || (badGuy && n.Split(' ').Last().Equals(name.Split(' ').Last(), StringComparison.OrdinalIgnoreCase))) is string treffer ? "Namensliste: " + treffer
                    : "";
                return new XElement("resultrow",
                    new XElement("custno", Text(row, "custno")),
                    new XElement("name", name),
                    new XElement("hit", grund == "" ? "0" : "1"),
                    new XElement("reason", grund));
            }).ToList();

            SoapReply(context, new XElement(ns + "checkPersonResponse",
                new XElement("response",
                    new XElement("customernr", kunde),
                    new XElement("reference", Text(request, "reference")),
                    new XElement("hits", zeilen.Count(z => (string)z.Element("hit") == "1")),
                    zeilen)));
        }
    }
}
