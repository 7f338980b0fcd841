/*
 * Loads a certificate file using a password from the command line, then writes its expiration date
 * as a short date string to myDate2.tmp in the program's startup folder. Errors are shown in a
 * message box only when the third argument parses as true. With fewer than three arguments, or a
 * third that is not a boolean, it shows a usage message that echoes the arguments instead.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace GetZertifikatAblaufDatum
{
    internal class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // All three arguments are required, the third as true or false. Any extra arguments
            // are ignored.
            if (args != null && args.Length > 2 && bool.TryParse(args[2], out var showError))
            {
                // Parameters
                var certPath = args[0];
                var certPass = args[1];
                var errorMsg = "";

                try
                {
                    var cert = new X509Certificate2();
                    // If the password has at least four characters and positions 2 and 3 hold
                    // "AI", those two are removed; for example "abAIcd" becomes "abcd".
                    if (certPass.Length >= 4 && certPass.Substring(2, 2) == "AI")
                    {
                        certPass = certPass.Remove(2, 2);
                    }
                    cert = new X509Certificate2(certPath, certPass, X509KeyStorageFlags.PersistKeySet);
                    // The expiration string is formatted in local time for the current culture, so
                    // it parses back under that same culture.
                    var ablaufDatum = DateTime.Parse(cert.GetExpirationDateString());

                    // The file is created or overwritten, and the name is joined to the startup
                    // folder with a backslash.
                    using (var outfile = File.CreateText(Application.StartupPath + @"\myDate2.tmp"))
                    {
                        outfile.Write(ablaufDatum.ToShortDateString());
                        outfile.Close();
                    }
                }
                catch (DirectoryNotFoundException)
                {
                    errorMsg = "Directory nicht gefunden";
                }
                catch (IOException iOEx)
                {
                    errorMsg = errorMsg = "Datei Fehler" + Environment.NewLine + iOEx.Message;
                }
                catch (Exception ex)
                {
                    errorMsg = ex.Message;
                }

                // Fehleranzeige
                if (errorMsg != "" & (showError))
                {
                    MessageBox.Show(errorMsg, "Fehler");
                }
            }
            else
            {
                // Fehleranzeige
                var errMsg = "Aufruf Fehler!" + Environment.NewLine + Environment.NewLine;
                errMsg += "Argument 1 - Zertifikat: ";
                if (args.Length >= 1)
                {
                    errMsg += args[0];
                }
                else
                {
                    errMsg += "-";
                }
                errMsg += Environment.NewLine + "Argument 2 - Passwort: ";
                if (args.Length > 1)
                {
                    // The password is masked as XXX, so it never appears in the message.
                    errMsg += "XXX";
                }
                else
                {
                    errMsg += "-";
                }
                errMsg += Environment.NewLine + "Argument 3 - Mit Fehlerausgabe: ";
                if (args.Length > 2)
                {
                    errMsg += args[2];
                }
                else
                {
                    errMsg += "-";
                }

                MessageBox.Show(errMsg, "Fehler");
            }
        }
    }
}
