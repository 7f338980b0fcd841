using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BackEnd.Tests.Helpers;
using Xunit;

namespace BackEnd.Tests
{
    public class UpsShipTests
    {
        /// <summary>
        /// Space-separated columns of versand.dbf; Versand appends any extra field names from mehr
        /// after these, and every column a row does not name stays null.
        /// </summary>
        private const string ImportFelder =
            "SMPFSDI SMPFILCC SMPFILMV SMPFCOFC SMPFNONC SMPFNOEMAD SMPFNOEMUE SMPFNOEMFE SMPFNOEMFN SMPFNOEMME SMPFNOEMSU " +
            "SMPFNOEMSC SMPFLDEMAD SMPFLDEMUE SMPFLDEMFE SMPFLDEMFN SMPFLDEMME SMPFLDEMSU SMPFLDEMSC SMPFLDLI SMPFIFFT " +
            "SMPFIFCNLS SMPFIFCNPP SMPFIFCNLP SMPFIFCNCN SMPFIFCNCO SMPFIFCNFT SMPFIFUCDI SMPFIFAD SMPFIFPCSD SMPFIFPCPS " +
            "SMPFIFPCPT SMPFIFPCNU SMPFIFPCLA SMPFIFFG SMPFIFFO SMPFIFCTFC SMPFIFCTFT SMPFIFCTFL SMPFIFCTFI SMPFIFCTFS " +
            "SMPFIFCTFW SMPFIFCTFP SMPFIFCTFO SMPFIUCTFO SMPFIUCTFL SMPFIUCTFI SMPFIUCTFS SMPFIUCTFW SMPFIUCTFP SMPFIICTFO " +
            "SMPFIICTFL SMPFIICTFI SMPFIICTFS SMPFIICTFW SMPFIICTFP SMPFIPCTFN SMPFIPCTFC SMPFIPCTFT SMPFIPCTFL SMPFIPCTFI " +
            "SMPFIPCTFS SMPFIPCTFW SMPFIPCTFP SMPFIPCTFO SMPFIPCTFA SMPFIPCTFU SMPFIPCTFE SMPFIPCTFM SMPFISCTFC SMPFISCTFA " +
            "SMPFISCTFT SMPFISCTFU SMPFISCTFE SMPFISCTFN SMPFISCTFL SMPFISCTFI SMPFISCTFS SMPFISCTFW SMPFISCTFP SMPFISCTFO " +
            "SMPFISCTFM SMPFIFIN SMPFIFID SMPFIFPO SMPFIFTS SMPFIFRE SMPFIFCO SMPFIFDS SMPFIFDIMO SMPFIFFCMO SMPFIFICMO " +
            "SMPFIFOCMO SMPFIFOCDE SMPFIFCU SMPFIFBPBD SMPFIFBPED SMPFIFED SMPFIFEC SMPFIFCI SMPFIFIC SMPFIFEN SMPFIFPX " +
            "SMPFIFMO SMPFIFPT SMPFIFPU SMPFIFLP SMPFIFPA SMPFIFRI SMPFIFCC SMPFIFLINU SMPFIFLIDA SMPFIFLIEX SMPFIFEX " +
            "SMPFIFOV SMPFIFSM SMPFDCTY SMPFDCNU SMPFROD SMPFICI SMPFLMCO SMPFLMDE SMPFCIR SMPFUCN SMPFPNEMA SMPFPNEUA " +
            "SMPFPNVMP SMPFPNTMP SMPFPNLOL SMPFPNLOD SMPFEFI SMPFHFP SMPFDAU SMPFLFP SMPFLFD SMDC SMRSCO SMRCDE SMDOI " +
            "SMSHNA SMSHAN SMSHCDN SMSHTIN SMSHPHNM SMSHPHEX SMSHSN SMSHFN SMSHEA SMSHADL1 SMSHADL2 SMSHADL3 SMSHADCI " +
            "SMSHADSP SMSHADPC SMSHADCC SMSTNA SMSTAN SMSTCDN SMSTTIN SMSTPHNM SMSTPHEX SMSTFN SMSTEA SMSTADL1 SMSTADL2 " +
            "SMSTADL3 SMSTADCI SMSTADSP SMSTADPC SMSTADCC SMSTADRA SMSTLID SMSFNA SMSFAN SMSFCDN SMSFTIN SMSFPHNM SMSFPHEX " +
            "SMSFFN SMSFADL1 SMSFADL2 SMSFADL3 SMSFADCI SMSFADSP SMSFADPC SMSFADCC SMPS1T SMPS1BA SMPS1BCT SMPS1BCN " +
            "SMPS1BCE SMPS1BCS SMPS1BCAA1 SMPS1BCAA2 SMPS1BCAA3 SMPS1BCACI SMPS1BCASP SMPS1BCAPC SMPS1BCACC SMPS1BRA " +
            "SMPS1BRP SMPS1BTA SMPS1BTAP SMPS1BTAC SMPS1CB SMPS2T SMPS2BA SMPS2BCT SMPS2BCN SMPS2BCE SMPS2BCS SMPS2BCAA1 " +
            "SMPS2BCAA2 SMPS2BCAA3 SMPS2BCACI SMPS2BCASP SMPS2BCAPC SMPS2BCACC SMPS2BRA SMPS2BRP SMPS2BTA SMPS2BTAP " +
            "SMPS2BTAC SMPS2CB SMPSD SMFPTYCO SMFPTYDE SMFPAN SMFPADPC SMFPADCC SMGN SMSRNR SMSRFS SMSRRC SMMR SMPFRN1CO " +
            "SMPFRN1VA SMPFRN1BC SMPFRN2CO SMPFRN2VA SMPFRN2BC SMPFSTCO SMPFSTDE SMPFNP SMICR SMUSP SMMLL SMSCF SMPFCC " +
            "SMPFPID SMIRI RSIFCO OPT TRCC LSFOCO LSFODE LSHT LSSSHE LSSSWI LSINCO LSINDE RSIFDE SMPFIUCTFC SMPFIICTFC";
        /// <summary>
        /// Columns of produkt.dbf; Versand writes a single row into it.
        /// </summary>
        private const string ProduktFelder =
            "SMPFIFPDE SMPFIFPUN SMPFIFPUC SMPFIFPUD SMPFIFPUV SMPFIFPCO SMPFIFPPA SMPFIFPOR SMPFIFPNE SMPFIFPNB SMPFIFPND " +
            "SMPFIFPPR SMPFIFPPI SMPFIFPMA SMPFIFPNU SMPFIFPWC SMPFIFPWD SMPFIFPWW SMPFIFPVE SMPFIFPSN SMPFIFPSQ SMPFIFPSC " +
            "SMPFIFPSD SMPFIFPEX SMPFIFPSE SMPFIFPEC SMPFIFPPP SMPFIFPPT";
        private const string PaketFelder =
            "SMPADE SMPAPCO SMPAPDE SMPADIUCO SMPADIUDE SMPADILE SMPADIWI SMPADIHE SMPAPWUCO SMPAPWUDE SMPAPWWE SMPALPI " +
            "SMPARECO SMPAREVA SMPAREBI SMPAAHI SMPAOTDT SMPAODTCO SMPAOCOCO SMPAOVCN SMPAOSRI SMPAOPNC SMPAODRS SMPAOUCI " +
            "SMPAOTDN SMPAODTDE SMPAODTCC SMPAODTMO SMPAOCOCC SMPAOCOMO SMPAOPNE SMPAOPNU SMPAOPNF SMPAOPNR SMPAOPNM " +
            "SMPAOPNS SMPAOPNO SMPAODRC SMPAODRD SMPAODRW SMPAODRM SMPACOFC SMPACOPC SMPACOSC";
        /// <summary>
        /// Columns of versandret.dbf, which gets one result row; Tabelle sizes ERRMESS at 100
        /// characters, all others at 40.
        /// </summary>
        private const string ExportFelder =
            "RERSCO RERSDE RERSTRCC RESRSCRC RESRSCTCCC RESRSCTCMV RESRSCACCO RESRSCACDE RESRSCACCC RESRSCACMV RESRSCACST RESRSCSCCO " +
            "RESRSCSCDE RESRSCSCCC RESRSCSCMV RESRSCSCST RESRSCSOCC RESRSCSOMV RESRSCTOCC RESRSCTOMV RESRNCACCO RESRNCACDE RESRNCACCC " +
            "RESRNCACMV RESRNCACST RESRNCSCCO RESRNCSCDE RESRNCSCCC RESRNCSCMV RESRNCSCST RESRNCTCCC RESRNCTCMV RESRNCTOCC RESRNCTOMV " +
            "RESRFDTGCC RESRFDTGCM RESRFDTDCC RESRFDTDCM RESRFDTDPC RESRFDTNCC RESRFDTNCM RESRBWUMCO RESRBWUMDE RESRBWWE RESRSN " +
            "RESRCRIFCO RESRCRIFDE RESRCRIFDG RESRFOCO RESRFODE RESRFOIMFC RESRFOIMFD RESRFOIMFG RESRFOFI RESRFOFN RESRCOIICO " +
            "RESRCOIIDE RESRCOIIDG RESRHVIICO RESRHVIIDE RESRHVIIDG ERRMESS";
        /// <summary>
        /// Columns of paketret.dbf, one result row per package.
        /// </summary>
        private const string PaketExportFelder =
            "RESRPRTN RESRPRAAC RESRPRAAD RESRPRSOC RESRPRSOM RESRPRSIC RESRPRSID RESRPRSIG RESRPRSII RESRPRSIP RESRPRRIC RESRPRRID " +
            "RESRPRRIG RESRPRFOC RESRPRFOD RESRPRFIC RESRPRFID RESRPRFIG RESRPRFFG RESRPRFFN";

