/*
 * Runs the FedexDocumentUploadService program against the upload endpoint at StandIn.Url with a
 * dBASE transfer table and an empty return table. It then reads the rows, the uploaded copies and
 * the XML traces the program leaves. Ordner builds both tables for up to ten document slots, and
 * Run starts the job with both folder arguments set to the same test folder. The tests cover two
 * uploads, a repeated run in one folder, a missing document file and a missing argument.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BackEnd.Tests.Helpers;
using ServiceStandIn;
using Xunit;

namespace BackEnd.Tests
{
    public class FedexDocumentUploadTests
    {
        /// <summary>
        /// The transfer row has 8 header fields and 4 fields per slot, 48 in all, and slots past
        /// the given documents get four nulls. Slot i carries LINENR 10 × i, so the second document
        /// gets "20", and each listed document after the first has type SONSTIGES.
        /// </summary>
        private static string Ordner(params string[] dokumente)
        {
            var ordner = ProgramRunner.NewFolder();
            var felder = new List<string> { "A_KEY C 20", "A_PASSWORD C 20", "A_ACCOUNT C 12", "A_METER C 12", "TRANS_ID C 20", "USAGE C 30", "DESTCOUNTC C 2", "ORGCOUNTC C 2" };
            var werte = new List<object> { "KEY1", "geheim", "510087000", "118000000", "T-0815", "ELECTRONIC_TRADE_DOCUMENTS", "US", "DE" };
            for (var i = 1; i <= 10; i++)
            {
                felder.AddRange(new[] { "DOCNAME" + i + " C 40", "DOCTYP" + i + " C 30", "DOCCUREF" + i + " C 20", "LINENR" + i + " C 3" });
                werte.AddRange(i > dokumente.Length ? new object[4] : new object[] { dokumente[i - 1], i == 1 ? "COMMERCIAL_INVOICE" : "SONSTIGES", "REF-" + i, (10 * i).ToString() });
            }
            Dbf.Create(ordner + "ueber.dbf", felder.ToArray(), werte.ToArray());
            // Room for two documents, 4 + 2 × 8 = 20 fields, and no rows yet; each run appends
            // one.
            var rueck = new List<string> { "RETWERT C 254", "TRANSID C 20", "ERRORLEVEL C 1", "ERRORCODE C 10" };
            for (var i = 1; i <= 2; i++)
            {
                rueck.AddRange(new[] { "LINENR" + i + " C 3", "DOCCUREF" + i + " C 20", "DOCID" + i + " C 20", "DOCNAME" + i + " C 40", "MESSAGE" + i + " C 60", "DOCTYP" + i + " C 30", "DOCSTAT" + i + " C 10", "DOCSTATI" + i + " C 40" });
            }
            Dbf.Create(ordner + "rueck.dbf", rueck.ToArray());
            return ordner;
        }

        private static void Run(string ordner)
        {
            // Arguments are transfer table, return table, two folders and URL; no boxes means the
            // arguments were accepted.
            Assert.Empty(ProgramRunner.Run("FedexDocumentUploadService", "ueber.dbf", "rueck.dbf", ordner, ordner, StandIn.Url + "fedex/upload"));
        }

        [Fact]
        public void LaedtZweiDokumenteHochUndSchreibtIhreIds()
        {
            var ordner = Ordner("rechnung.txt", "ursprung.txt");
            File.WriteAllText(ordner + "rechnung.txt", "Handelsrechnung RE-1");
            File.WriteAllText(ordner + "ursprung.txt", "Ursprungszeugnis");
            Run(ordner);

            var zeile = Assert.Single(Dbf.Read(ordner + "rueck.dbf"));
            Assert.Equal("S", zeile["ERRORLEVEL"]);
            Assert.Equal("T-0815", zeile["TRANSID"]);
            Assert.Equal(new[] { "10", "REF-1", "COMMERCIAL_INVOICE", "SUCCESS" }, new[] { zeile["LINENR1"], zeile["DOCCUREF1"], zeile["DOCTYP1"], zeile["DOCSTAT1"] });
            // SONSTIGES goes out and comes back as OTHER in the row.
            Assert.Equal(new[] { "20", "ursprung.txt", "OTHER" }, new[] { zeile["LINENR2"], zeile["DOCNAME2"], zeile["DOCTYP2"] });
            // The endpoint stores each upload under FedexUpload.Ablage as DOCID, underscore and
            // original name, so the content can be compared with what the test wrote.
            Assert.Equal("Handelsrechnung RE-1", File.ReadAllText(Path.Combine(FedexUpload.Ablage, zeile["DOCID1"] + "_rechnung.txt")));
            Assert.Equal("Ursprungszeugnis", File.ReadAllText(Path.Combine(FedexUpload.Ablage, zeile["DOCID2"] + "_ursprung.txt")));
            var gesendet = File.ReadAllText(ordner + "sendDocument.xml");
            Assert.Contains("<CustomerReference>REF-2</CustomerReference>", gesendet);
            // The A_PASSWORD value must not appear in the request trace.
            Assert.DoesNotContain("geheim", gesendet);
            Assert.Contains(zeile["DOCID2"], File.ReadAllText(ordner + "ReturnDocument.xml"));
        }

        [Fact]
        public void ZweiterLaufImSelbenOrdnerSchreibtDateienUndZeileNeu()
        {
            var ordner = Ordner("rechnung.txt");
            File.WriteAllText(ordner + "rechnung.txt", "Handelsrechnung RE-2");
            Run(ordner);
            Run(ordner);

            var zeilen = Dbf.Read(ordner + "rueck.dbf");
            // The second run adds a row instead of replacing the first, while the XML traces hold
            // the latest run.
            Assert.Equal(2, zeilen.Count);
            Assert.All(zeilen, zeile => Assert.Equal("S", zeile["ERRORLEVEL"]));
            Assert.Contains("<CustomerReference>REF-1</CustomerReference>", File.ReadAllText(ordner + "sendDocument.xml"));
            Assert.Contains(zeilen[1]["DOCID1"], File.ReadAllText(ordner + "ReturnDocument.xml"));
        }

        [Fact]
        public void OhneVorhandenesDokumentSchreibtFehlerzeile()
        {
            var ordner = Ordner("fehlt.pdf");
            Run(ordner);

            var zeile = Assert.Single(Dbf.Read(ordner + "rueck.dbf"));
            // A missing document ends as an error row whose RETWERT starts with the exception type
            // and message, plus ErrorHandler.log in the folder.
            Assert.StartsWith("System.Exception: Dateien nicht gefunden!", zeile["RETWERT"]);
            Assert.True(File.Exists(ordner + "ErrorHandler.log"));
        }

        [Fact]
        public void FehlendesArgumentZeigtFehlerbox()
        {
            // With only one argument the job shows exactly one error box.
            var box = Assert.Single(ProgramRunner.Run("FedexDocumentUploadService", "ueber.dbf"));

            Assert.StartsWith("Fehler: FedexDocumentUploadService", box);
        }
    }
}
