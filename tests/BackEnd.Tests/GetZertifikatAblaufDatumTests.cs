/*
 * Runs the GetZertifikatAblaufDatum program inside the test process and checks both of its
 * outcomes. With a certificate, a password and a third argument, it writes the expiry date as
 * short date text to myDate2.tmp and shows no box. With two arguments, it shows one box listing
 * the expected arguments, with the password masked.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BackEnd.Tests.Helpers;
using Xunit;

namespace BackEnd.Tests
{
    public class GetZertifikatAblaufDatumTests
    {
        private static readonly string Ergebnis = Path.Combine(Application.StartupPath, "myDate2.tmp");

        [Fact]
        public void SchreibtAblaufdatumMitPasswortOhneAI()
        {
            // Removing the result first means a file left by an earlier run cannot pass the date
            // check.
            File.Delete(Ergebnis);
            // The certificate's password is "abcd"; the program drops the "AI" at index 2-3.
            var boxes = ProgramRunner.Run("GetZertifikatAblaufDatum", Path.Combine(AppContext.BaseDirectory, "Data", "zertifikat.pfx"), "abAIcd", "true");

            Assert.Empty(boxes);
            Assert.Equal(new DateTime(2036, 12, 10).ToShortDateString(), File.ReadAllText(Ergebnis));
        }

        [Fact]
        public void ZeigtAufrufFehlerOhneDrittesArgument()
        {
            var boxes = ProgramRunner.Run("GetZertifikatAblaufDatum", "zertifikat.pfx", "geheim");

            var box = Assert.Single(boxes);
            Assert.StartsWith("Fehler: Aufruf Fehler!", box);
            Assert.Contains("Argument 2 - Passwort: XXX", box);
            Assert.Contains("Argument 3 - Mit Fehlerausgabe: -", box);
        }
    }
}
