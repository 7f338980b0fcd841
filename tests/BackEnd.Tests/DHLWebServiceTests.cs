using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BackEnd.Tests.Helpers;
using Xunit;

namespace BackEnd.Tests
{
    public class DHLWebServiceTests
    {
        // A waybill the stand-in knows: the last digit is the first nine modulo 7.
        private const string Awb = "1234567891";

        [Fact]
        public void PodSchreibtPdfUndZeile()
        {
            var folder = ProgramRunner.NewFolder();
            // Only AWBNR1 and AWBNR2 carry waybills; Slots adds AWBNR3 to AWBNR10 as empty texts,
            // ten fields in all.
            Import(folder, new object[] { "AWBNR1", Awb, "AWBNR2", "4007001003" }.Concat(Slots(3, 10, "AWBNR", "")).ToArray());

            var row = Assert.Single(Run(folder, "POD", "dhl/epod", "ERRORLEVEL", "RETWERT1", "FILE"));
            Assert.Equal("1", row["ERRORLEVEL"]);
            Assert.Equal("Success", row["RETWERT1"]);
            // The summary PDF lands in the same folder as dhlPodSend.xml and dhlPodReturn.xml.
            Assert.StartsWith(folder, row["FILE"]);
            // One summary PDF with a row per waybill.
            var pdf = File.ReadAllText(row["FILE"]);
            // PDF text is written in parentheses, so each waybill's row starts with "(" and its
            // number followed by " | ".
            Assert.Contains("(" + Awb + " | ", pdf);
            Assert.Contains("(4007001003 | ", pdf);
            Assert.True(File.Exists(folder + "dhlPodSend.xml"));
            Assert.Contains("MsgCIgd=\"100000\"", File.ReadAllText(folder + "dhlPodReturn.xml"));
        }

        [Fact]
        public void TrackSchreibtZeileJeAwb()
        {
            var folder = ProgramRunner.NewFolder();
            Dbf.Create(folder + "import.dbf", new[] { "AWBNR C 20", "LEVELDET C 3", "PIECEEN C 1" }, new object[] { Awb, "", "B" }, new object[] { "1234567890" });

            var rows = Run(folder, "TRACK", "dhl/track", "FEHLERCODE", "FEHLERMESS", "AWBNUMBER", "STATUS", "SHIPTIMED", "SHIPTIMET", "EVTYPE", "EVDESC",
                "DELTIMED", "DELTIMET", "DVSIGNNAME", "SAC_CODE", "SAC_DESC", "FUR_DETAIL", "NEXTSTEPS");
            // Export rows follow the import rows in order, so the unknown waybill still gets its
            // own row, carrying error 101.
            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { "0", Awb, "success", "OK", "No further action required" }, new[] { "FEHLERCODE", "AWBNUMBER", "STATUS", "EVTYPE", "NEXTSTEPS" }.Select(f => rows[0][f]));
            // The delivery event's description includes the signatory's name.
            Assert.Contains(rows[0]["DVSIGNNAME"], rows[0]["EVDESC"]);
            Assert.NotEqual("", rows[0]["SAC_CODE"]);
            Assert.Equal(new[] { "101", "1234567890", "No Shipments Found" }, new[] { "FEHLERCODE", "AWBNUMBER", "STATUS" }.Select(f => rows[1][f]));
        }

        [Fact]
        public void RateSchreibtZeileJeService()
        {
            var folder = ProgramRunner.NewFolder();
            Import(folder, RateImport(2.5m));

            var rows = Run(folder, "RATE", "dhl/ratebook", RateExport);
            // One row per service in the order P, K, T, with only the first checked in detail: its
            // total 58.41 is the weight charge plus the fuel surcharge, and the logical NEXTDAY
            // reads back as "F".
            Assert.Equal(new[] { "P", "K", "T" }, rows.Select(r => r["STYPE"]));
            // Basel to Frankfurt: 3 x 9.50 + 2.5 kg x 3 x 2.80 = 49.50, fuel 18 % = 8.91
            Assert.Equal(new[] { "0", "CHF", "58.41", "WEIGHT CHARGE", "49.50", "FUEL SURCHARGE", "8.91", "F" },
                new[] { "FEHLERCODE", "TOTALCURR", "TOTALAM", "CHARGET1", "CHARGEAM1", "CHARGET2", "CHARGEAM2", "NEXTDAY" }.Select(f => rows[0][f]));
            Assert.NotEqual("", rows[0]["DELIVERYT"]);
        }

