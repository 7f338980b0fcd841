/*
 * Runs the TNTService program in-process against StandIn.Url plus "tnt/" and a service name, one
 * mode per test, and reads the files it leaves in a fresh folder. Input is written as in.xml. The
 * result path given as an argument also names the extra outputs, such as res.pdf beside res.xml,
 * shipLabel.html beside ship.xml, and resError.txt when the arguments fail.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BackEnd.Tests.Helpers;
using Xunit;

namespace BackEnd.Tests
{
    public class TNTServiceTests
    {
        /// <summary>
        /// Builds the full argument list: input file, service address, result path, an empty fourth
        /// argument, user, password and mode. No box may appear, and the folder is returned so the
        /// caller can open the results.
        /// </summary>
        private static string Lauf(string modus, string dienst, string uebergabe, string ergebnis = "res.xml")
        {
            var ordner = ProgramRunner.NewFolder();
            File.WriteAllText(ordner + "in.xml", uebergabe);
            Assert.Empty(ProgramRunner.Run("TNTService", ordner + "in.xml", StandIn.Url + "tnt/" + dienst, ordner + ergebnis, "", "tntkunde", "geheim", modus));
            return ordner;
        }

        [Fact]
        public void PricingSchreibtPreisNachGewicht()
        {
            var ordner = Lauf("Pricing", "pricing", "<priceRequest><priceCheck><rateId>r1</rateId><product><id>15N</id></product><consignmentDetails><totalWeight>2.5</totalWeight></consignmentDetails></priceCheck></priceRequest>");

            // The price for a total weight of 2.5 is read from the single totalPrice element of
            // the result.
            Assert.Equal("37.10", XDocument.Load(ordner + "res.xml").Descendants("totalPrice").Single().Value);
        }

        [Fact]
        public void TrackingSchreibtVerlaufUndZustellnachweis()
        {
            var ordner = Lauf("Tracking", "tracking", "<TrackRequest><ConsignmentNumber>123456783</ConsignmentNumber></TrackRequest>");

            var sendung = XDocument.Load(ordner + "res.xml").Descendants("Consignment").Single();
            Assert.Equal("DEL", (string)sendung.Element("SummaryCode"));
            // The result must hold exactly four StatusData entries for the one consignment.
            Assert.Equal(4, sendung.Elements("StatusData").Count());
            var pdf = File.ReadAllText(ordner + "res.pdf");
            // The PDF is checked as plain text: its header, and the consignment number inside a
            // PDF string.
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("(Sendung 123456783)", pdf);
        }

        [Fact]
        public void ShippingSchreibtErgebnisUndDokumente()
        {
            var ordner = ProgramRunner.NewFolder();
            foreach (var art in new[] { "connote", "label", "manifest", "invoice" })
            {
                // Each stylesheet only prints CONNUMBER in a paragraph, so finding that number in
                // each HTML file shows the transform ran on the matching document.
                File.WriteAllText(ordner + art + ".xsl", "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'><p><xsl:value-of select='//CONNUMBER'/></p></xsl:template></xsl:stylesheet>");
            }
            // The input holds the login, one consignment and a PRINT request for all four
            // documents.
            File.WriteAllText(ordner + "in.xml", "<ESHIPPER><LOGIN><COMPANY>tntkunde</COMPANY><PASSWORD>geheim</PASSWORD></LOGIN><CONSIGNMENT><CONREF>A1</CONREF><SERVICE>15N</SERVICE><TOTALWEIGHT>1</TOTALWEIGHT></CONSIGNMENT>"
                + "<ACTIVITY><PRINT><CONNOTE/><LABEL/><MANIFEST/><INVOICE/></PRINT></ACTIVITY></ESHIPPER>");

            Assert.Empty(ProgramRunner.Run("TNTService", ordner + "in.xml", StandIn.Url + "tnt/shipping", ordner + "ship.xml", "", "tntkunde", "geheim", "Shipping"));

            var nummer = XDocument.Load(ordner + "ship.xml").Descendants("CONNUMBER").Single().Value;
            Assert.Matches("^GE[0-9]{9}WW$", nummer);
            // Each name is the result base name plus the document kind, with "Connnote" taken as
            // it stands.
            foreach (var art in new[] { "Connnote", "Label", "Manifest", "Invoice" })
            {
                Assert.Equal(nummer, XDocument.Load(ordner + "ship" + art + ".xml").Descendants("CONNUMBER").Single().Value);
                Assert.Contains("<p>" + nummer + "</p>", File.ReadAllText(ordner + "ship" + art + ".html"));
            }
        }

        [Fact]
        public void ZoneingPostalCodeSchreibtZone()
        {
            var ordner = Lauf("ZoneingPostalCode", "zoning", "<Z><CountryCode>DE</CountryCode><PostalCode>10115</PostalCode></Z>");

            var antwort = XDocument.Load(ordner + "res.xml").Root;
            Assert.Equal("2", (string)antwort.Element("Zone"));
            Assert.Equal("DE10", (string)antwort.Element("Depot"));
        }

        [Fact]
        public void ZoneingTownSchreibtZoneDesOrts()
        {
            // The space is escaped on the wire; the signature covers the unescaped address.
            var ordner = Lauf("ZoneingTown", "zoning", "<Z><CountryCode>CH</CountryCode><TownName>Bad Ragaz</TownName></Z>");

            var antwort = XDocument.Load(ordner + "res.xml").Root;
            Assert.Equal("7310", (string)antwort.Element("PostalCode"));
            Assert.Equal("1", (string)antwort.Element("Zone"));
        }

        [Fact]
        public void ZeigtAufrufFehlerUndSchreibtFehlerdatei()
        {
            var ordner = ProgramRunner.NewFolder();

            // With only three arguments and a missing input file, one box must list every problem
            // at once.
            var box = Assert.Single(ProgramRunner.Run("TNTService", ordner + "fehlt.xml", StandIn.Url + "tnt/pricing", ordner + "res.xml"));

            Assert.StartsWith("Fehler: TNT WebService Version 4.00", box);
            Assert.Contains("- Übergabedatei " + ordner + "fehlt.xml existiert nicht", box);
            Assert.Contains("- TNT Username nicht angegeben", box);
            Assert.Contains("- Modus nicht angegeben", box);
            // The same messages go to a file named from the result base name plus "Error.txt".
            Assert.Contains("- TNT Username nicht angegeben", File.ReadAllText(ordner + "resError.txt"));
        }
    }
}
