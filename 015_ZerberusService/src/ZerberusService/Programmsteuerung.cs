/*
 * Checks eight positional command-line arguments and starts the request by constructing SoapPost
 * only when all of them are present and non-empty. The constructor calls setArgs first, which
 * fills the fields as a side effect, and SoapPost then reads those fields, so this order matters.
 * When any argument is missing, a message box lists the gaps and the expected order, and no
 * request is made.
 */
using System;
using System.Windows.Forms;

namespace ZerberusService
    {
    class Programmsteuerung
        {
        private string     url;
        private string     uebergabePfad;
        private string     InputXml;
        private string     OutputFileName;
        private bool       useGoodLuck;
        private bool       useBadGuy;
        private string     version;
        private string     benutzerKennung;

        public Programmsteuerung(string[] args, string version)
            {
            if (setArgs(args, version))
            {
                new SoapPost(url, uebergabePfad, InputXml, OutputFileName, useGoodLuck, useBadGuy, this.version, benutzerKennung);
            }
            }

        /// <summary>
        /// Each of the eight checks adds a usage line to korrekterAufruf and, for a missing or
        /// empty value, an error line to fehlerAufruf. All checks run, so every missing argument is
        /// reported at once. Returns true only when fehlerAufruf stayed empty.
        /// </summary>
        private bool setArgs(string[] args, string version)
        {
            string fehlerAufruf = string.Empty;
            string korrekterAufruf = string.Empty;

            korrekterAufruf += "1 - Service = " + Environment.NewLine;
            // args.Length is checked before indexing, so short input never throws; with three
            // arguments, checks four to eight report errors.
            if (args.Length < 1 || args[0].Equals(string.Empty))
            {
                fehlerAufruf +=  "URL nicht angegeben" + Environment.NewLine;
            }
            else
            {
                url = args[0];
            }

            korrekterAufruf += "2 - Uebergabepfad = " + Environment.NewLine;
            if (args.Length < 2 || args[1].Equals(string.Empty))
            {
                fehlerAufruf +=  "Übergabepfad nicht angegeben" + Environment.NewLine;
            }
            else
            {
                uebergabePfad = args[1];
            }

            korrekterAufruf += "3 - Input-Datei = " + Environment.NewLine;
            if (args.Length < 3 || args[2].Equals(string.Empty))
            {
                fehlerAufruf +=  "InputDbf nicht angegeben" + Environment.NewLine;
            }
            else
            {
                InputXml = args[2];
            }

            korrekterAufruf += "4 - Output-Datei = " + Environment.NewLine;
            if (args.Length < 4 || args[3].Equals(string.Empty))
            {
                fehlerAufruf +=  "OutputDatei nicht angegeben" + Environment.NewLine;
            }
            else
            {
                OutputFileName = args[3];
            }

            korrekterAufruf += "5 - UseGoodLuck = " + Environment.NewLine;
            if (args.Length < 5 || args[4].Equals(string.Empty))
            {
                fehlerAufruf +=  "UseGoodLuck nicht angegeben" + Environment.NewLine;
            }
            else
            {
                // Only the exact string "1" yields true; "true" or " 1" yield false without an
                // error.
                useGoodLuck = args[4].Equals("1");
            }

            korrekterAufruf += "6 - UseBadGuy = " + Environment.NewLine;
            if (args.Length < 6 || args[5].Equals(string.Empty))
            {
                fehlerAufruf +=  "UseBadGuy nicht angegeben" + Environment.NewLine;
            }
            else
            {
                useBadGuy = args[5].Equals("1");
            }

             korrekterAufruf += "7 - Version = " + Environment.NewLine;
            if (args.Length < 7 || args[6].Equals(string.Empty))
            {
                fehlerAufruf +=  "Version nicht angegeben" + Environment.NewLine;
            }
            else
            {
                // The version parameter is shadowed here. args[6] goes into the field and is what
                // SoapPost receives, while the parameter only heads the error message.
                this.version = args[6];
            }

             korrekterAufruf += "8 - Benutzerkennung = " + Environment.NewLine;
             if (args.Length < 8 || args[7].Equals(string.Empty))
             {
                 fehlerAufruf += "Benutzerkennung nicht angegeben" + Environment.NewLine;
             }
             else
             {
                 benutzerKennung = args[7];
             }


            
            if(!fehlerAufruf.Equals(string.Empty)){
                    // Example: with only the URL given, the box shows the version label, a blank
                    // line, seven missing-argument lines, a blank line and the eight usage lines.
                    fehlerAufruf  = version + Environment.NewLine + Environment.NewLine + fehlerAufruf;
                    fehlerAufruf += Environment.NewLine + korrekterAufruf;
                    MessageBox.Show(fehlerAufruf, "Fehler");
                   }
            return fehlerAufruf.Equals(string.Empty);
        }  
   }
}