        // A table with the fields (all C 40, ERRMESS C 100) and one row per field/value list.
        private static void Tabelle(string pfad, string felder, params string[][] zeilen)
        {
            var namen = felder.Split(' ');
            // Each row is a flat list of field, value pairs. Only the first occurrence of a column
            // name counts: at an even index the next entry is its value, otherwise the column is
            // null (an absent name gives -1, and -1 % 2 is -1 in C#). So an earlier pair wins,
            // e.g. { "TRCC", "", ..., "TRCC", "Sendung 4711" } yields an empty TRCC.
            Dbf.Create(pfad, namen.Select(n => n + (n == "ERRMESS" ? " C 100" : " C 40")).ToArray(),
                zeilen.Select(z => namen.Select(n => (object)(Array.IndexOf(z, n) % 2 == 0 ? z[Array.IndexOf(z, n) + 1] : null)).ToArray()).ToArray());
        }

        /// <summary>
        /// Returns the strings the program reports; the ship tests expect this list to be empty
        /// even when the program writes an error into ERRMESS.
        /// </summary>
        private static List<string> Starte(params string[] args)
        {
            return ProgramRunner.Run("UpsService", args);
        }

        // Ships two packages (one with dimensions above its weight and a declared value) with negotiated and FRS rates,
        // a receipt and a commercial invoice; with keinePakete, the package table is empty. mehr (field, value, ...)
        // sets further import fields or overrides one, paket adds fields to the first package.
        private static List<string> Versand(string ordner, bool keinePakete = false, string[] mehr = null, string[] paket = null)
        {
            // mehr is placed before the defaults in the row so its pairs override them.
            mehr = mehr ?? new string[0];
            var namen = ImportFelder.Split(' ');
            // Only field names at even positions of mehr that are not already import columns
            // become new columns, e.g. SMPFIFCCQ1; a name like TRCC only overrides the value.
            Tabelle(ordner + "versand.dbf", ImportFelder + string.Concat(mehr.Where((t, i) => i % 2 == 0 && !namen.Contains(t)).Select(t => " " + t)), mehr.Concat(new[] {
                "OPT", "nonvalidate", "TRCC", "Sendung 4711", "LSFOCO", "GIF", "RSIFCO", "HTML", "SMDC", "Ersatzteile",
                "SMSHNA", "Muster AG", "SMSHAN", "Max Muster", "SMSHPHNM", "0441234567", "SMSHSN", "A1B2C3",
                "SMSHADL1", "Bahnhofstrasse 1", "SMSHADCI", "Zuerich", "SMSHADPC", "8001", "SMSHADCC", "CH",
                "SMSTNA", "Beispiel GmbH", "SMSTAN", "Eva Beispiel", "SMSTPHNM", "030123456",
                "SMSTADL1", "Ringstrasse 5", "SMSTADCI", "Berlin", "SMSTADPC", "10115", "SMSTADCC", "DE",
                "SMPS1T", "01", "SMPS1BA", "A1B2C3", "SMSRNR", "J", "SMSRFS", "J",
                "SMFPTYCO", "01", "SMFPAN", "A1B2C3", "SMFPADPC", "8001", "SMFPADCC", "CH", "SMPFSTCO", "11",
                "SMPFIFFT", "01", "SMPFIFIN", "R-17", "SMPFIFID", "20250612", "SMPFIFRE", "SALE", "SMPFIFTS", "DAP", "SMPFIFCU", "EUR",
                "SMPFIUCTFC", "Endkunde AG", "SMPFIUCTFI", "Berlin", "SMPFIUCTFO", "DE",
                "SMPFISCTFC", "Beispiel GmbH", "SMPFISCTFU", "030987654", "SMPFISCTFI", "Berlin", "SMPFISCTFO", "DE" }).ToArray());
            // One goods line: 10 pieces at 12.50 with origin DE and a commodity code.
            Tabelle(ordner + "produkt.dbf", ProduktFelder, new[] {
                "SMPFIFPDE", "Kugellager 6204", "SMPFIFPUN", "10", "SMPFIFPUC", "PCS", "SMPFIFPUV", "12.50", "SMPFIFPOR", "DE", "SMPFIFPCO", "84821010" });
            // With keinePakete the table has columns but no rows. Otherwise package 1 is 4.2 kg,
            // 40×30×20 cm with a declared 500 EUR, and package 2 is 1.3 kg without dimensions;
            // paket pairs follow package 1's defaults, so they can add fields but not override
            // them.
            Tabelle(ordner + "paket.dbf", PaketFelder, keinePakete ? new string[0][] : new[] {
                new[] { "SMPAPCO", "02", "SMPAPWUCO", "KGS", "SMPAPWWE", "4.2", "SMPADIUCO", "CM", "SMPADILE", "40", "SMPADIWI", "30", "SMPADIHE", "20",
                    "SMPAODTCO", "01", "SMPAODTCC", "EUR", "SMPAODTMO", "500" }.Concat(paket ?? new string[0]).ToArray(),
                new[] { "SMPAPCO", "02", "SMPAPWUCO", "KGS", "SMPAPWWE", "1.3" } });
            // Result tables start with no rows, so every row read back was written by the program.
            Tabelle(ordner + "versandret.dbf", ExportFelder);
            Tabelle(ordner + "paketret.dbf", PaketExportFelder);
            Tabelle(ordner + "hinweis.dbf", "RERSALCO RERSALDE");
            // Arguments: mode, endpoint, folder, import and result table names, licence, user,
            // password, three slots given as "-", then product, package, package-result and notice
            // table names.
            return Starte("SHIPSERVICE", StandIn.Url + "ups/ship", ordner, "versand", "versandret", "LIC123", "user", "geheim", "-", "-", "-",
                "produkt", "paket", "paketret", "hinweis");
        }

