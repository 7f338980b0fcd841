/*
 * Runs the FedexRateService program in RATESERVICE mode against the rate endpoint at StandIn.Url,
 * then checks the rate row it writes and the request trace sendRateV28.xml. Uebergabe turns a
 * name-to-value map into a one-row transfer table holding every field the job reads, leaving
 * absent names null. Sendung supplies a two-package shipment that later tests extend or trim.
 * Comments beside the expected amounts trace how the sums fit together.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BackEnd.Tests.Helpers;
using Xunit;

namespace BackEnd.Tests
{
    public class FedexRateServiceTests
    {
        /// <summary>
        /// Character fields, each created as C 30.
        /// </summary>
        private static readonly string[] Zeichen = ("A_KEY A_PASSWORD A_ACCOUNT A_METER TRANS_ID DROPOFF SERVICE PACKAGE T_UNITS INS_CURR " +
            "S_ACCOUNT S_NAME S_TITLE S_COMPANY S_PHONE S_FAX S_EMAIL S_STREET1 S_STREET2 S_CITY S_ZIP S_STATE S_COUNTRY " +
            "R_ACCOUNT R_NAME R_TITLE R_COMPANY R_PHONE R_FAX R_EMAIL R_STREET1 R_STREET2 R_CITY R_ZIP R_STATE R_COUNTRY " +
            "SC_PAYMENT SC_PAY_ACC SC_PAY_COU SSREMPM SSREMRECT1 SSREMRECM1 SSREMRECF1 SSREMRECL1 SSREMRECT2 SSREMRECM2 SSREMRECF2 SSREMRECL2 " +
            "SSRDIPC SSRDIUNITS EF_SHIP_L EF_BOOKING DP_PAY_ACC DP_PAY_COU DOC_CONT CV_CURR LABELFORM LABELSTTYP RATEREQTYP " +
            "RP_UNIT RP_DIMU ITEM_DESC REFERENCE SPSR_TYPE SPSR_DGDA ICE_UNITS ISV_CURR C01_DESCR C01_COUNT C01_HC C01_W_UNIT C01_UNITS C01_UNCUR C01_CUVAL").Split(' ');

        /// <summary>
        /// Numeric fields, each created as N 10 2.
        /// </summary>
        private static readonly string[] Zahlen = ("T_VALUE INS_AMOUNT SSREMRECCO SSRDIVALUE CV_AMOUNT PACKCOUNT RP_SEQ RP_VALUE RP_DIML RP_DIMW RP_DIMH " +
            "ICE_VALUE ISV_AMOUNT C01_NOP C01_W_VAL C01_QUANT C01_UNAM C01_CUAM").Split(' ');

        /// <summary>
        /// Logical fields; a test switches one on by putting true into the map.
        /// </summary>
        private static readonly string[] Logisch = "SSREMAIL SSRCOD SSRBROKER SSREMRECS1 SSREMRECD1 SSREMRECE1 SSREMRECS2 SSREMRECD2 SSREMRECE2 SPSR_CAIR".Split(' ');

        /// <summary>Transfer table with every field the job reads, filled from the given values; the return table empty.</summary>
        private static string Uebergabe(Dictionary<string, object> werte)
        {
            var pfad = ProgramRunner.NewFolder();
            // C01_NAME to C30_NAME are generated, not listed, and sit between the character and
            // numeric groups.
            var namen = Enumerable.Range(1, 30).Select(i => "C" + i.ToString("00") + "_NAME").ToArray();
            var felder = Zeichen.Concat(namen).Select(f => f + " C 30").Concat(Zahlen.Select(f => f + " N 10 2")).Concat(Logisch.Select(f => f + " L")).ToArray();
            // The record follows the same order as felder, so value i lands in field i; names not
            // in the map become null.
            var satz = Zeichen.Concat(namen).Concat(Zahlen).Concat(Logisch).Select(f => werte.ContainsKey(f) ? werte[f] : null).ToArray();
            Dbf.Create(pfad + "rateueb.dbf", felder, satz);
            // The return table gets no rows; the job appends one per run.
            Dbf.Create(pfad + "rateret.dbf", new[] { "RETWERT1 C 254", "TRANSID C 30", "ERRORLEVEL C 1", "SERVICETYP C 30", "CODE C 10", "RATETYPE C 30",
                "CURRENCY C 3", "BASECHARGE N 10 2", "FREIGHTDIS N 10 2", "NETFREIGHT N 10 2", "SURCHARGES N 10 2", "FEDCHARGE N 10 2", "TOTALBUNIT C 2",
                "TOTALBVAL N 10 1", "FUEL N 10 2", "ALERT N 10 2", "SURDRYICE N 10 2", "SURCHOTHER N 10 2", "ERRORCODE C 10", "FILE C 20" });
            return pfad;
        }

        private static Dictionary<string, object> Sendung()
        {
            return new Dictionary<string, object>
            {
                { "A_KEY", "K7Q2" }, { "A_PASSWORD", "geheim" }, { "A_ACCOUNT", "510087020" }, { "A_METER", "118745" }, { "TRANS_ID", "R-4711" },
                { "SERVICE", "INTERNATIONAL_PRIORITY" }, { "PACKAGE", "YOUR_PACKAGING" }, { "T_VALUE", 12.5 }, { "T_UNITS", "KG" },
                { "S_ACCOUNT", "510087020" }, { "S_COUNTRY", "DE" }, { "S_CITY", "Bonn" }, { "R_COUNTRY", "CH" }, { "R_CITY", "Basel" },
                { "RATEREQTYP", "LIST" }, { "PACKCOUNT", 2 }, { "RP_SEQ", 1 }, { "RP_VALUE", 6 }, { "RP_UNIT", "KG" },
                { "RP_DIML", 40 }, { "RP_DIMW", 30 }, { "RP_DIMH", 20 }, { "RP_DIMU", "CM" }, { "SPSR_TYPE", "PRIORITY_ALERT" },
                { "ISV_AMOUNT", 300 }, { "ISV_CURR", "EUR" }, { "C01_NAME", "Ventile" }, { "C01_CUAM", 500 }, { "C01_CUVAL", "EUR" },
            };
        }

        [Fact]
        public void SchreibtTarifeZweierPackstuecke()
        {
            var pfad = Uebergabe(Sendung());

            var boxes = ProgramRunner.Run("FedexRateService", "rateueb.dbf", "rateret.dbf", pfad, pfad, "RATESERVICE", StandIn.Url + "fedex/rate");

            Assert.Empty(boxes);
            // The 300 from ISV_AMOUNT is sent with two decimals.
            Assert.Contains("<Amount>300.00</Amount>", File.ReadAllText(pfad + "sendRateV28.xml"));
            Assert.True(File.Exists(pfad + "ReturnRateV28.xml"));
            var zeile = Assert.Single(Dbf.Read(pfad + "rateret.dbf"));
            Assert.Equal("S", zeile["ERRORLEVEL"]);
            Assert.Equal("R-4711", zeile["TRANSID"]);
            Assert.Equal("INTERNATIONAL_PRIORITY", zeile["SERVICETYP"]);
            Assert.Equal("IP", zeile["CODE"]);
            Assert.Equal("PAYOR_ACCOUNT_SHIPMENT", zeile["RATETYPE"]);
            Assert.Equal("EUR", zeile["CURRENCY"]);
            // (2 packages x 30.00 + 12.5 kg x 7.40) x 1.35 within Europe, 12 % account discount
            Assert.Equal("205.88", zeile["BASECHARGE"]);
            // Traced: 60.00 + 92.50 = 152.50, times 1.35 is 205.875, stored as 205.88; 12 % of
            // that is 24.71, and 205.88 − 24.71 = 181.17.
            Assert.Equal("24.71", zeile["FREIGHTDIS"]);
            Assert.Equal("181.17", zeile["NETFREIGHT"]);
            Assert.Equal("38.95", zeile["FUEL"]);
            Assert.Equal("42.00", zeile["ALERT"]);
            // insured value 3.00, clearance 2.30 and 19 % tax 50.81
            Assert.Equal("56.11", zeile["SURCHOTHER"]);
            // The total adds up as 181.17 + 38.95 + 42.00 + 56.11 = 318.23; the 50.81 tax is 19 %
            // of 267.42, the sum of net freight, fuel, alert, 3.00 and 2.30.
            Assert.Equal("318.23", zeile["FEDCHARGE"]);
            Assert.Equal("KG", zeile["TOTALBUNIT"]);
            Assert.Equal("12.5", zeile["TOTALBVAL"]);
        }

        [Fact]
        public void SendetVersicherungswertDerSendungUndZahlungsartDerZoelle()
        {
            var werte = Sendung();
            // A shipment insured value is added on top of the values from Sendung.
            werte.Add("INS_AMOUNT", 700);
            werte.Add("INS_CURR", "EUR");
            var pfad = Uebergabe(werte);

            ProgramRunner.Run("FedexRateService", "rateueb.dbf", "rateret.dbf", pfad, pfad, "RATESERVICE", StandIn.Url + "fedex/rate");

            Assert.Contains("<PaymentType>SENDER</PaymentType>", File.ReadAllText(pfad + "sendRateV28.xml"));
            var zeile = Assert.Single(Dbf.Read(pfad + "rateret.dbf"));
            // insured value 1 % of 700.00 + 300.00, clearance 2.30 and 19 % tax 52.14
            Assert.Equal("64.44", zeile["SURCHOTHER"]);
            // Only the surcharge moves: 318.23 − 56.11 + 64.44 = 326.56, and the tax base grows by
            // the extra 7.00 to 274.42.
            Assert.Equal("326.56", zeile["FEDCHARGE"]);
        }

        [Fact]
        public void FordertNachnahmeOhneEmailEmpfaengerAn()
        {
            var werte = Sendung();
            // Cash on delivery is switched on while SSREMAIL stays null, so no e-mail recipient is
            // set.
            werte.Add("SSRCOD", true);
            var pfad = Uebergabe(werte);

            ProgramRunner.Run("FedexRateService", "rateueb.dbf", "rateret.dbf", pfad, pfad, "RATESERVICE", StandIn.Url + "fedex/rate");

            // The request must name the special service, and the run must still succeed.
            Assert.Contains("<SpecialServiceTypes>COD</SpecialServiceTypes>", File.ReadAllText(pfad + "sendRateV28.xml"));
            Assert.Equal("S", Assert.Single(Dbf.Read(pfad + "rateret.dbf"))["ERRORLEVEL"]);
        }

        [Fact]
        public void SchreibtFehlerzeileOhneZugangsdaten()
        {
            var werte = Sendung();
            // Removing the key leaves A_KEY null in the table.
            werte.Remove("A_KEY");
            var pfad = Uebergabe(werte);

            var boxes = ProgramRunner.Run("FedexRateService", "rateueb.dbf", "rateret.dbf", pfad, pfad, "RATESERVICE", StandIn.Url + "fedex/rate");

            Assert.Empty(boxes);
            var zeile = Assert.Single(Dbf.Read(pfad + "rateret.dbf"));
            Assert.Equal("Authentication Failed", zeile["RETWERT1"]);
            Assert.Equal("1000", zeile["ERRORCODE"]);
            // No charge is written, so the numeric field reads back as an empty string.
            Assert.Equal("", zeile["FEDCHARGE"]);
        }
    }
}
