/*
 * Turns a positional command-line array into checked settings for a client request and reports
 * every problem at once. The object starts with all values empty. SetArgumente then reads fixed
 * slots of the array, stores each accepted value in a property, and appends a numbered line per
 * slot to ArgText, with passwords shown as "XX". Errors are collected in one string rather than
 * stopping at the first. The request kind in slot 7 decides which slots are required: "Liste"
 * needs a date range and exporter UID, other kinds need a declaration number and certificate-check
 * settings, and "EVVCHECK" waives several checks. If any error was found, a message box shows the
 * version, the errors and ArgText, and the method returns false.
 */
using System;
using System.Windows.Forms;

namespace EvvClient6
{
    /// <summary>
    /// Holds one request's settings as plain string properties plus one flag. SetArgumente fills
    /// them from the argument array.
    /// </summary>
    class EvvArguments
    {
        /// <summary>
        /// Every string starts as "", so the later Equals and != comparisons never meet null, even
        /// for slots that were not supplied.
        /// </summary>
        public EvvArguments()
        {
            this.Url = "";
            this.ZertifikatsDatei = "";
            this.ZertifikatPw = "";
            this.UebergabePfad = "";
            this.AnfrageArt = "";
            this.StartDatum = "";
            this.EndDatum = "";
            this.Rolle = "";
            this.accountNummer = "";
            this.ExporteurTraderIdentificationNumber = "";
            this.RequestorTraderIdentificationNumber = "";
            this.DokumentenTyp = "";
            this.CustomerDeclarationNumber = "";
            this.ProxyUser = "";
            this.ProxyPasswort = "";
            this.ProxyAdresse = "";
            this.MitZertifikatspruefung = false;
            this.ZertifikatVonZertifizierungstelleDatei = "";
            this.ZertifikatsSperrlisteDatei = "";
            this.ArgText = "";
        }