        [Fact]
        public void RateOhnePaketSchreibtFehlerzeile()
        {
            var folder = ProgramRunner.NewFolder();
            Import(folder, RateImport(0m));

            // With weight 0 the request lacks RequestedPackages; the error still arrives as an
            // export row with FEHLERCODE -1, not as a message box, since Run asserts there are
            // none.
            var row = Assert.Single(Run(folder, "RATE", "dhl/ratebook", RateExport));
            Assert.Equal("-1", row["FEHLERCODE"]);
            Assert.Contains("RequestedPackages is required", row["FEHLERMESS"]);
        }

        [Fact]
        public void ShipRequestSchreibtAwbLabelUndDokumente()
        {
            var folder = ProgramRunner.NewFolder();
            File.WriteAllText(folder + "rechnung.pdf", "%PDF-1.4 Rechnung");
            File.WriteAllText(folder + "ursprung.pdf", "%PDF-1.4 Ursprung");
            // docs.dbf lists the two PDFs to send as paperless trade documents; Run passes the
            // table's name because "docs" ends the export list.
            Dbf.Create(folder + "docs.dbf", new[] { "DOCFILE C 200", "DOCTYPE C 3", "DOCFORM C 4" },
                new object[] { folder + "rechnung.pdf", "INV", "PDF" }, new object[] { folder + "ursprung.pdf", "COO", "PDF" });
            Import(folder, ShipImport(true, "CONTID1", "", "CONTID2", "", "CONTID3", ""));

            // PNUMMER1 is created as N 3, the other fields as C 254.
            var row = Assert.Single(Run(folder, "SHIPREQUEST", "dhl/ratebook", "FEHLERCODE", "FEHLERMESS", "PNUMMER1 N 3", "PTRACKNO1", "SIDNUMBER", "DCONFNUM", "FILENAME1", "docs"));
            Assert.Equal("0", row["FEHLERCODE"]);
            Assert.Equal("1", row["PNUMMER1"]);
            Assert.StartsWith("JD01", row["PTRACKNO1"]);
            Assert.Matches("^[0-9]{10}$", row["SIDNUMBER"]);
            // The confirmation number fits the shipper country CH and the 2024-05-06 timestamp of
            // ShipImport.
            Assert.StartsWith("CHP240506", row["DCONFNUM"]);
            Assert.Equal(folder + "DhlShipLabel1.pdf", row["FILENAME1"]);
            var label = File.ReadAllText(row["FILENAME1"]);
            Assert.Contains("Waybill: " + row["SIDNUMBER"], label);
            // "WAYBILL DOC 2/2" matches NUMWAYBILL 2 in ShipImport.
            Assert.Contains("Paperless trade documents: 2", label);
            Assert.Contains("WAYBILL DOC 2/2", label);
        }

