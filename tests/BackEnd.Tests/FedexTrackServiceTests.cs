/*
 * Runs the FedexTrackService program in TRACKSERVICE and SPODSERVICE mode against the tracking
 * endpoint at StandIn.Url and checks the return rows, one per transfer record. Satz builds a
 * record for a number, optionally with a destination address. Starten writes all records and an
 * empty return table, runs the job and returns the return table's path. In both modes a number the
 * service does not know gets its own error row and the next record is still handled. A failed
 * login ends the run after the first row.
 */
using System;
using System.IO;
using System.Linq;
using BackEnd.Tests.Helpers;
using Xunit;

namespace BackEnd.Tests
{
    public class FedexTrackServiceTests
    {
        // 400001000008 is a delivered shipment of the stand-in; 123456789099 fails the check digit, so it is unknown.
        private const string Bekannt = "400001000008", Unbekannt = "123456789099";
        /// <summary>
        /// The error text the service gives for an unknown number, which the job copies into
        /// RETWERT1.
        /// </summary>
        private const string NichtGefunden = "ERROR This tracking number cannot be found. Please check the number or contact the sender.";

        /// <summary>
        /// 24 fields; Satz must supply its values in this order.
        /// </summary>
        private static readonly string[] Uebergabe =
        {
            "A_KEY C 10", "A_PASSWORD C 10", "A_ACCOUNT C 10", "A_METER C 10", "TRANS_ID C 10", "LANGUAGE C 2", "TRLANGUACO C 2",
            "TRLOCALCO C 2", "TRPITYPE C 30", "TRPIVALUE C 20", "TRSDBEGIN D", "TRSDEND D", "TRDECITY C 20", "TRDECOUNTR C 2",
            "TRDEPOSTC C 10", "TRDESTATEC C 2", "TRDESTREET C 30", "TRDEURBAC C 10", "TRPAGTOKEN C 10", "TRINCDETSC L",
            "TRACKNO C 20", "SHIPDATE D", "COUNTRY C 2", "CARRIERCOD C 4"
        };

        /// <summary>
        /// Split on commas; each entry keeps name, type and width.
        /// </summary>
        private static readonly string[] Rueckgabe = ("TRANSID C 10,RETWERT1 C 254,ERRORLEVEL C 1,ERRORCODE C 10,DUPWAYB L,TRACKNO C 20,"
            + "TRACKNOUI C 30,STATUSCODE C 4,STATUSDESC C 30,CARRIERCOD C 4,SERVCOMM C 40,OIDVALUE C 20,OIDTYPE C 30,SERVICEINF C 30,"
            + "SERVICETYP C 30,PACKWUNIT C 2,PACKWVALUE N 8 1,PACKDLENGT C 4,PACKDWIDTH C 4,PACKDHEIGT C 4,PACKDUNITS C 2,SHIPWUNITS C 2,"
            + "SHIPWVALUE N 8 1,PACKAGING C 20,PACKSEQNO C 4,PACKCOUNT C 4,SHIPTIMED D,SHIPTIMET C 8,DELTIMED D,DELTIMET C 8,DACITY C 20,"
            + "DACOUNTRYC C 2,DASTREET C 30,DAPOSTALC C 10,DVCITY C 20,DVCOUNTRYC C 2,DVSTREET C 30,DVPOSTALC C 10,DVLOCTYPE C 30,"
            + "DVLOCDESC C 30,DVSIGNNAME C 20,NOTIEVAV C 30,EVTIMED D,EVTIMET C 8,EVTYPE C 4,EVDESC C 30,EVCITY C 20,EVCOUNTRYC C 2,"
            + "EVPOSTALC C 10,EVARRIVLOC C 30,FILE C 200").Split(',');

        /// <summary>
        /// Country DE and the postal code are filled only when a city is given; the number goes
        /// into both TRPIVALUE and TRACKNO, and TRINCDETSC is true.
        /// </summary>
        private static object[] Satz(string key, string transId, string nummer, string stadt = "", string strasse = "")
        {
            return new object[]
            {
                key, "geheim", "510087000", "118000000", transId, "DE", "de", "DE", "TRACKING_NUMBER_OR_DOORTAG", nummer, null, null,
                stadt, stadt == "" ? "" : "DE", stadt == "" ? "" : "10115", "", strasse, "", "", true, nummer, null, "DE", "FDXE"
            };
        }

        private static string Starten(string ordner, string job, params object[][] saetze)
        {
            // All records go into one transfer table, so a single run handles them in order.
            Dbf.Create(ordner + "ueber.dbf", Uebergabe, saetze);
            Dbf.Create(ordner + "rueck.dbf", Rueckgabe);
            // Arguments are transfer, return, two folders, the job name and the endpoint.
            Assert.Empty(ProgramRunner.Run("FedexTrackService", "ueber.dbf", "rueck.dbf", ordner, ordner, job, StandIn.Url + "fedex/track"));
            return ordner + "rueck.dbf";
        }