        [Fact]
        public void ShipSchreibtSendungPaketeHinweisUndEtiketten()
        {
            var ordner = ProgramRunner.NewFolder();
            Assert.Empty(Versand(ordner));

            var zeile = Dbf.Read(ordner + "versandret.dbf").Single();
            var pakete = Dbf.Read(ordner + "paketret.dbf");
            Assert.Equal(2, pakete.Count);
            // The tracking number embeds A1B2C3, the shipper number from SMSHSN, and ends in eight
            // digits.
            Assert.Matches("^1ZA1B2C311[0-9]{8}$", zeile["RESRSN"]);
            // The first package shares the shipment number. In the charge check below, 12.00 +
            // 1.40 × 6.5 = 21.10, 12.5 % fuel is 2.64, and with 4.50 for the declared value the
            // total is 28.24; at 80 % the negotiated figures are 16.88 and 2.11, giving 23.49 with
            // the 4.50, and 21.10 − 16.88 = 4.22.
            Assert.Equal(zeile["RESRSN"], pakete[0]["RESRPRTN"]);
            // 6.5 kg billed (4.8 dimensional + 1.3 -> 5.0 + 1.5): 12.00 + 1.40/kg, 12.5 % fuel, declared value 4.50; negotiated 80 %
            Assert.Equal(new[] { "1", "Sendung 4711", "6.5", "CHF", "21.10", "2.64", "4.50", "28.24", "2.11", "16.88", "23.49", "4.22", "16.88", "" },
                new[] { "RERSCO", "RERSTRCC", "RESRBWWE", "RESRSCTCCC", "RESRSCTCMV", "RESRSCSCMV", "RESRSCSOMV", "RESRSCTOMV",
                    "RESRNCSCMV", "RESRNCTCMV", "RESRNCTOMV", "RESRFDTDCM", "RESRFDTNCM", "ERRMESS" }.Select(f => zeile[f]));
            // The commercial invoice is named shipment number plus FO.PDF and must show the
            // consignee from SMPFIUCTFC.
            Assert.Equal(zeile["RESRSN"] + "FO.PDF", zeile["RESRFOIMFG"]);
            Assert.Contains("UltimateConsignee: Endkunde AG", File.ReadAllText(ordner + zeile["RESRFOIMFG"]));
            // The sold-to phone from SMPFISCTFU must reach the saved request.
            Assert.Contains("030987654", File.ReadAllText(ordner + "ShipmentRequestSend.xml"));
            foreach (var paket in pakete)
            {
                // Each package's label is named after its own tracking number and must start with
                // the GIF signature.
                Assert.Equal(paket["RESRPRTN"] + "P1SLG.GIF", paket["RESRPRSIG"]);
                Assert.Equal("GIF8", File.ReadAllText(ordner + paket["RESRPRSIG"]).Substring(0, 4));
                // The receipt must contain the tracking number's characters from index 10, the
                // first four of its trailing eight digits.
                Assert.Contains(paket["RESRPRTN"].Substring(10, 4), File.ReadAllText(ordner + paket["RESRPRRIG"]));
            }
            // Only package 1 carries a declared value, so only it shows 4.50.
            Assert.Equal(new[] { "5", "4.50", "0.00" }, new[] { pakete[0]["RESRPRAAC"], pakete[0]["RESRPRSOM"], pakete[1]["RESRPRSOM"] });
            var hinweis = Dbf.Read(ordner + "hinweis.dbf").Single();
            // Package 1's 4.8 kg dimensional weight exceeds its actual 4.2 kg, which produces this
            // notice.
            Assert.Equal("Package 1: dimensional weight billed", hinweis["RERSALDE"]);
            Assert.True(File.Exists(ordner + "ShipmentRequestReturn.xml"));
        }

