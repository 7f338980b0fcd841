/*
 * Runs the EvvClient6 program in-process through ProgramRunner against the receipt service at
 * StandIn.Url. It checks the files the program writes into a fresh folder and the message boxes it
 * would show. Each test builds the program's 17 positional arguments with Args, choosing the mode
 * (Liste, EVVLISTE, EVVCHECK), the input file and the certificate check, and then reads the
 * request, receipt, report and error files back. The constructor must run before each test,
 * because the program looks for its key store, CA certificate and CRL beside itself and in the
 * working folder. GesperrterBeleg adds a second CA certificate and CRL there for the revocation
 * case.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using BackEnd.Tests.Helpers;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;

namespace BackEnd.Tests
{
    public class EvvClient6Tests
    {
        // The program reads the client PFX, the CA certificate and the CRL from its own folder, which in-process is
        // the test host's; the stand-in's files are placed there. The PFX is checked in the working folder, so it goes
        // there too. Its password is "abcd"; the program drops index 2-3.
        public EvvClient6Tests()
        {
            foreach (var name in new[] { "client.pfx", "ca.cer", "ca.crl" })
            {
                // Overwrite is on because xUnit creates a new class instance for every test, so
                // this copy runs again each time and must replace what an earlier test left.
                File.Copy(Path.Combine(AppContext.BaseDirectory, "files", "edec", name), Path.Combine(Application.StartupPath, name), true);
            }
            File.Copy(Path.Combine(AppContext.BaseDirectory, "files", "edec", "client.pfx"), Path.Combine(Environment.CurrentDirectory, "client.pfx"), true);
        }

        /// <summary>
        /// Built from the current StandIn.Url on each call, so Beleg and Args post to the same
        /// receipt path.
        /// </summary>
        private static string Url
        {
            get { return StandIn.Url + "edec/receipt/v1"; }
        }

        /// <summary>
        /// Positions matter: 0 URL, 1 key store, 2 password, 3 output folder, 4 and 5 date range, 6
        /// mode, 7 account number, 8 trader number, 9 document type, 10 input file, 14 certificate
        /// check, 15 and 16 CA certificate and CRL, and 11 to 13 are "-" here. Tests patch single
        /// slots by these indices.
        /// </summary>
        private static string[] Args(string folder, string art, string von, string bis, string typ, string datei, string pruefung)
        {
            return new[] { Url, "client.pfx", "abXXcd", folder, von, bis, art, "456789", "CHE-123.456.789", typ, datei, "-", "-", "-", pruefung, "ca.cer", "ca.crl" };
        }

        [Fact]
        public void ListeSchreibtAnfrageUndListe()
        {
            var folder = ProgramRunner.NewFolder();

            // Dates go in as dd.MM.yyyy, and the request written below must show them as
            // yyyy-MM-dd inside dateRange, after the account number from slot 7.
            var boxes = ProgramRunner.Run("EvvClient6", Args(folder, "Liste", "01.11.2026", "30.11.2026", "taxationDecisionVAT", "-", "-"));

            // An empty list means the program raised no message box, so neither arguments nor
            // files were rejected.
            Assert.Empty(boxes);
            var anfrage = File.ReadAllText(folder + "evvListeAnfrage.xml");
            Assert.Contains("<v3:role>1</v3:role><v3:accountNumber>456789</v3:accountNumber><v3:dateRange><v3:startDate>2026-11-01</v3:startDate><v3:endDate>2026-11-30</v3:endDate>", anfrage);
            var liste = File.ReadAllText(folder + "evvListe.xml");
            // StartsWith and EndsWith pin that the list file holds the whole ReceiptListType, with
            // the XML declaration directly before the root and nothing after it.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?><ReceiptListType", liste);
            Assert.Contains("<numberOfReceipts>5</numberOfReceipts>", liste);
            Assert.Contains("<customsDeclarationNumber>26CHIM4567891129</customsDeclarationNumber>", liste);
            Assert.EndsWith("</receiptInformation></ReceiptListType>", liste);
        }

        [Fact]
        public void EvvListeSchreibtBelegePruefberichtUndFehler()
        {
            var folder = ProgramRunner.NewFolder();
            // Three documents: a VAT decision with no version, a duties decision for the same
            // number with version 1, and one under a different number that the service answers
            // with a SOAP fault.
            File.WriteAllText(folder + "docs.xml", "<Docs>"
                + "<Doc><DocNumber>26CHIM4567891201</DocNumber><DocType>taxationDecisionVAT</DocType></Doc>"
                + "<Doc><DocNumber>26CHIM4567891201</DocNumber><DocType>taxationDecisionCustomsDuties</DocType><DocVersion>1</DocVersion></Doc>"
                + "<Doc><DocNumber>26CHEX4567891201</DocNumber><DocType>taxationDecisionVAT</DocType></Doc></Docs>");

            var boxes = ProgramRunner.Run("EvvClient6", Args(folder, "EVVLISTE", "-", "-", "taxationDecisionVAT", "docs.xml", "true"));

            Assert.Empty(boxes);
            // Names are evv, the number, a type suffix and a version; the VAT decision, given no
            // DocVersion, is stored with version 2.
            Assert.StartsWith("<taxationDecisionVAT><documentInformation>", File.ReadAllText(folder + "evv26CHIM4567891201_VVM_2.xml"));
            // The evvGesamt file keeps the whole signed response including the security token,
            // while the plain evv file starts at the decision element; the .txt report exists
            // because slot 14 is true.
            Assert.Contains("<wsse:BinarySecurityToken", File.ReadAllText(folder + "evvGesamt26CHIM4567891201_VVM_2.xml"));
            var bericht = File.ReadAllText(folder + "evvGesamt26CHIM4567891201_VVM_2.xml.txt");
            Assert.Contains("documentNumber: 26CHIM4567891201", bericht);
            Assert.Contains("check certificate: OK", bericht);
            Assert.Contains("check signature: OK", bericht);
            Assert.Contains("<documentVersion>1</documentVersion>", File.ReadAllText(folder + "evv26CHIM4567891201_VVZ_1.xml"));
            Assert.True(File.Exists(folder + "evvGesamt26CHIM4567891201_VVZ_1.xml.txt"));
            Assert.Contains("<SOAP-ENV:Fault>", File.ReadAllText(folder + "evv26CHEX4567891201Error.xml"));
            // Traced: docs.xml, plus evv, evvGesamt and report for each of the two decisions, plus
            // one error file gives 1 + 3 + 3 + 1 = 8.
            Assert.Equal(8, Directory.GetFiles(folder).Length);

            // A service that cannot be reached: each document's error text goes to its error file, and the run goes on.
            var ohneDienst = ProgramRunner.NewFolder();
            File.WriteAllText(ohneDienst + "docs.xml", "<Docs><Doc><DocNumber>26CHIM4567891201</DocNumber><DocType>taxationDecisionVAT</DocType></Doc>"
                + "<Doc><DocNumber>26CHIM4567891208</DocNumber><DocType>taxationDecisionVAT</DocType></Doc></Docs>");
            var args = Args(ohneDienst, "EVVLISTE", "-", "-", "taxationDecisionVAT", "docs.xml", "true");
            // Only the URL slot changes, so every other argument stays valid and the failure comes
            // from the connection alone.
            args[0] = "http://127.0.0.1:1/edec/receipt/v1";

            Assert.Empty(ProgramRunner.Run("EvvClient6", args));
            Assert.True(File.Exists(ohneDienst + "evv26CHIM4567891201Error.xml"));
            Assert.True(File.Exists(ohneDienst + "evv26CHIM4567891208Error.xml"));
            // docs.xml plus one error file per document gives 3.
            Assert.Equal(3, Directory.GetFiles(ohneDienst).Length);
        }

        [Fact]
        public void EvvCheckPrueftSignierteUndGeaenderteDatei()
        {
            var folder = ProgramRunner.NewFolder();
            var beleg = Beleg();
            File.WriteAllText(folder + "beleg.xml", beleg);
            // Changing one text node after signing must make the signature check fail.
            File.WriteAllText(folder + "geaendert.xml", beleg.Replace("<documentLanguage>de<", "<documentLanguage>fr<"));
            // GesperrterBeleg writes gesperrt-ca.cer and gesperrt-ca.crl as a side effect, so it
            // must run before the third program run.
            File.WriteAllText(folder + "gesperrt.xml", GesperrterBeleg(beleg));
            // The revoked copy is checked against its own CA pair in slots 15 and 16 instead of
            // ca.cer and ca.crl.
            var gesperrtArgs = Args(folder, "EVVCHECK", "-", "-", "-", "gesperrt.xml", "true");
            gesperrtArgs[15] = "gesperrt-ca.cer";
            gesperrtArgs[16] = "gesperrt-ca.crl";

            var boxes = ProgramRunner.Run("EvvClient6", Args(folder, "EVVCHECK", "-", "-", "-", "beleg.xml", "true"));
            boxes.AddRange(ProgramRunner.Run("EvvClient6", Args(folder, "EVVCHECK", "-", "-", "-", "geaendert.xml", "true")));
            // All three runs write their reports into the same folder, each under its input name
            // plus .txt.
            boxes.AddRange(ProgramRunner.Run("EvvClient6", gesperrtArgs));

            Assert.Empty(boxes);
            var bericht = File.ReadAllText(folder + "beleg.xml.txt");
            Assert.StartsWith("### --- START --- ####", bericht);
            Assert.Contains("documentType: taxationDecisionVAT", bericht);
            Assert.Contains("check certificate: OK", bericht);
            Assert.Contains("check signature: OK", bericht);
            Assert.Contains("check signature: Not OK", File.ReadAllText(folder + "geaendert.xml.txt"));
            var gesperrt = File.ReadAllText(folder + "gesperrt.xml.txt");
            // The revocation reason must follow on the line directly after Not OK.
            Assert.Contains("check certificate: Not OK" + Environment.NewLine + "Certificate revocation", gesperrt);
            // The swapped certificate carries the original public key, so the signature still
            // verifies; only the certificate check fails.
            Assert.Contains("check signature: OK", gesperrt);
        }

        [Fact]
        public void ZeigtFehlendeDateiUndFehlendesArgument()
        {
            var folder = ProgramRunner.NewFolder();

            var boxes = ProgramRunner.Run("EvvClient6", Args(folder, "EVVCHECK", "-", "-", "-", "fehlt.xml", "true"));
            // Take(14) drops the check flag and both CA slots, which must produce a usage error
            // naming the missing certificate check.
            boxes.AddRange(ProgramRunner.Run("EvvClient6", Args(folder, "EVVLISTE", "-", "-", "taxationDecisionVAT", "docs.xml", "true").Take(14).ToArray()));

            Assert.Equal(2, boxes.Count);
            // The box text is the mode title, the full input path and the message, joined by
            // Environment.NewLine.
            Assert.Equal("Evv Check 5: EVV Check" + Environment.NewLine + folder + "fehlt.xml" + Environment.NewLine + "Datei nicht gefunden!", boxes[0]);
            Assert.StartsWith("Fehler: ", boxes[1]);
            Assert.Contains("- Zertifikatsprüfung nicht angegeben", boxes[1]);
            // Neither failure may leave any file in the output folder.
            Assert.Empty(Directory.GetFiles(folder));
        }

        /// <summary>The receipt with its signer's key certified by a CA of the test's own, whose CRL lists that
        /// certificate as revoked; the CA's certificate and CRL go to the program folder as gesperrt-ca.cer and .crl.</summary>
        private static string GesperrterBeleg(string beleg)
        {
            var doc = new XmlDocument();
            doc.LoadXml(beleg);
            // The first token's text is the signer's base64 DER certificate; only its public key
            // is reused below.
            var token = doc.GetElementsByTagName("wsse:BinarySecurityToken")[0].InnerText;
            var keys = new RsaKeyPairGenerator();
            // A new 2048-bit RSA key is generated for the test CA on each call.
            keys.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            var caKey = keys.GenerateKeyPair();
            var ca = new X509Name("CN=Test CA");
            var caSignatur = new Asn1SignatureFactory("SHA256WithRSA", caKey.Private);
            // One V1 generator serves both certificates: first the CA's self-signed one with
            // serial 1, then the signer's with serial 2, keeping the issuer and the window from a
            // day back to a day ahead.
            var zertifikat = new X509V1CertificateGenerator();
            zertifikat.SetIssuerDN(ca);
            zertifikat.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            zertifikat.SetNotAfter(DateTime.UtcNow.AddDays(1));
            zertifikat.SetSubjectDN(ca);
            zertifikat.SetSerialNumber(BigInteger.One);
            zertifikat.SetPublicKey(caKey.Public);
            File.WriteAllBytes(Path.Combine(Application.StartupPath, "gesperrt-ca.cer"), zertifikat.Generate(caSignatur).GetEncoded());
            zertifikat.SetSubjectDN(new X509Name("CN=Test signer"));
            zertifikat.SetSerialNumber(BigInteger.Two);
            // The public key comes from the original token, so the new signer certificate matches
            // the key that signed the receipt.
            zertifikat.SetPublicKey(new X509CertificateParser().ReadCertificate(Convert.FromBase64String(token)).GetPublicKey());
            var signer = zertifikat.Generate(caSignatur);
            var crl = new X509V2CrlGenerator();
            crl.SetIssuerDN(ca);
            crl.SetThisUpdate(DateTime.UtcNow.AddDays(-1));
            crl.SetNextUpdate(DateTime.UtcNow.AddDays(1));
            // Serial 2 is the signer certificate, revoked an hour ago with reason key compromise,
            // inside the CRL's validity window.
            crl.AddCrlEntry(BigInteger.Two, DateTime.UtcNow.AddHours(-1), CrlReason.KeyCompromise);
            File.WriteAllBytes(Path.Combine(Application.StartupPath, "gesperrt-ca.crl"), crl.Generate(caSignatur).GetEncoded());
            // String replacement swaps only the token text and leaves every other character of the
            // receipt as it was.
            return beleg.Replace(token, Convert.ToBase64String(signer.GetEncoded()));
        }

        /// <summary>A signed receipt as the service sends it, fetched from the stand-in.</summary>
        private static string Beleg()
        {
            // WebClient.UploadString sends a POST and returns the response body as a string.
            using (var client = new WebClient())
            {
                // The request names the same trader number as slot 8 and the VAT decision number
                // used in the EVVLISTE test.
                return client.UploadString(Url, "<Envelope><Body><receiptRequest><requestorTraderIdentificationNumber>CHE-123.456.789</requestorTraderIdentificationNumber>"
                    + "<receipt><customsDeclarationNumber>26CHIM4567891201</customsDeclarationNumber><documentType>taxationDecisionVAT</documentType></receipt></receiptRequest></Body></Envelope>");
            }
        }
    }
}