        [Fact]
        public void TrackserviceSchreibtEineZeileJeSatzAuchNachUnbekannterNummer()
        {
            var ordner = ProgramRunner.NewFolder();
            var zeilen = Dbf.Read(Starten(ordner, "TRACKSERVICE", Satz("KEY1", "T-1", Unbekannt), Satz("KEY1", "T-2", Bekannt, "BERLIN", "Hauptstr. 1")));

            Assert.Equal(2, zeilen.Count);
            // The unknown number keeps its transaction id and number but gets error code 9040, no
            // error level and no package data.
            Assert.Equal(new[] { "T-1", NichtGefunden, "", "9040", Unbekannt, "" },
                new[] { "TRANSID", "RETWERT1", "ERRORLEVEL", "ERRORCODE", "TRACKNO", "PACKCOUNT" }.Select(f => zeilen[0][f]));
            var zeile = zeilen[1];
            // Fields are joined with | so one comparison covers many columns and a mismatch shows
            // them all.
            Assert.Equal("T-2|SUCCESS Request was successfully processed.|S|F|400001000008|DL|Delivered|FDXE|REF000008|INTERNATIONAL_PRIORITY",
                string.Join("|", new[] { "TRANSID", "RETWERT1", "ERRORLEVEL", "DUPWAYB", "TRACKNO", "STATUSCODE", "STATUSDESC", "CARRIERCOD", "OIDVALUE", "SERVICETYP" }.Select(f => zeile[f])));
            Assert.Equal("3|1|KG|21.8|28|43|18|CM|65.4|Your Packaging",
                string.Join("|", new[] { "PACKCOUNT", "PACKSEQNO", "PACKWUNIT", "PACKWVALUE", "PACKDLENGT", "PACKDWIDTH", "PACKDHEIGT", "PACKDUNITS", "SHIPWVALUE", "PACKAGING" }.Select(f => zeile[f])));
            // Dates read back as yyyyMMdd; times go through ToShortTimeString, so the expectation
            // follows the current culture like the stored text.
            Assert.Equal("20240309|" + new DateTime(2024, 3, 9, 12, 28, 0).ToShortTimeString() + "|20240311|" + new DateTime(2024, 3, 11, 9, 20, 0).ToShortTimeString(),
                string.Join("|", new[] { "SHIPTIMED", "SHIPTIMET", "DELTIMED", "DELTIMET" }.Select(f => zeile[f])));
            // City and street come from the record, and the postal code is the one Satz adds with
            // a city.
            Assert.Equal("BERLIN|Hauptstr. 1|10115|BERLIN|SHIPPING_RECEIVING|T.FISCHER|ON_DELIVERY|20240311|DL|Delivered|BERLIN|DELIVERY_LOCATION",
                string.Join("|", new[] { "DACITY", "DASTREET", "DAPOSTALC", "DVCITY", "DVLOCTYPE", "DVSIGNNAME", "NOTIEVAV", "EVTIMED", "EVTYPE", "EVDESC", "EVCITY", "EVARRIVLOC" }.Select(f => zeile[f])));
            Assert.True(File.Exists(ordner + "SendTrack2.xml") && File.Exists(ordner + "ReturnTrack2.xml"));
        }

        [Fact]
        public void SpodserviceSpeichertZustellnachweisAlsPdf()
        {
            var ordner = ProgramRunner.NewFolder();
            var zeilen = Dbf.Read(Starten(ordner, "SPODSERVICE", Satz("KEY1", "T-1", Unbekannt), Satz("KEY1", "T-2", Bekannt)));

            Assert.Equal(2, zeilen.Count);
            Assert.Equal(new[] { "T-1", NichtGefunden, "" }, new[] { "TRANSID", "RETWERT1", "FILE" }.Select(f => zeilen[0][f]));
            Assert.Equal(new[] { "T-2", "SUCCESS Request was successfully processed.", "S" }, new[] { "TRANSID", "RETWERT1", "ERRORLEVEL" }.Select(f => zeilen[1][f]));
            var pdf = zeilen[1]["FILE"];
            // FILE holds the full PDF path inside the output folder; the folder string ends with a
            // slash, so one is appended for the comparison.
            Assert.Equal(ordner, Path.GetDirectoryName(pdf) + "/");
            var text = File.ReadAllText(pdf);
            Assert.StartsWith("%PDF-1.4", text);
            Assert.Contains("(Tracking number: 400001000008)", text);
            Assert.Contains("(Signed for by: T.FISCHER)", text);
            Assert.True(File.Exists(ordner + "ReturnSignatureProofOfDeliveryLetter2.xml"));
        }

        [Fact]
        public void FehlenderSchluesselSchreibtFehlerzeileUndBeendetDenLauf()
        {
            var ordner = ProgramRunner.NewFolder();
            var zeilen = Dbf.Read(Starten(ordner, "TRACKSERVICE", Satz("", "T-1", Bekannt), Satz("KEY1", "T-2", Bekannt)));

            // Only one row: the login failure on the first record ends the run before the second
            // record is handled.
            Assert.Equal("Authentication Failed: key and password are required", Assert.Single(zeilen)["RETWERT1"]);
            Assert.Contains("SoapException", File.ReadAllText(ordner + "ErrorHandler.log"));
            // No track request trace is written.
            Assert.False(File.Exists(ordner + "SendTrack2.xml"));
        }

        [Fact]
        public void ZeigtFehlendeArgumente()
        {
            // Data path and URL are missing, and both appear in the single box.
            var box = Assert.Single(ProgramRunner.Run("FedexTrackService", "ueber.dbf", "rueck.dbf"));

            Assert.StartsWith("Fehler: ", box);
            Assert.Contains("- Datenpfad nicht angegeben", box);
            Assert.Contains("- URL nicht angegeben", box);
        }
    }
}