        [Fact]
        public void VoidStorniertDieSendung()
        {
            var ordner = ProgramRunner.NewFolder();
            Assert.Empty(Versand(ordner));
            var sendung = Dbf.Read(ordner + "versandret.dbf").Single()["RESRSN"];
            // Cancels by the shipment number just written; VSTN stays null.
            Tabelle(ordner + "storno.dbf", "TRCC VSSIN VSTN", new[] { "TRCC", "Storno 1", "VSSIN", sendung });
            Tabelle(ordner + "stornoret.dbf", "VSRERSC VSRERSD VSRETRCC VSSRSC ERRMESS");
            Tabelle(ordner + "stornohinweis.dbf", "VSREALC VSREALD");

            // Same argument layout as the ship call, with "-" in the product and package input
            // slots.
            Assert.Empty(Starte("VOIDSHIPSERVICE", StandIn.Url + "ups/void", ordner, "storno", "stornoret", "LIC123", "user", "geheim", "-", "-", "-",
                "-", "-", "paketret", "stornohinweis"));

            var zeile = Dbf.Read(ordner + "stornoret.dbf").Single();
            Assert.Equal(new[] { "1", "Success", "Storno 1", "1", "" }, new[] { "VSRERSC", "VSRERSD", "VSRETRCC", "VSSRSC", "ERRMESS" }.Select(f => zeile[f]));
            Assert.Contains(sendung, File.ReadAllText(ordner + "VoidShipmentRequestSend.xml"));
            Assert.True(File.Exists(ordner + "VoidShipmentReturn.xml"));
        }

