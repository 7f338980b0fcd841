/*
 * Runs the FedexPickupService program in COURIERSERVICE and COURIERCANCEL mode against the pickup
 * endpoint at StandIn.Url, then checks the return row and the XML traces. Ordner writes a one-row
 * transfer table from UebergabeFelder and an empty return table, varying only key, ready time,
 * confirmation number and location. Run starts the job on that folder. The create-and-cancel test
 * feeds the first run's confirmation number and location into a second folder, so those two runs
 * must happen in that order.
 */
using System;
using System.IO;
using BackEnd.Tests.Helpers;
using Xunit;

namespace BackEnd.Tests
{
    public class FedexPickupTests
    {
        /// <summary>
        /// Each spec is name, type and, for C and N, width and decimals; the value array in Ordner
        /// must follow this order, 37 entries.
        /// </summary>
        private static readonly string[] UebergabeFelder =
        {
            "A_KEY C 20", "A_PASSWORD C 20", "A_ACCOUNT C 12", "A_METER C 12", "TRANS_ID C 20", "ASSACCTYPE C 15", "ASSACCNO C 12",
            "PLPNAME C 30", "PLCNAME C 30", "PLPHONE C 20", "PLSTREET C 30", "PLCITY C 20", "PLSTATE C 2", "PLPOSTALC C 10", "PLCOUNTRYC C 2",
            "PALBLTYPE C 5", "READYDATE D", "READYTIME C 5", "CLOSETIMED D", "CLOSETIMET C 5", "PACOUNT N 3 0", "PAWEIGHT N 8 2", "PAUNITS C 2",
            "CARRIERCOD C 4", "OVERPACKC N 3 0", "REMARKS C 40", "FDBOOKNR C 12", "FDSERVICE C 20", "FD_DIML N 4 0", "FD_DIMW N 4 0", "FD_DIMH N 4 0",
            "FD_DIMU C 2", "FDTRUCKTYP C 25", "FDTRAILSZ C 15", "CONFNUMBER C 20", "SCHEDULDAT D", "LOCATION C 10"
        };

        private static readonly string[] ReturnFelder =
        {
            "RETWERT1 C 254", "TRANSID C 20", "ERRORLEVEL C 1", "CONFNUMBER C 20", "LOCATION C 10", "PRPNUMBER C 20", "ERRORCODE C 10"
        };

        private static string Ordner(string key, string readyTime, string confNumber, string location)
        {
            var ordner = ProgramRunner.NewFolder();
            Dbf.Create(ordner + "ueber.dbf", UebergabeFelder, new object[]
            {
                key, "geheim", "510087000", "118000000", "T-4711", "FEDEX_EXPRESS", "510087000",
                "Anna Muster", "Muster AG", "0301234567", "Hauptstr. 1", "Berlin", "", "10115", "DE",
                "FRONT", new DateTime(2026, 12, 14), readyTime, new DateTime(2026, 12, 14), "17:00", 2, 12.5m, "KG",
                "FDXE", 0, "Tor 3", "", "", 0, 0, 0, "", "", "", confNumber, new DateTime(2026, 12, 14), location
            });
            // The return table starts empty; each run appends one row.
            Dbf.Create(ordner + "ret.dbf", ReturnFelder);
            return ordner;
        }

        private static void Run(string ordner, string service)
        {
            // The service argument selects create or cancel; it is followed by the endpoint.
            Assert.Empty(ProgramRunner.Run("FedexPickupService", "ueber.dbf", "ret.dbf", ordner, ordner, service, StandIn.Url + "fedex/pickup"));
        }

        [Fact]
        public void AbholungAnlegenUndStornieren()
        {
            var anlegen = Ordner("KEY1", "09:30", "", "");
            Run(anlegen, "COURIERSERVICE");

            var angelegt = Assert.Single(Dbf.Read(anlegen + "ret.dbf"));
            Assert.Equal("S", angelegt["ERRORLEVEL"]);
            Assert.Equal("T-4711", angelegt["TRANSID"]);
            // Confirmation number and location are read back here and passed to the cancel run.
            Assert.Equal("DEBE", angelegt["LOCATION"]);
            Assert.Matches("^[0-9]{8}$", angelegt["CONFNUMBER"]);
            // READYDATE and READYTIME are combined into one timestamp with seconds in the request.
            Assert.Contains("<ReadyTimestamp>2026-12-14T09:30:00</ReadyTimestamp>", File.ReadAllText(anlegen + "sendCourier.xml"));
            Assert.Contains(angelegt["CONFNUMBER"], File.ReadAllText(anlegen + "ReturnCourier.xml"));

            // A new folder keeps the cancel run's tables apart from the create run's.
            var stornieren = Ordner("KEY1", "09:30", angelegt["CONFNUMBER"], angelegt["LOCATION"]);
            Run(stornieren, "COURIERCANCEL");

            var storniert = Assert.Single(Dbf.Read(stornieren + "ret.dbf"));
            Assert.Equal("S", storniert["ERRORLEVEL"]);
            // RETWERT1 carries the service's text naming the same number and location.
            Assert.Contains("Pickup " + angelegt["CONFNUMBER"] + " at DEBE cancelled", storniert["RETWERT1"]);
            Assert.True(File.Exists(stornieren + "ReturnCourierCancel.xml"));
        }

        [Fact]
        public void DienstfehlerSchreibtJeMeldungEineZeileMitCode()
        {
            // An empty A_KEY makes the service answer with an error; its message and code go into
            // the row and CONFNUMBER stays empty.
            var ordner = Ordner("", "09:30", "", "");
            Run(ordner, "COURIERSERVICE");

            var zeile = Assert.Single(Dbf.Read(ordner + "ret.dbf"));
            Assert.Equal("Authentication Failed", zeile["RETWERT1"]);
            Assert.Equal("1000", zeile["ERRORCODE"]);
            Assert.Equal("", zeile["CONFNUMBER"]);
        }

        [Fact]
        public void AusnahmeSchreibtFehlerzeileUndProtokoll()
        {
            // A one-character ready time makes the job throw ArgumentOutOfRangeException, which
            // goes into RETWERT1 and ErrorHandler.log rather than a box.
            var ordner = Ordner("KEY1", "9", "", "");
            Run(ordner, "COURIERSERVICE");

            var zeile = Assert.Single(Dbf.Read(ordner + "ret.dbf"));
            Assert.StartsWith("System.ArgumentOutOfRangeException", zeile["RETWERT1"]);
            Assert.Contains("ArgumentOutOfRangeException", File.ReadAllText(ordner + "ErrorHandler.log"));
        }

        [Fact]
        public void FehlendesArgumentZeigtFehlerbox()
        {
            // Both missing arguments are reported in the same box, one line each.
            var box = Assert.Single(ProgramRunner.Run("FedexPickupService", "ueber.dbf", "ret.dbf"));

            Assert.StartsWith("Fehler: ", box);
            Assert.Contains("- Datenpfad nicht angegeben", box);
            Assert.Contains("- URL nicht angegeben", box);
        }
    }
}
