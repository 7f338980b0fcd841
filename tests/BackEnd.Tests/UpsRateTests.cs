/*
 * Runs the UpsService program in its RATESERVICE and TIMEINTRANSITSERVICE modes against
 * StandIn.Url and checks the dBase tables it fills. Rate and TimeInTransit create input tables
 * (one shipment row, plus package rows for rating) and return tables with fields but no rows. They
 * then run the program and hand back the folder or the single result row. Felder builds the field
 * specs from the name lists. Zeile turns "NAME=value" strings into a record aligned with an import
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BackEnd.Tests.Helpers;
using Xunit;

namespace BackEnd.Tests
{
    public class UpsRateTests
    {
        /// <summary>
        /// Passed as the licence argument to every run.
        /// </summary>
        private const string Lizenz = "0A1B2C3D4E5F6G7H";

        /// <summary>
        /// The import lists contain no "{n}", so Zeile and Felder give them the same field order.
        /// </summary>
        private const string RateImport = "RETRCC PTCO PTDE CCCO CCDE SSNA SSSN SSADAL SSADAL2 SSADAL3 SSADCI SSADSP SSADPC SSADCC STNA STADAL STADAL2 STADAL3 STADCI STADSP STADPC STADCC SFNA SFADAL SFADAL2 SFADAL3 SFADCI SFADSP SFADPC SFADCC SPITYCO SPITYDE SPIAN SPIADCC SPIADPC SSECO SSEDE SSICO SSIDE SAAAL SAAL2 SAAL3 SAACI SAASP SAAPC SAACC SANA SNP SSOSP SSOSD SSOOSP SSOOSM SSOCF SSOCAC SSOCAM SSODCDT SSORD SSOCI SSOCO SSOPOL SSOPOH SSODOL SSODOD SSORAAB SSORADS SSORAPI SSORAPL SSORASE SSORASP SSORATO SSOSE SSOCR SSOICCO SSOICDE SSORSCO SSORSDE SSRNR SSRFS SSRRC SILCC SILMV";
        /// <summary>
        /// Each "{n}" name stands for nine fields numbered 1 to 9, as Felder expands them.
        /// </summary>
        private const string RateExport = "RERSC RERSD REALCO{n} REALDE{n} RETRCC RSSC RSSD RSRC RSRACO{n} RSRADE{n} RSBWUC RSBWUD RSBWW RSTCCC RSTCMC RSACCO{n} RSACDE{n} RSACCC{n} RSACMC{n} RSACST{n} RSSCCO{n} RSSCDE{n} RSSCCC{n} RSSCMC{n} RSSCST{n} RSFRTCGC RSFRTCGM RSFRTCDC RSFRTCDM RSFRTCDP RSFRTCNC RSFRTCNM RSSOCC RSSOMV RSTCCCO RSTCMVA RSNCTCCC RSNCTCMV RSNCACCO{n} RSNCACDE{n} RSNCACCC{n} RSNCACMV{n} RSNCACST{n} RSNCSCCO{n} RSNCSCDE{n} RSNCSCCC{n} RSNCSCMV{n} RSNCSCST{n} RSNCTOCC RSNCTOMV RSGDBD RSGDDB ERRMESS";
        private const string PaketImport = "SPAPTCO SPAPTDE SPADIUMCO SPADIUMDE SPADILE SPADIWI SPADIHE SPAPWUMCO SPAPWUMDE SPAPWWE SPACOFC SPACONMPC SPACONMSC SPALP SPAPODCD SPAPODCC SPAPODCCC SPAPODCCM SPAPODVCC SPAPODVCM SPAPOSDCC SPAPOSDCM SPAPOIBC SPAPOIEC SPAPOTTC SPAPOIBM SPAPOIEM SPAPOTTM SPAPOPCI SPAPODWUC SPAPODWUD SPAPODWW SPAPODM SPAPODA SPAPODR SPAAH";
        private const string PaketExport = "RSRPACCO1 RSRPACCO2 RSRPACCO3 RSRPACDE1 RSRPACDE2 RSRPACDE3 RSRPTCCC RSRPTCDE RSRPSCCC RSRPSCDE RSRPTOCC RSRPTOMV RSRPWE RSRPBWUC RSRPBWUD RSRPBWW";
        private const string TransitImport = "RETRCC TTSFADTO TTSFADCI TTSFADSP TTSFADCC TTSFADPC TTSTADTO TTSTADCI TTSTADSP TTSTADCC TTSTADPC TTPIDA TTPITI TTSWCO TTSWDE TTSWWE TTTP TTILCC TTILMV TTBT TTML";
        private const string TransitExport = "RERSC RERSD REALCO{n} REALDE{n} RETRCC RETRSFTO RETRSFCI RETRSFPC RETRSFCC RETRSFCO RETRSFPO RETRSTTO RETRSTCI RETRSTPC RETRSTCC RETRSTCO RETRSTPO RETRPD RETRSWCO RETRSWDE RETRSWWE RETRILCC RETRILMV RETRBT RETRMX RETRSS{n}CO RETRSS{n}DE RETRSS{n}GI RETRSS{n}DI RETRSS{n}ARD RETRSS{n}ART RETRSS{n}BD RETRSS{n}PUD RETRSS{n}PUT RETRSS{n}DW RETRSS{n}CC RETRSS{n}DC RETRSS{n}HC RETRSS{n}RD RETRSS{n}TT RETRSS{n}SD RETRSS{n}SDD RETRAD RETRDI RECRSFTO RECRSFCI RECRSFPC RECRSFCC RECRSFPOL RECRSFPOH RECRSTTO RECRSTCI RECRSTPC RECRSTCC RECRSTPOL RECRSTPOH ERRMESS";

        // Shipment Hamburg -> Zurich as UPS Saver, customer classification, Saturday delivery and negotiated rates
        private static readonly string[] Sendung =
        {
            "RETRCC=Auftrag 4711", "CCCO=00", "CCDE=Rates Associated with Shipper Number", "SSNA=Muster GmbH", "SSSN=A12B34",
            "SSADAL=Hafenstrasse 1", "SSADCI=Hamburg", "SSADPC=20457", "SSADCC=DE", "STNA=Beispiel AG", "STADAL=Bahnhofstrasse 2",
            "STADCI=Zuerich", "STADPC=8001", "STADCC=CH", "SSECO=65", "SSEDE=UPS Saver", "SSOSD=1", "SSRNR=1",
        };

        /// <summary>
        /// These are the default packages. Only the second carries SPAPOD fields, and the rate
        /// result reports "DRY ICE" only for it.
        /// </summary>
        private static readonly string[][] Pakete =
        {
            new[] { "SPAPTCO=02", "SPADIUMCO=CM", "SPADILE=40", "SPADIWI=30", "SPADIHE=20", "SPAPWUMCO=KGS", "SPAPWWE=5" },
            new[] { "SPAPTCO=02", "SPADIUMCO=CM", "SPADILE=50", "SPADIWI=40", "SPADIHE=30", "SPAPWUMCO=KGS", "SPAPWWE=2", "SPAPODWUC=KGS", "SPAPODWW=1.5", "SPAPODR=CFR" },
        };

        [Fact]
        public void RateServiceSchreibtSendungUndPakete()
        {
            var ordner = Rate(Sendung, Lizenz);

            var zeile = Assert.Single(Dbf.Read(ordner + "rateret.dbf"));
            Assert.Equal("1", zeile["RERSC"]);
            Assert.Equal("Auftrag 4711", zeile["RETRCC"]);
            Assert.Equal("65", zeile["RSSC"]);
            // 5 kg, and 12 kg from 50 x 40 x 30 cm; Saver abroad (22 + 4 per kg) x 1.5
            Assert.Equal("17.0", zeile["RSBWW"]);
            // Each package costs (22 + 4 × kg) × 1.5: 42 × 1.5 = 63.00 for 5 kg and 70 × 1.5 =
            // 105.00 for 12 kg, 168.00 in all.
            Assert.Equal("168.00", zeile["RSTCMC"]);
            Assert.Equal("375", zeile["RSSCCO1"]);
            Assert.Equal("20.16", zeile["RSSCMC1"]);
            Assert.Equal("SATURDAY DELIVERY", zeile["RSACDE1"]);
            Assert.Equal("35.00", zeile["RSSOMV"]);
            // 168.00 plus the service option 20.16 plus 35.00 gives 223.16.
            Assert.Equal("223.16", zeile["RSTCMVA"]);
            Assert.Equal("189.56", zeile["RSNCTOMV"]);
            Assert.Equal("2", zeile["RSGDBD"]);
            // Spaces and line breaks are removed first, so the check does not depend on how the
            // request XML is indented.
            Assert.Contains("<CustomerClassification><Code>00</Code>", File.ReadAllText(ordner + "RateRequestSend.xml").Replace(" ", "").Replace("\r", "").Replace("\n", ""));

            var pakete = Dbf.Read(ordner + "ratepakret.dbf");
            Assert.Equal(new[] { "63.00", "105.00" }, pakete.Select(p => p["RSRPTCDE"]));
            Assert.Equal(new[] { "5.0", "12.0" }, pakete.Select(p => p["RSRPBWW"]));
            Assert.Equal(new[] { "", "DRY ICE" }, pakete.Select(p => p["RSRPACDE1"]));
        }

        [Fact]
        public void RateServiceSchreibtFehlerZeile()
        {
            // Only the service code changes, to 99, and the service rejects it for this route.
            var ordner = Rate(Sendung.Select(f => f == "SSECO=65" ? "SSECO=99" : f).ToArray(), Lizenz);

            var zeile = Assert.Single(Dbf.Read(ordner + "rateret.dbf"));
            Assert.Equal("Hard111210The requested service is unavailable between the selected locations.", zeile["ERRMESS"]);
            Assert.Equal("", zeile["RERSC"]);
            // After the fault no package row is written.
            Assert.Empty(Dbf.Read(ordner + "ratepakret.dbf"));
            Assert.True(File.Exists(ordner + "ErrorHandler.log"));
        }

        [Fact]
        public void RateServiceOhneRechnungsbetragUndPaketOptionOhneTrockeneis()
        {
            // Invoice currency without an amount, and the SPAPOPCI option on a package without dry ice
            var ordner = Rate(Sendung.Concat(new[] { "SILCC=EUR" }).ToArray(), Lizenz,
                new[] { Pakete[0].Concat(new[] { "SPAPOPCI=1" }).ToArray(), Pakete[1] });

            var zeile = Assert.Single(Dbf.Read(ordner + "rateret.dbf"));
            Assert.Equal("", zeile["ERRMESS"]);
            // The total matches the base case, so neither the bare currency nor SPAPOPCI changes
            // the charges.
            Assert.Equal("223.16", zeile["RSTCMVA"]);
            var gesendet = File.ReadAllText(ordner + "RateRequestSend.xml");
            // A currency without an amount must produce no InvoiceLineTotal element in the
            // request.
            Assert.DoesNotContain("InvoiceLineTotal", gesendet);
            Assert.Equal(new[] { "", "DRY ICE" }, Dbf.Read(ordner + "ratepakret.dbf").Select(p => p["RSRPACDE1"]));
        }

        [Fact]
        public void TimeInTransitSchreibtDienste()
        {
            // Friday pickup from Frankfurt to Zurich
            var zeile = TimeInTransit("TTSFADCI=Frankfurt", "TTSFADPC=60311", "TTSFADCC=DE", "TTSTADCI=Zuerich", "TTSTADPC=8001",
                "TTSTADCC=CH", "TTPIDA=20250606", "TTSWCO=KGS", "TTSWWE=5", "TTTP=1", "TTILCC=EUR", "TTILMV=200");

            Assert.Equal("1", zeile["RERSC"]);
            Assert.Equal("SWITZERLAND", zeile["RETRSTCO"]);
            Assert.Equal("5", zeile["RETRSWWE"]);
            // RETRSS1 is the first service set in the result, and the higher numbers follow in
            // order.
            Assert.Equal("23", zeile["RETRSS1CO"]);
            Assert.Equal("1", zeile["RETRSS1GI"]);
            Assert.Equal("20250609", zeile["RETRSS1ARD"]);
            Assert.Equal("MON", zeile["RETRSS1DW"]);
            Assert.Equal("2", zeile["RETRSS1RD"]);
            Assert.Equal("UPS STANDARD", zeile["RETRSS5DE"]);
            Assert.Equal("20250611", zeile["RETRSS5ARD"]);
            Assert.Equal("Delivery time is not guaranteed.", zeile["RETRSS5DI"]);
            // Only five service sets come back, so the sixth stays blank.
            Assert.Equal("", zeile["RETRSS6CO"]);
            Assert.Equal("00", zeile["RETRAD"]);
        }

        [Fact]
        public void TimeInTransitInlandOhneGewichtUndRechnung()
        {
            // Frankfurt -> Berlin needs neither weight nor invoice total
            var zeile = TimeInTransit("TTSFADCI=Frankfurt", "TTSFADPC=60311", "TTSFADCC=DE", "TTSTADCI=Berlin", "TTSTADPC=10115",
                "TTSTADCC=DE", "TTPIDA=20250606", "TTTP=1");

            Assert.Equal("1", zeile["RERSC"]);
            Assert.Equal("", zeile["ERRMESS"]);
            // No invoice fields are given, and RETRILCC comes back blank.
            Assert.Equal("", zeile["RETRILCC"]);
            Assert.Equal("25", zeile["RETRSS4CO"]);
            Assert.Equal("20250610", zeile["RETRSS4ARD"]);
        }

        [Fact]
        public void TimeInTransitOhneRechnungsbetragSchreibtFehlerZeile()
        {
            var zeile = TimeInTransit("TTSFADCI=Frankfurt", "TTSFADPC=60311", "TTSFADCC=DE", "TTSTADCI=Zuerich", "TTSTADPC=8001",
                "TTSTADCC=CH", "TTPIDA=20250606", "TTSWCO=KGS", "TTSWWE=5", "TTTP=1", "TTILCC=EUR");

            // This is the same route as the first transit test without TTILMV, and a currency
            // without an amount is rejected.
            Assert.Equal("Hard270033Shipment weight and invoice line total are required for international shipments.", zeile["ERRMESS"]);
            Assert.Equal("", zeile["RERSC"]);
        }

        [Fact]
        public void TimeInTransitSchreibtKandidaten()
        {
            // No destination postal code is given, so the service answers with address candidates
            // instead of services.
            var zeile = TimeInTransit("TTSFADCI=Zuerich", "TTSFADPC=8001", "TTSFADCC=CH", "TTSTADCI=Frankfurt", "TTSTADCC=DE",
                "TTPIDA=20250606", "TTSWCO=KGS", "TTSWWE=5", "TTTP=1");

            Assert.Equal("ZUERICH", zeile["RECRSFCI"]);
            Assert.Equal("8001", zeile["RECRSFPOL"]);
            Assert.Equal("FRANKFURT AM MAIN", zeile["RECRSTTO"]);
            Assert.Equal("60306", zeile["RECRSTPOL"]);
            // The candidate carries a postal code range, low and high.
            Assert.Equal("60599", zeile["RECRSTPOH"]);
            Assert.Equal("", zeile["RETRSS1CO"]);
        }

        /// <summary>
        /// Creates the four tables and runs RATESERVICE with table names relative to the folder; no
        /// box may appear. The folder is returned for reading the results.
        /// </summary>
        private static string Rate(string[] sendung, string lizenz, string[][] pakete = null)
        {
            var ordner = ProgramRunner.NewFolder();
            Dbf.Create(ordner + "rate.dbf", Felder(RateImport), Zeile(RateImport, sendung));
            // Without an explicit list the two default packages are used, one row each.
            Dbf.Create(ordner + "ratepak.dbf", Felder(PaketImport), (pakete ?? Pakete).Select(p => Zeile(PaketImport, p)).ToArray());
            // The return tables start with fields and no rows.
            Dbf.Create(ordner + "rateret.dbf", Felder(RateExport));
            Dbf.Create(ordner + "ratepakret.dbf", Felder(PaketExport));

            Assert.Empty(ProgramRunner.Run("UpsService", "RATESERVICE", StandIn.Url + "ups/rate", ordner, "rate.dbf", "rateret.dbf",
                lizenz, "kunde", "geheim", "-", "-", "-", "ratepak.dbf", "ratepakret.dbf"));
            return ordner;
        }

        private static Dictionary<string, string> TimeInTransit(params string[] werte)
        {
            var ordner = ProgramRunner.NewFolder();
            Dbf.Create(ordner + "transit.dbf", Felder(TransitImport), Zeile(TransitImport, werte));
            Dbf.Create(ordner + "transitret.dbf", Felder(TransitExport));

            Assert.Empty(ProgramRunner.Run("UpsService", "TIMEINTRANSITSERVICE", StandIn.Url + "ups/timeintransit", ordner, "transit.dbf", "transitret.dbf",
                Lizenz, "kunde", "geheim"));
            return Assert.Single(Dbf.Read(ordner + "transitret.dbf"));
        }

        /// <summary>Character fields for the names; "{n}" stands for 1 to 9.</summary>
        private static string[] Felder(string namen)
        {
            // Example: "REALCO{n}" becomes REALCO1 to REALCO9. Every field is "C 60" except
            // ERRMESS, which is "C 254".
            return namen.Split(' ')
                .SelectMany(n => n.Contains("{n}") ? Enumerable.Range(1, 9).Select(i => n.Replace("{n}", i.ToString())) : new[] { n })
                .Select(n => n + " C " + (n == "ERRMESS" ? 254 : 60)).ToArray();
        }

        /// <summary>A record with the given "NAME=value" pairs, the other fields blank.</summary>
        private static object[] Zeile(string namen, string[] werte)
        {
            // Splits on '=': a duplicate name makes ToDictionary throw, and a value keeps only the
            // text before a second '='.
            var belegt = werte.Select(w => w.Split('=')).ToDictionary(w => w[0], w => w[1]);
            // Names missing from werte give null, which Dbf writes as blanks. Names in werte that
            // the list lacks are dropped.
            return namen.Split(' ').Select(n => belegt.ContainsKey(n) ? belegt[n] : (object)null).ToArray();
        }
    }
}