        [Fact]
        public void ShipOhnePaketeSchreibtFehlerzeile()
        {
            var ordner = ProgramRunner.NewFolder();
            // The refusal lands in ERRMESS of the single result row, not in the returned list, and
            // no package rows are written.
            Assert.Empty(Versand(ordner, true));

            var zeile = Dbf.Read(ordner + "versandret.dbf").Single();
            Assert.Equal("Hard120801A shipment must contain at least one package", zeile["ERRMESS"]);
            Assert.Empty(Dbf.Read(ordner + "paketret.dbf"));
        }

        // The elements of this name in the request the program saved.
        private static List<string> Gesendet(string ordner, string name)
        {
            // Matching on the local name ignores namespaces; XElement.Value concatenates all
            // descendant text, which is why composite elements read like EUR170.00.
            return System.Xml.Linq.XDocument.Load(ordner + "ShipmentRequestSend.xml").Descendants().Where(e => e.Name.LocalName == name).Select(e => e.Value).ToList();
        }

        [Fact]
        public void ShipOhneKundenbezugSchreibtDieSendung()
        {
            var ordner = ProgramRunner.NewFolder();
            // An empty TRCC overrides "Sendung 4711"; the shipment still succeeds with an empty
            // RERSTRCC.
            Assert.Empty(Versand(ordner, mehr: new[] { "TRCC", "" }));

            var zeile = Dbf.Read(ordner + "versandret.dbf").Single();
            Assert.Equal(new[] { "1", "", "6.5", "" }, new[] { "RERSCO", "RERSTRCC", "RESRBWWE", "ERRMESS" }.Select(f => zeile[f]));
            Assert.Equal(2, Dbf.Read(ordner + "paketret.dbf").Count);
        }