        public bool SetArgumente(string[] args, string version)
        {
            // Collects one line per problem. If it is still empty at the end, the arguments are
            // accepted.
            string Fehler = string.Empty;
            // Slot 7 (index 6) is read before anything else because the checks for slots 1 to 3
            // already need to know whether the request is "EVVCHECK", which waives them.
            if (args.Length >= 7 && !args[6].Equals(string.Empty))
            {
                this.AnfrageArt = args[6];
            }

            this.ArgText += "1 - Url = ";
            // Only the array length is tested, so an empty first argument is accepted and yields
            // an empty Url.
            if (args.Length < 1)
            {
                if (this.AnfrageArt != "EVVCHECK") Fehler += "- Url nicht angegeben" + Environment.NewLine;
            }
            else
            {
                // Every "/v1" and then every "/v2" in the text becomes "/v3". For example,
                // ".../service/v1/query" is stored as ".../service/v3/query", and a URL already on
                // v3 is unchanged.
                this.Url = args[0].Replace("/v1", "/v3");
                this.Url = this.Url.Replace("/v2", "/v3");
                this.ArgText += this.Url;
            }

            this.ArgText += Environment.NewLine;
            this.ArgText += "2 - Zetifikat = ";
            if (args.Length < 2 || args[1].Equals(string.Empty))
            {
                if (this.AnfrageArt != "EVVCHECK") Fehler += "- Zertifikat nicht angegeben" + Environment.NewLine;
            }
            else
            {
                this.ArgText += args[1];

                // A relative path is resolved against the process's current directory. ArgText
                // shows the given path even when the file is missing, but ZertifikatsDatei is set
                // only when the file exists.
                if (!System.IO.File.Exists(args[1]))
                {
                    if (this.AnfrageArt != "EVVCHECK") Fehler += "- Zertifikat-Datei " + args[1] + " existiert nicht" + Environment.NewLine;
                }
                else
                {
                    this.ZertifikatsDatei = args[1];
                }
            }

            this.ArgText += Environment.NewLine;
            this.ArgText += "3 - Zertifikat Pw = ";
            if (args.Length < 3 || args[2].Equals(string.Empty))
            {
                if (this.AnfrageArt  != "EVVCHECK") Fehler += "- Passwort fehlt" + Environment.NewLine;
            }
            else
            {
                this.ZertifikatPw = args[2];
                // The password is masked because ArgText is later shown in the error message box.
                this.ArgText += "XX";
            }


            this.ArgText += Environment.NewLine;
            this.ArgText += "4 - Übergabepfad = ";
            // The transfer directory is required for every request kind, EVVCHECK included, and it
            // must already exist.
            if (args.Length < 4 || args[3].Equals(string.Empty))
            {
                Fehler += "- Pfad fehlt" + Environment.NewLine;
            }
            else if (!System.IO.Directory.Exists(args[3]))
            {
                Fehler += "- Übergabepfad existiert nicht" + Environment.NewLine;
                this.ArgText += this.UebergabePfad;
            }
            else
            {
                this.UebergabePfad = args[3];
                this.ArgText += this.UebergabePfad;
            }

            this.ArgText += Environment.NewLine;
            this.ArgText += "7 - Anfrageart = ";
            // Unlike the early read above, a missing or empty request kind is an error here for
            // every case.
            if (args.Length < 7 || args[6].Equals(string.Empty))
            {
                Fehler += "- Art der Anfrage nicht angegeben" + Environment.NewLine;
            }
            else
            {
                this.AnfrageArt = args[6];
                this.ArgText += this.AnfrageArt;
            }
            this.ArgText += Environment.NewLine;

            // Only the exact, case-sensitive text "Liste" selects the list branch.
            if (this.AnfrageArt.Equals("Liste"))
            {
                this.ArgText += "5 - Startdatum = ";
                if (args.Length < 5 || args[4].Equals(string.Empty))
                {
                    Fehler += "- Startdatum nicht angegeben" + Environment.NewLine;
                }
                else
                {
                    this.StartDatum = args[4];
                    this.ArgText += this.StartDatum;
                }

                this.ArgText += Environment.NewLine;
                this.ArgText += "6 - Enddatum = ";
                if (args.Length < 6 || args[5].Equals(string.Empty))
                {
                    Fehler += "- Enddatum nicht angegeben" + Environment.NewLine;
                }
                else
                {
                    this.EndDatum = args[5];
                    this.ArgText += this.EndDatum;
                }

                this.ArgText += Environment.NewLine;
                // In list mode slot 9 (index 8) fills both the exporter UID here and the requestor
                // UID below, so one missing value produces two error lines.
                this.ArgText += "9 - Exporteur UID = ";
                if (args.Length < 9 || args[8].Equals(string.Empty))
                {
                    Fehler += "Exporteur UID nicht angegeben!" + Environment.NewLine;
                }
                else
                {
                    this.ExporteurTraderIdentificationNumber = args[8];
                    this.ArgText += this.ExporteurTraderIdentificationNumber;
                }
                this.ArgText += Environment.NewLine;
            }

            this.ArgText += "9 - Requestor UID = ";
            if (args.Length < 9 || args[8].Equals(string.Empty))
            {
                if (this.AnfrageArt != "EVVCHECK") Fehler += "- Requestor UID Number nicht angegeben" + Environment.NewLine;
            }
            else
            {
                this.RequestorTraderIdentificationNumber = args[8];
                this.ArgText += this.RequestorTraderIdentificationNumber;
            }

            this.ArgText += Environment.NewLine;
            this.ArgText += "10 - Anfrage Document Type = ";
            if (args.Length < 10 || args[9].Equals(string.Empty))
            {
                if(this.AnfrageArt != "EVVCHECK") Fehler += "- Anfrage Document Type nicht angegeben" + Environment.NewLine;
            }
            else
            {
                DokumentenTyp = args[9];
                this.ArgText += DokumentenTyp;
                if (Rolle == "1" && DokumentenTyp == "taxationDecisionExport")
                {
                    if (this.AnfrageArt != "EVVCHECK") Fehler += "Bei Rolle 1 (Kontoinhaber) können nur Import-Dokumente abgerufen werden!" + Environment.NewLine;
                }
                else if (Rolle == "2" && DokumentenTyp != "taxationDecisionExport")
                {
                    if (this.AnfrageArt != "EVVCHECK") Fehler += "Bei Rolle 2 (Versender) können nur Export-Dokumente abgerufen werden!" + Environment.NewLine;
                }
            }

            this.ArgText += Environment.NewLine;

            // The role comes from the document type, not from an argument.
            // "taxationDecisionExport" or "X" gives "0", and anything else, including an empty
            // type under EVVCHECK, gives "1".
            if (DokumentenTyp == "taxationDecisionExport" || DokumentenTyp == "X")
            {
                this.Rolle = "0";
                this.ArgText += "7 - Rolle = 0" + Environment.NewLine;
            }
            else
            {
                this.Rolle = "1";
                this.ArgText += "7 - Rolle = 1" + Environment.NewLine;
            }

            if (this.Rolle.Equals("1"))
            {
                this.ArgText += "8 - ZAZ-Accountnummer = ";
                // Only the length is checked, so an empty slot 8 is stored as an empty account
                // number. This error is not waived for EVVCHECK. For example, 7 arguments with
                // "EVVCHECK" leave DokumentenTyp empty, which makes Rolle "1", and since 7 < 8 the
                // call fails here.
                if (args.Length < 8)
                {
                    Fehler += "Zu wenig Parameter übergeben" + Environment.NewLine;
                    this.ArgText += Environment.NewLine;
                }
                else
                {
                    this.accountNummer = args[7];
                    this.ArgText += this.accountNummer + Environment.NewLine;

                }
            }

            this.ArgText += "11 - Customer Declaration Number = ";
            // The declaration number is required for every kind except "Liste", EVVCHECK included.
            if (!this.AnfrageArt.Equals("Liste"))
            {
                if (args.Length < 11 || args[10].Equals(string.Empty))
                {
                    Fehler += "- Customer Declaration Number nicht angegeben" + Environment.NewLine;
                }
                else
                {
                    this.CustomerDeclarationNumber = args[10];
                    this.ArgText += this.CustomerDeclarationNumber;
                }
            }
            this.ArgText += Environment.NewLine;

            this.ArgText += "12 - Proxy User = ";
            // Slots 12 to 14 are optional. A "-" holds a place so that later slots can still be
            // given, and it leaves the value empty. An empty string is not "-" and is stored as
            // given.
            if (args.Length > 11 && !args[11].Equals("-"))
            {
                this.ProxyUser = args[11];
                this.ArgText += this.ProxyUser;
            }
            this.ArgText += Environment.NewLine;

            this.ArgText += "13 - Proxy Passwort = ";
            if (args.Length > 12 && !args[12].Equals("-"))
            {
                this.ProxyPasswort = args[12];
                // Masked in ArgText like the certificate password.
                this.ArgText += "XX";
            }
            this.ArgText += Environment.NewLine;

            this.ArgText += "14 - Proxy Adresse = ";
            if (args.Length > 13 && !args[13].Equals("-"))
            {
                this.ProxyAdresse = args[13];
                this.ArgText += this.ProxyAdresse;
            }
            this.ArgText += Environment.NewLine;

            // Certificate-check settings are read and validated only outside list mode.
            if (!this.AnfrageArt.Equals("Liste"))
            {
                this.ArgText += "15 - Mit Zertifikatsprüfung = ";
                // bool.TryParse accepts only "true" or "false", ignoring case and surrounding
                // white space. Any other text is reported like a missing value.
                if (args.Length > 14 && !args[14].Equals("-") && bool.TryParse(args[14], out bool mitZertifikatspruefung))
                {
                    // This must be parsed before slots 16 and 17, because their file checks depend
                    // on it. If parsing fails, the flag keeps its previous value, which is false
                    // on a new instance.
                    this.MitZertifikatspruefung = mitZertifikatspruefung;
                    this.ArgText += this.MitZertifikatspruefung.ToString();
                }
                else
                {
                    Fehler += "- Zertifikatsprüfung nicht angegeben" + Environment.NewLine;
                }
                this.ArgText += Environment.NewLine;

                this.ArgText += "16 - Zertifizierungsdatei = ";
                if (args.Length > 15 && !args[15].Equals("-"))
                {
                    this.ZertifikatVonZertifizierungstelleDatei = args[15];
                    this.ArgText += this.ZertifikatVonZertifizierungstelleDatei;
                    // The file is looked up under the application's startup folder, not the
                    // current directory. The check runs only when verification is on or the
                    // request is EVVCHECK; otherwise the name is stored unchecked.
                    if ((AnfrageArt == "EVVCHECK" || MitZertifikatspruefung) && !System.IO.File.Exists(Application.StartupPath + "//" + this.ZertifikatVonZertifizierungstelleDatei)) Fehler += "- Zertifizierungsdatei nicht vorhanden";

                }
                else
                {
                    if (AnfrageArt == "EVVCHECK" || MitZertifikatspruefung)
                        Fehler += "- Zertifizierungsdatei nicht angegeben";
                }
                this.ArgText += Environment.NewLine;

                this.ArgText += "17 - Zertifikats-Sperrlistedatei = ";
                if (args.Length > 16 && !args[16].Equals("-"))
                {
                    this.ZertifikatsSperrlisteDatei = args[16];
                    this.ArgText += this.ZertifikatsSperrlisteDatei;
                    // The revocation list follows the same rule as the certification file: startup
                    // folder, checked only under EVVCHECK or when verification is on.
                    if ((AnfrageArt == "EVVCHECK" || MitZertifikatspruefung) && !System.IO.File.Exists(Application.StartupPath + "//" + this.ZertifikatsSperrlisteDatei)) Fehler += "- Zertifikats-Sperrliste Datei nicht vorhanden";
                }
                else
                {
                    if (AnfrageArt == "EVVCHECK" || MitZertifikatspruefung)
                        Fehler += "- Zertifikats-Sperrliste Datei nicht angegeben";
                }
            }

            // The message lists all collected errors together rather than only the first one.
            if (!Fehler.Equals(string.Empty))
            {
                // Layout: version, a blank line, the error lines, then the full ArgText, so the
                // user sees which value sat in which slot.
                Fehler = version + Environment.NewLine + Environment.NewLine + Fehler;
                Fehler = Fehler + Environment.NewLine + this.ArgText;
                MessageBox.Show(Fehler, "Fehler");
            }

            // True only if no slot produced an error. Properties already set by earlier slots stay
            // set even when the result is false.
            return Fehler.Equals(string.Empty);
        }

