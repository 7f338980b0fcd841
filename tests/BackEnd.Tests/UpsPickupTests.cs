/*
 * Drives the pickup modes of the UpsService program in-process against StandIn.Url plus
 * "ups/pickup", exchanging data through dBase tables in a fresh folder. Tabelle writes an input
 * table with one row and a return table with blank fields only; the program fills the return
 * table, which Dbf.Read then checks. Abholauftrag must run before Storno or the pending query,
 * since both use the PRN it reads back. The service host starts once per process, so its pickups
 * persist across tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BackEnd.Tests.Helpers;
using Xunit;

namespace BackEnd.Tests
{
    public class UpsPickupTests
    {
        /// <summary>
        /// Charge fields appended to the create and rate return tables for the program to fill.
        /// </summary>
        private const string Gebuehren = "RRRT RRCC RRCDCC1 RRCDCD1 RRCDCA1 RRCDTA1 RRCDCC2 RRCDCD2 RRCDCA2 RRCDTA2 RRCDCC3 RRCDCD3 RRCDCA3 RRCDTA3 RRTT RRGT ERRMESS";

        private static string Url
        {
            get { return StandIn.Url + "ups/pickup"; }
        }

        /// <summary>
        /// Fixed argument order: mode, service address, folder, import and export table names,
        /// licence, user, password and three "-" values.
        /// </summary>
        private static List<string> Starte(string service, string ordner, string import, string export)
        {
            return ProgramRunner.Run("UpsService", service, Url, ordner, import, export, "LIC123", "user", "geheim", "-", "-", "-");
        }

        // A table with the given fields and values in one row (none: no row), then the blank C fields named in leer.
        private static void Tabelle(string pfad, string leer, params object[] feldWert)
        {
            // Pairs are read two at a time, so an odd count throws. Int values become "N 2" fields
            // and all others "C 40". Example: ("A", "x", "B", 2) with leer "C" gives fields A C
            // 40, B N 2 and C C 40, and one row x, 2, "".
            var felder = new List<string>();
            var werte = new List<object>();
            for (int i = 0; i < feldWert.Length; i += 2)
            {
                felder.Add(feldWert[i] + (feldWert[i + 1] is int ? " N 2" : " C 40"));
                werte.Add(feldWert[i + 1]);
            }
            foreach (var name in leer.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // ERRMESS gets 100 characters, enough for the fault texts the tests compare.
                felder.Add(name + (name == "ERRMESS" ? " C 100" : " C 40"));
                werte.Add("");
            }
            // With no pairs the table has fields but no record, which is how every return table
            // starts.
            Dbf.Create(pfad, felder.ToArray(), feldWert.Length == 0 ? new object[0][] : new[] { werte.ToArray() });
        }

        // Creates a pickup for the account and gives its PRN.
        private static string Abholauftrag(string ordner, string konto)
        {
            // PPANZAHL is the only int and so the only numeric field. Every other value is text,
            // including numbers such as PDIPD and TWW.
            Tabelle(ordner + "abhol.dbf", "SHACCCCA2 SHACCCCA3 SHACCCCSP PARO PAFL PASP PAUR PAPP PAHHEX PAAL2 PAAL3 SI NOCEA2 NOCEA3 NOCEA4 NOCEA5 NOUEA " +
                "FOSSOOLGI FOSSODAUF FOSSHFP FOOSCC FOOSCOC FODACI FODASP FODAPC FODACC FOSDHAZ FOSDPIDH FOSDPIDL FOSDPIDW FOSDPIDUOC FOSDPIDUOD",
                "RETRCC", "Auftrag 4711", "RPINDIC", "Y", "SHACAN", konto, "SHAACC", "DE",
                "SHACCCHN", "Max Muster", "SHACCCT", "06", "SHACCCN", "4111111111111111", "SHACCED", "202812", "SHACCSC", "123",
                "SHACCCCA1", "Hauptstr. 1", "SHACCCCC", "Berlin", "SHACCCCPC", "10115", "SHACCCCCO", "DE",
                "PDICT", "1700", "PDIRT", "0900", "PDIPD", "20250612", "PACN", "Muster GmbH", "PACON", "Max Muster", "PAAL1", "Hauptstr. 1",
                "PACI", "Berlin", "PAPC", "10115", "PACC", "DE", "PARI", "N", "PAPHNU", "030123456", "AAI", "N",
                "PPANZAHL", 2, "PPSC1", "001", "PPQQ1", "2", "PPDCC1", "DE", "PPCC1", "01", "PPSC2", "007", "PPQQ2", "1", "PPDCC2", "US", "PPCC2", "01",
                "TWUOM", "KGS", "TWW", "12.5", "OI", "N", "PM", "01", "RN", "R-4711", "NOCEA1", "versand@example.com");
            Tabelle(ordner + "abholret.dbf", "RERSC RERSD RETRCC PRN RSCO RSDE " + Gebuehren);
            Assert.Empty(Starte("PICKUPCREATIONSERVICE", ordner, "abhol", "abholret"));
            // Single fails if the program wrote zero or several rows.
            return Dbf.Read(ordner + "abholret.dbf").Single()["PRN"];
        }

        private static void Storno(string ordner, string prn)
        {
            Tabelle(ordner + "storno.dbf", "", "RETRCC", "Storno 1", "RECB", "02", "REPRN", prn);
            Tabelle(ordner + "stornoret.dbf", "RERSC RERSD RETRCC REPT REGWSC REGWSD ERRMESS");
            Assert.Empty(Starte("PICKUPCANCELSERVICE", ordner, "storno", "stornoret"));
        }

        [Fact]
        public void CreationSchreibtPrnUndGebuehren()
        {
            var ordner = ProgramRunner.NewFolder();
            var prn = Abholauftrag(ordner, "A12345");

            var zeile = Dbf.Read(ordner + "abholret.dbf").Single();
            // The PRN must be "29" followed by nine hex digits.
            Assert.Matches("^29[0-9A-F]{9}$", prn);
            // The fees add up: 7.55 plus 1.43 gives the grand total 8.98.
            Assert.Equal(new[] { "1", "Auftrag 4711", "01", "EUR", "B", "7.55", "1.43", "1.43", "8.98", "", "" },
                new[] { "RERSC", "RETRCC", "RSCO", "RRCC", "RRCDCC1", "RRCDCA1", "RRCDTA1", "RRTT", "RRGT", "RRCDCC2", "ERRMESS" }.Select(f => zeile[f]));
            var gesendet = File.ReadAllText(ordner + "PickupCreationRequestSend.xml");
            // The saved copy of the request must show the card number masked, and the full number
            // must appear nowhere in it.
            Assert.Contains("<CardNumber>****</CardNumber>", gesendet);
            Assert.DoesNotContain("4111111111111111", gesendet);
            Assert.Contains("<PRN>" + prn + "</PRN>", File.ReadAllText(ordner + "PickupCreationRequestReturn.xml"));
        }

        [Fact]
        public void RateSchreibtGebuehrenFuerAdresseUndTag()
        {
            var ordner = ProgramRunner.NewFolder();
            Tabelle(ordner + "tarif.dbf", "PAAL2 PAAL3 PASP", "RETRCC", "Tarif 1", "PAAL1", "Gartenweg 5", "PACI", "Berlin", "PAPC", "10117", "PACC", "DE",
                "PARI", "Y", "AAI", "N", "SDO", "01", "PDICT", "1700", "PDIRT", "0900", "PDIPD", "20250612");
            Tabelle(ordner + "tarifret.dbf", "RERSC RERSD RETRCC " + Gebuehren);

            Assert.Empty(Starte("PICKUPRATESERVICE", ordner, "tarif", "tarifret"));

            var zeile = Dbf.Read(ordner + "tarifret.dbf").Single();
            // The charges add up: 5.10 + 3.00 + 2.10 = 10.20, and adding RRTT 1.94 gives RRGT
            // 12.14.
            Assert.Equal(new[] { "Tarif 1", "B", "5.10", "S", "3.00", "R", "2.10", "0.40", "1.94", "12.14" },
                new[] { "RETRCC", "RRCDCC1", "RRCDCA1", "RRCDCC2", "RRCDCA2", "RRCDCC3", "RRCDCA3", "RRCDTA3", "RRTT", "RRGT" }.Select(f => zeile[f]));
            Assert.True(File.Exists(ordner + "PickupRateRequestSend.xml") && File.Exists(ordner + "PickupRateRequestReturn.xml"));
        }

        [Fact]
        public void CancelStorniertDieErzeugtePrn()
        {
            var ordner = ProgramRunner.NewFolder();
            Storno(ordner, Abholauftrag(ordner, "A12345"));

            var zeile = Dbf.Read(ordner + "stornoret.dbf").Single();
            Assert.Equal(new[] { "1", "Storno 1", "01", "005", "Cancelled", "" },
                new[] { "RERSC", "RETRCC", "REPT", "REGWSC", "REGWSD", "ERRMESS" }.Select(f => zeile[f]));
            Assert.Contains("<CancelBy>02</CancelBy>", File.ReadAllText(ordner + "PickupCancelRequestSend.xml"));
        }

        [Fact]
        public void ZweiterLaufImSelbenOrdner()
        {
            // Each run writes its request and reply copies again into the same transfer folder
            var ordner = ProgramRunner.NewFolder();
            Abholauftrag(ordner, "A12345");
            // The second creation rewrites abhol and abholret in the same folder, so the PRN read
            // back belongs to this run.
            var prn = Abholauftrag(ordner, "A12345");
            Assert.Matches("^29[0-9A-F]{9}$", prn);
            Storno(ordner, prn);
            Assert.Equal("005", Dbf.Read(ordner + "stornoret.dbf").Single()["REGWSC"]);
            // The PRN is already cancelled, so the second run reports it in ERRMESS as not found.
            Storno(ordner, prn);
            Assert.Equal("Hard9510113The Pickup Request Number " + prn + " is not found", Dbf.Read(ordner + "stornoret.dbf").Single()["ERRMESS"]);
        }

        [Fact]
        public void PendingStatusListetDieErzeugtePrn()
        {
            var ordner = ProgramRunner.NewFolder();
            // A random account keeps pickups from other tests out of the pending list.
            var konto = "K" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var prn = Abholauftrag(ordner, konto);
            Tabelle(ordner + "offen.dbf", "", "RETRCC", "Offen 1", "REPT", "01", "REAN", konto);
            Tabelle(ordner + "offenret.dbf", "RERSC RERSD RETRCC PSPT1 PSSD1 PSPRN1 PSGSC1 PSOCSC1 PSPSM1 PSBC1 PSCN1 PSRN1 PSPRN2 ERRMESS");

            Assert.Empty(Starte("PICKUPPENDINGSTATUSSERVICE", ordner, "offen", "offenret"));

            var zeile = Dbf.Read(ordner + "offenret.dbf").Single();
            // A blank PSPRN2 shows the account has only one pending pickup; PSSD1 and PSRN1 echo
            // PDIPD and RN from the creation table.
            Assert.Equal(new[] { "1", "Offen 1", prn, "20250612", "01", "Max Muster", "R-4711", "" },
                new[] { "RERSC", "RETRCC", "PSPRN1", "PSSD1", "PSBC1", "PSCN1", "PSRN1", "PSPRN2" }.Select(f => zeile[f]));
        }

        [Fact]
        public void FaultSchreibtErrmess()
        {
            var ordner = ProgramRunner.NewFolder();
            Storno(ordner, "29UNBEKANNT");

            var zeile = Dbf.Read(ordner + "stornoret.dbf").Single();
            Assert.Equal("Hard9510113The Pickup Request Number 29UNBEKANNT is not found", zeile["ERRMESS"]);
            // On a fault the result code stays blank, the message goes to ERRMESS, and
            // ErrorHandler.log is written.
            Assert.Equal("", zeile["RERSC"]);
            Assert.True(File.Exists(ordner + "ErrorHandler.log"));
        }

        [Fact]
        public void ZeigtFehlendeArgumente()
        {
            // Only four arguments are given: export, licence, user and password are missing, while
            // the import name is present.
            var boxes = ProgramRunner.Run("UpsService", "PICKUPRATESERVICE", Url, ProgramRunner.NewFolder(), "tarif");

            var box = Assert.Single(boxes);
            Assert.StartsWith("Fehler: ", box);
            Assert.Contains("- Exportdatei nicht angegeben", box);
            Assert.Contains("- UPS User Passwort nicht angegeben", box);
            Assert.DoesNotContain("- Importdatei nicht angegeben", box);
        }
    }
}