        [Fact]
        public void ShipMitEinerCn22ZeileSchreibtDieSendung()
        {
            var ordner = ProgramRunner.NewFolder();
            // The per-row CN22 fields are not import columns, so Versand appends them; only the
            // first CN22 row is filled and rows with an empty quantity must not be sent.
            Assert.Empty(Versand(ordner, mehr: new[] { "SMPFIFCNLS", "6", "SMPFIFCCQ1", "10", "SMPFIFCCD1", "Kugellager", "SMPFIFCCC1", "KGS",
                "SMPFIFCCW1", "1.2", "SMPFIFCCT1", "125", "SMPFIFCCU1", "EUR", "SMPFIFCCO1", "DE", "SMPFIFCCN1", "84821010", "SMPFIFCCQ2", "", "SMPFIFCCQ3", "" }));

            Assert.Equal("", Dbf.Read(ordner + "versandret.dbf").Single()["ERRMESS"]);
            Assert.Equal(new[] { "10" }, Gesendet(ordner, "CN22ContentQuantity"));
        }

        [Fact]
        public void ShipPaketformularOhneBildSchreibtDieSendung()
        {
            var ordner = ProgramRunner.NewFolder();
            // With SMPAOUCI set to J on package 1, form code 02 is reported without an image, the
            // form file is FG plus the tracking number from index 10, and the invoice PDF is still
            // written.
            Assert.Empty(Versand(ordner, paket: new[] { "SMPAOUCI", "J" }));

            var zeile = Dbf.Read(ordner + "versandret.dbf").Single();
            var pakete = Dbf.Read(ordner + "paketret.dbf");
            Assert.Equal(new[] { "", zeile["RESRSN"] + "FO.PDF" }, new[] { zeile["ERRMESS"], zeile["RESRFOIMFG"] });
            Assert.Equal(2, pakete.Count);
            Assert.Equal(new[] { "02", "Package Form", "", "FG" + pakete[0]["RESRPRTN"].Substring(10) },
                new[] { "RESRPRFOC", "RESRPRFOD", "RESRPRFIG", "RESRPRFFG" }.Select(f => pakete[0][f]));
        }