        public string Url { get; set; }
        public string ZertifikatsDatei { get; set; }
        public string ZertifikatPw { get; set; }
        public string UebergabePfad { get; set; }
        public string AnfrageArt { get; set; }
        public string StartDatum { get; set; }
        public string EndDatum { get; set; }
        /// <summary>
        /// After SetArgumente this is always "0" or "1", derived from DokumentenTyp.
        /// </summary>
        public string Rolle { get; set; }
        /// <summary>
        /// Filled only when Rolle is "1"; otherwise it stays empty.
        /// </summary>
        public string accountNummer { get; set; }
        public string ExporteurTraderIdentificationNumber { get; set; }
        public string RequestorTraderIdentificationNumber { get; set; }
        public string DokumentenTyp { get; set; }
        public string CustomerDeclarationNumber { get; set; }
        public string ProxyUser { get; set; }
        public string ProxyPasswort { get; set; }
        public string ProxyAdresse { get; set; }
        /// <summary>
        /// Stays false in list mode, because slot 15 is read only for other request kinds.
        /// </summary>
        public bool MitZertifikatspruefung { get; set; }
        public string ZertifikatVonZertifizierungstelleDatei { get; set; }
        public string ZertifikatsSperrlisteDatei { get; set; }

        /// <summary>
        /// Only appended to, never cleared in this class, so a second call on the same instance
        /// adds to the earlier text.
        /// </summary>
        public string ArgText { get; set; }

    }
}