        [Fact]
        public void ShipRequestSendetGefahrgutUndMengeMitPunkt()
        {
            var folder = ProgramRunner.NewFolder();
            // Dry ice in the second content slot only, and an export line of one and a half pieces.
            Import(folder, ShipImport(false, new object[] { "CONTID1", "", "CONTID2", "UN1845", "CONTID3", "", "CONTDIW1", 0m, "CONTDIW2", 2.5m, "CONTDIW3", 0m,
                "CONTEQ1", false, "CONTEQ3", false, "UNCODE1", "", "UNCODE3", "", "EDFAKDATUM", new DateTime(2024, 5, 6), "EDFAKNR", "R-4711",
                "ELCOMMCO1", "84713000", "ELQUANT1", 1.5m, "ELDESC1", "Notebook", "ELPRICE1", 250m, "ELNET1", 2m, "ELBRT1", 2.5m, "ELURLAND1", "CN", "ELTAX1", false }
                .Concat(Slots(2, 99, "ELCOMMCO", "")).ToArray()));
            // The run happens under de-DE, whose decimal separator is a comma, yet the XML sent
            // must use a point: 2.5 becomes 2.50 and 1.5 becomes 1.50. The finally block puts the
            // old culture back so that later code on this thread is not affected.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var row = Assert.Single(Run(folder, "SHIPREQUEST", "dhl/ratebook", "FEHLERCODE", "FEHLERMESS", "PNUMMER1 N 3", "PTRACKNO1", "SIDNUMBER", "DCONFNUM", "FILENAME1"));
                Assert.Equal("0", row["FEHLERCODE"]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            var sent = File.ReadAllText(folder + "dhlShipSend.xml");
            // Only the second slot has a content ID, so DangerousGoods closes right after that one
            // Content element.
            Assert.Contains("<Content><ContentID>UN1845</ContentID><DryIceTotalNetWeight>2.50</DryIceTotalNetWeight></Content></DangerousGoods>", sent);
            Assert.Contains("<Quantity>1.50</Quantity>", sent);
        }

        [Fact]
        public void ShipDeleteSchreibtStornierung()
        {
            var folder = ProgramRunner.NewFolder();
            // The confirmation number as the stand-in gives it for a pickup in Germany on 6 May 2024.
            Import(folder, "DOCSEND", false, "PICKUPDATE", new DateTime(2024, 5, 6), "PICKUPCOUN", "DE", "CONFNUMBER", "DEP240506000420", "REQUNAME", "Muster", "REASON", "001");

            var row = Assert.Single(Run(folder, "SHIPDELETE", "dhl/ratebook", "FEHLERCODE", "FEHLERMESS"));
            Assert.Equal("0", row["FEHLERCODE"]);
            Assert.True(File.Exists(folder + "dhlShipDelReturn.xml"));
        }

        [Fact]
        public void ZeigtFehlerOhneArgumente()
        {
            // Only the URL is given; the program answers with a single message box that lists each
            // missing argument, the path and the mode among them.
            var box = Assert.Single(ProgramRunner.Run("DHLWebService", "http://127.0.0.1:1/dhl/track"));
            Assert.StartsWith("Fehler: DHLWebService", box);
            Assert.Contains("- Übergabepfad fehlt", box);
            Assert.Contains("- Modus fehlt", box);
        }

        /// <summary>
        /// After the fixed fields come CHARGET k and CHARGEAM k (N 12 2) in pairs for k = 1 to 10;
        /// TOTALAM is N 12 2 and NEXTDAY logical.
        /// </summary>
        private static readonly string[] RateExport = new[] { "FEHLERCODE", "FEHLERMESS", "STYPE", "DELIVERYT", "CUTOFFT", "NEXTDAY L", "TOTALCURR", "TOTALAM N 12 2", "CHARGECUR" }
            .Concat(Enumerable.Range(1, 10).SelectMany(k => new[] { "CHARGET" + k, "CHARGEAM" + k + " N 12 2" })).ToArray();

        /// <summary>
        /// Basel (CH) to Frankfurt (DE) with one 30 x 20 x 10 package of the given weight; the
        /// extra address fields are blank, and SSERVICET1 to SSERVICET6 are empty.
        /// </summary>
        private static object[] RateImport(decimal weight)
        {
            return new object[]
            {
                "DOCSEND", false, "DROPOFFTYP", "", "NEXTDAY", false, "TIMESTAMP", "2024-05-06T10:00:00 GMT+01:00", "UNITMES", "SI", "CONTENT", "NON_DOCUMENTS",
                "PAYMINFO", "DAP", "DHLACC", "123456789", "BSHACC", "", "SHCITY", "Basel", "SHPOSTALC", "4051", "SHCOUNTRYC", "CH", "SHSTREETL", "Aeschenvorstadt 1",
                "RECITY", "Frankfurt", "REPOSTALC", "60311", "RECOUNTRYC", "DE", "RESTREETL", "Zeil 5",
                "RPNUMMER1", 1, "RPWEIGHT1", weight, "RPLENGTH1", 30m, "RPWIDTH1", 20m, "RPHEIGHT1", 10m, "RPWEIGHT2", 0m
            }.Concat(Blank("SHSTATEC", "SHSTREETL2", "SHSTREETL3", "SHSTREETNA", "SHSTREETNO", "RESTATEC", "RESTREETL2", "RESTREETL3", "RESTREETNA", "RESTREETNO"))
                .Concat(Slots(1, 6, "SSERVICET", "")).ToArray();
        }

        /// <summary>The SHIPREQUEST import row (Basel to Frankfurt, one package of 2.5 kg) with the name-value pairs given.</summary>
        private static object[] ShipImport(bool docsend, params object[] more)
        {
            // Fixed fields come first, then the blank address fields, one 2.5 kg package with
            // RPNUMMER2 set to 0, empty SISESERVT1 to SISESERVT6, and last the caller's pairs.
            return new object[]
            {
                "DOCSEND", docsend, "SITIMEST", "2024-05-06T10:00:00 GMT+01:00", "SICLOSETIM", "17:00", "SIREMARK", "", "SIPAYINFO", "DAP",
                "SIDROPOFFT", "REQUEST_COURIER", "SISERVICET", "P", "SIACCOUNT", "123456789", "SICURRENCY", "CHF", "SIUNITOFM", "SI", "SISHIPID", "",
                "SIBISHACC", "", "SILABLETYP", "PDF", "REQWAYBILL", true, "NUMWAYBILL", 2, "SILABLETMP", "", "SRREF", "Auftrag 4711", "SRREFTYP", "CU",
                "IDDESCRIPT", "Ersatzteile", "IDCUSTVAL", 250m, "IDCONTENT", "NON_DOCUMENTS", "IDEXREF", "", "PICOPNAME", "",
                "SHCOPNAME", "Hans Muster", "SHCOCONAME", "Muster AG", "SHCOPHNUM", "+41 61 000 00 00", "SHADSLINE", "Aeschenvorstadt 1",
                "SHADCITY", "Basel", "SHADPCODE", "4051", "SHADCCODE", "CH", "RECOPNAME", "Eva Beispiel", "RECOCNAME", "Beispiel GmbH", "RECOPNUM", "+49 69 000 00",
                "READSLINE", "Zeil 5", "READCITY", "Frankfurt", "READPCODE", "60311", "READCCODE", "DE"
            }.Concat(Blank("SHCOEMAIL", "SHADSNAME", "SHADSNUM", "SHADSLINE2", "SHADSLINE3", "SHADSOPC", "RECOEMAIL", "READSNAME", "READSNUM", "READSLINE2", "READSLINE3", "READSOPC"))
                .Concat(new object[] { "RPNUMMER1", 1, "RPINSVAL1", 0m, "RPWEIGHT1", 2.5m, "RPLENGTH1", 30m, "RPWIDTH1", 20m, "RPHEIGHT1", 10m, "RPCUSTRF1", "", "RPNUMMER2", 0 })
                .Concat(Slots(1, 6, "SISESERVT", "")).Concat(more).ToArray();
        }

        private static IEnumerable<object> Blank(params string[] names)
        {
            // Each name gets an empty text, which Import types as C 60.
            return names.SelectMany(n => new object[] { n, "" });
        }

        /// <summary>Name-value pairs name1 .. name[to] from slot from on, for each name given with its value.</summary>
        private static IEnumerable<object> Slots(int from, int to, params object[] nameValues)
        {
            // Slots(3, 10, "AWBNR", "") gives AWBNR3, "", AWBNR4, "" up to AWBNR10, "", eight
            // pairs. With several names, each slot k repeats all of them in order before k + 1. An
            // odd trailing name is dropped by the integer division.
            return Enumerable.Range(from, to - from + 1).SelectMany(k => Enumerable.Range(0, nameValues.Length / 2)
                .SelectMany(i => new[] { (object)((string)nameValues[2 * i] + k), nameValues[2 * i + 1] }));
        }

        /// <summary>The import table with one row from name-value pairs: texts as C, numbers as N, dates as D, flags as L.</summary>
        private static void Import(string folder, params object[] pairs)
        {
            var fields = new List<string>();
            var values = new List<object>();
            // Pairs must alternate name and value; an odd count throws at pairs[i + 1].
            for (var i = 0; i < pairs.Length; i += 2)
            {
                var value = pairs[i + 1];
                // The type follows the runtime value: an int such as RPNUMMER1 1 is neither
                // string, bool nor DateTime, so it becomes N 12 2 like the decimals.
                fields.Add(pairs[i] + (value is string ? " C 60" : value is bool ? " L" : value is DateTime ? " D" : " N 12 2"));
                values.Add(value);
            }
            // All values go into a single row of import.dbf.
            Dbf.Create(folder + "import.dbf", fields.ToArray(), values.ToArray());
        }

        /// <summary>Makes the empty export table (fields "NAME" as C 254, or with their type), runs the mode and returns the export rows.</summary>
        private static List<Dictionary<string, string>> Run(string folder, string mode, string path, params string[] export)
        {
            // A trailing "docs" is not a field: it becomes the documents table argument and is
            // left out of the export table.
            var docs = export.Last() == "docs" ? "docs" : "";
            // A field given with a space already carries its type, as "PNUMMER1 N 3" does; any
            // other becomes C 254.
            Dbf.Create(folder + "export.dbf", export.Where(f => f != "docs").Select(f => f.Contains(" ") ? f : f + " C 254").ToArray());
            // The arguments in order are the service URL, three empty strings, the folder, the
            // import and documents table names, the export table name, two login values and the
            // mode.
            var boxes = ProgramRunner.Run("DHLWebService", StandIn.Url + path, "", "", "", folder, "import", docs, "export", "user", "geheim", mode);
            // Any message box counts as failure, so error cases must appear in the export rows
            // instead.
            Assert.Empty(boxes);
            // Rows come back as maps from field name to text, so numbers and flags are compared as
            // strings, such as "58.41" and "F".
            return Dbf.Read(folder + "export.dbf");
        }
    }
}