        [Fact]
        public void ShipSendetBewegungsreferenzUndEinzelneOptionen()
        {
            var ordner = ProgramRunner.NewFolder();
            // An empty SMPFIFFT overrides 01; the movement reference must go out unchanged and
            // SMPFHFP = J must yield exactly one HoldForPickupIndicator.
            Assert.Empty(Versand(ordner, mehr: new[] { "SMPFIFFT", "", "SMMR", "25DE123456789012A1", "SMPFHFP", "J" }));

            Assert.Equal("", Dbf.Read(ordner + "versandret.dbf").Single()["ERRMESS"]);
            Assert.Equal(new[] { "25DE123456789012A1" }, Gesendet(ordner, "MovementReferenceNumber"));
            Assert.Single(Gesendet(ordner, "HoldForPickupIndicator"));
        }

        [Fact]
        public void ShipSendetNachnahmeNurMitInkassoart()
        {
            var ordner = ProgramRunner.NewFolder();
            // Without SMPFCOFC the amount is sent only as InvoiceLineTotal, with no COD element,
            // an empty RESRSCACCO and the total still 28.24.
            Assert.Empty(Versand(ordner, mehr: new[] { "SMPFILCC", "EUR", "SMPFILMV", "170.00" }));
            Assert.Equal(new[] { "EUR170.00" }, Gesendet(ordner, "InvoiceLineTotal"));
            Assert.Empty(Gesendet(ordner, "COD"));
            Assert.Equal(new[] { "", "28.24" }, new[] { "RESRSCACCO", "RESRSCTOMV" }.Select(f => Dbf.Read(ordner + "versandret.dbf").Single()[f]));

            ordner = ProgramRunner.NewFolder();
            // Adding SMPFCOFC 0 puts that 0 ahead of currency and amount in COD and sets
            // RESRSCACCO to 500.
            Assert.Empty(Versand(ordner, mehr: new[] { "SMPFILCC", "EUR", "SMPFILMV", "170.00", "SMPFCOFC", "0" }));
            Assert.Equal(new[] { "0EUR170.00" }, Gesendet(ordner, "COD"));
            Assert.Equal("500", Dbf.Read(ordner + "versandret.dbf").Single()["RESRSCACCO"]);
        }
    }
}
