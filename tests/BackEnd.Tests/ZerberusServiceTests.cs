using System.IO;
using System.Linq;
using System.Xml.Linq;
using BackEnd.Tests.Helpers;
using Xunit;

namespace BackEnd.Tests
{
    public class ZerberusServiceTests
    {
        [Fact]
        public void PrueftPersonenUndSchreibtAntwort()
        {
            var ordner = ProgramRunner.NewFolder();
            // The escaped ampersand must arrive decoded in the sent name.
            File.WriteAllText(ordner + "anfrage.xml", "<Anfragen><Anfrage><Name>Hans Müller &amp; Co</Name><KundenNummer>1001</KundenNummer><Land>CH</Land></Anfrage>"
                + "<Anfrage><Name>Max Sperrmann</Name><KundenNummer>1002</KundenNummer><Land>DE</Land></Anfrage></Anfragen>");

            // KD42 is the eighth argument when the URL counts as first, matching the "8 -
            // Benutzerkennung" numbering checked below.
            Assert.Empty(ProgramRunner.Run("ZerberusService", StandIn.Url + "zerberus", ordner, "anfrage.xml", "antwort.xml", "1", "0", "2.01", "KD42"));

            var gesendet = XDocument.Load(ordner + "ZerberusSend.xml");
            Assert.Equal("KD42", gesendet.Descendants("customernr").Single().Value);
            Assert.Equal("Hans Müller & Co", gesendet.Descendants("name").First().Value);
            var zeilen = XDocument.Load(ordner + "antwort.xml").Descendants("resultrow").ToList();
            // Answer rows follow request order; only the second person is a hit.
            Assert.Equal(new[] { "1001:0", "1002:1" }, zeilen.Select(z => z.Element("custno").Value + ":" + z.Element("hit").Value));
        }

        [Fact]
        public void ZeigtFehlendeArgumente()
        {
            // With only URL, folder and input file, the one returned text lists each missing
            // argument.
            var box = Assert.Single(ProgramRunner.Run("ZerberusService", StandIn.Url + "zerberus", "/tmp/", "anfrage.xml"));

            Assert.StartsWith("Fehler: ", box);
            Assert.Contains("OutputDatei nicht angegeben", box);
            Assert.Contains("Benutzerkennung nicht angegeben", box);
            Assert.Contains("8 - Benutzerkennung = ", box);
        }
    }
}
