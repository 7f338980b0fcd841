/*
 * Parses the command line and starts exactly one service. The constructor calls setArgs, which
 * stores the positional arguments in fields and collects every problem. Only when setArgs returns
 * true does it dispatch on the service name, compared in upper case, to the matching class, whose
 * constructor does all the work. Positions 1 to 8 are required for every service and 9 to 11 are
 * optional proxy settings. Positions 12 to 15 are read only for SHIPSERVICE, VOIDSHIPSERVICE and
 * RATESERVICE, with meanings that differ per service. All problems appear together in one message
 * box, and then nothing runs.
 */
using System;

namespace UpsService
{
    class ProgrammSteuerung
    {
        /// <summary>
        /// The service name starts as string.Empty so that the ToUpper calls work even when the
        /// first argument is missing.
        /// </summary>
        private string upsService = string.Empty;
        private string url;
        private string uebergabePfad;
        private string importDatei;
        private string exportDatei;
        private string accessLicenseNumber;
        private string upsUsername;
        private string upsPassword;

        /// <summary>
        /// The four extra file names stay null unless the chosen service reads them, and they are
        /// then passed on as null.
        /// </summary>
        private string importDateiProduct;
        private string importDateiPackage;
        
        private string exportDateiPackage;
        private string exportDateiAlert;

        /// <summary>
        /// The proxy fields default to string.Empty rather than null because the service classes
        /// call proxyAdresse.Equals and proxyUser.Equals on them. A null value would throw at that
        /// point.
        /// </summary>
        private string proxyAdresse = string.Empty;
        private string proxyUser = string.Empty;
        private string proxyPw = string.Empty;

        public ProgrammSteuerung(string[] args, string version)
        {
            // The constructor runs the whole job, so creating ProgrammSteuerung validates the
            // arguments and then performs the selected service call.
            if (setArgs(args, version))
            {
                // A name matching none of the cases passes setArgs yet runs nothing and shows no
                // message.
                switch (upsService.ToUpper())
                {
                    case "PICKUPCREATIONSERVICE":
                        new Pickup.PickupCreation(url, uebergabePfad, importDatei, exportDatei, 
                            accessLicenseNumber, upsUsername, upsPassword, proxyAdresse, proxyUser, proxyPw);
                        break;
                    case "PICKUPRATESERVICE":
                        new Pickup.PickupRate(url, uebergabePfad, importDatei, exportDatei, 
                            accessLicenseNumber, upsUsername, upsPassword, proxyAdresse, proxyUser, proxyPw);
                        break;
                    case "PICKUPCANCELSERVICE":
                        new Pickup.PickupCancel(url, uebergabePfad, importDatei, exportDatei,
                            accessLicenseNumber, upsUsername, upsPassword, proxyAdresse, proxyUser, proxyPw);
                        break;
                    case "PICKUPPENDINGSTATUSSERVICE":
                        new Pickup.PickupPendingStatus(url, uebergabePfad, importDatei, exportDatei,
                            accessLicenseNumber, upsUsername, upsPassword, proxyAdresse, proxyUser, proxyPw);
                        break;
                    case "SHIPSERVICE":
                        // ShipService is the only one given all four extra file names. RateServ
                        // gets only the package import and export, and VoidShipService the package
                        // and alert exports.
                        new Ship.ShipService(url, uebergabePfad, importDatei, exportDatei,
                            accessLicenseNumber, upsUsername, upsPassword, proxyAdresse, proxyUser, proxyPw, importDateiProduct, importDateiPackage, exportDateiPackage, exportDateiAlert);
                        break;
                    case "TIMEINTRANSITSERVICE":
                        new TimeInTransit.TimeInTransitServ(url, uebergabePfad, importDatei, exportDatei,
                            accessLicenseNumber, upsUsername, upsPassword, proxyAdresse, proxyUser, proxyPw);
                        break;
                    case "RATESERVICE":
                        new Rate.RateServ(url, uebergabePfad, importDatei, exportDatei, 
                            accessLicenseNumber, upsUsername, upsPassword, proxyAdresse, proxyUser, proxyPw, importDateiPackage, exportDateiPackage);
                        break;
                    case "VOIDSHIPSERVICE":
                        new VoidShip.VoidShipService(url, uebergabePfad, importDatei, exportDatei,
                            accessLicenseNumber, upsUsername, upsPassword, proxyAdresse, proxyUser, proxyPw, exportDateiPackage, exportDateiAlert);
                        break;
                }

            }

        }

        /// <summary>
        /// setArgs fills two texts. msg gets one line per missing or empty argument, and par gets a
        /// numbered echo of each position. The method returns true only when msg stays empty.
        /// </summary>
        private bool setArgs(string[] args, string version)
        {
            string msg = string.Empty;
            string par = string.Empty;

            par += "1 - Service = ";
            // Checking args.Length before indexing avoids an out-of-range exception for short
            // command lines. An empty string counts as missing.
            if (args.Length < 1 || args[0].Equals(string.Empty))
                msg += "- Service nicht angegeben" + System.Environment.NewLine;
            else
            {
                upsService = args[0];
                par += upsService; 
            }
            par += System.Environment.NewLine;

            par += "2 - Url = ";
            if (args.Length < 2 || args[1].Equals(string.Empty))
                msg += "- URL nicht angegeben" + System.Environment.NewLine;
            else
            {
                url = args[1];
                par += url;
            }
            par += System.Environment.NewLine;

            par += "3 - Übergabepfad = ";
            if (args.Length < 3 || args[2].Equals(string.Empty))
                msg += "- Übergabepfad nicht angegeben" + System.Environment.NewLine;
            else
            {
                uebergabePfad = args[2];
                par += uebergabePfad;
            }
            par += System.Environment.NewLine;

            par += "4 - Importdatei = ";
            if (args.Length < 4 || args[3].Equals(string.Empty))
                msg += "- Importdatei nicht angegeben" + System.Environment.NewLine;
            else
            {
                importDatei = args[3];
                par += importDatei;
            }
            par += System.Environment.NewLine;

            par += "5 - Exportdatei = ";
            if (args.Length < 5 || args[4].Equals(string.Empty))
                msg += "- Exportdatei nicht angegeben" + System.Environment.NewLine;
            else
            {
                exportDatei = args[4];
                par += exportDatei;
            }
            par += System.Environment.NewLine;

            par += "6 - UPS Access LicenseNumber = ";
            if (args.Length < 6 || args[5].Equals(string.Empty))
                msg += "- UPS Access LicenseNumber nicht angegeben" + System.Environment.NewLine;
            else
            {
                accessLicenseNumber = args[5];
                par += accessLicenseNumber;
            }
            par += System.Environment.NewLine;

            par += "7 - UPS Username = ";
            if (args.Length < 7 || args[6].Equals(string.Empty))
                msg += "- UPS Username nicht angegeben" + System.Environment.NewLine;
            else
            {
                upsUsername = args[6];
                par += upsUsername;
            }
            par += System.Environment.NewLine;

            par += "8 - UPS User Passwort = ";
            if (args.Length < 8 || args[7].Equals(string.Empty))
                msg += "- UPS User Passwort nicht angegeben" + System.Environment.NewLine;
            else
            {
                upsPassword = args[7];
                // The password is echoed as XXX, so the error box never shows its value; the same
                // is done for the proxy password.
                par += "XXX";
            }
            par += System.Environment.NewLine;

            #region Proxy

            par += "9 - Proxy Adresse = ";
            // An absent argument or "-" leaves the proxy field at string.Empty. For example, with
            // args[8] = "-" and args[9] = "user", the service uses the system proxy with
            // NetworkCredential("user", proxyPw).
            if (args.Length > 8 && !args[8].Equals("-"))
            {
                proxyAdresse = args[8];
                par += proxyAdresse;
            }
            par += System.Environment.NewLine;

            par += "10 - Proxy User = ";
            if (args.Length > 9 && !args[9].Equals("-"))
            {
                proxyUser = args[9];
                par += proxyUser;
            }
            par += System.Environment.NewLine;

            par += "11 - Proxy Passwort = ";
            if (args.Length > 10 && !args[10].Equals("-"))
            {
                proxyPw = args[10];
                par += "XXX";
            }
            par += System.Environment.NewLine;

            #endregion

            // For SHIPSERVICE, positions 12 and 13 (args[11], args[12]) are the product and
            // package import files, and both are required.
            if (upsService.ToUpper() == "SHIPSERVICE")
            {
                par += "12 - ImportdateiProduct = ";
                if (args.Length > 11 && !args[11].Equals(string.Empty))
                {
                    importDateiProduct = args[11];
                    par += importDateiProduct;
                }
                else
                    msg += "- Importdatei Products nicht angegeben" + System.Environment.NewLine;
                par += System.Environment.NewLine;

                par += "13 - ImportdateiPackage = ";
                if (args.Length > 12 && !args[12].Equals(string.Empty))
                {
                    importDateiPackage = args[12];
                    par += importDateiPackage;
                }
                else
                    msg += "- Importdatei Package nicht angegeben" + System.Environment.NewLine;
                par += System.Environment.NewLine;
            }

            // Positions 14 and 15 (args[13], args[14]) are required here. VOIDSHIPSERVICE
            // therefore needs fifteen arguments, even though it never reads positions 12 and 13;
            // those must still be given as placeholders.
            if (upsService.ToUpper() == "SHIPSERVICE" || upsService.ToUpper() == "VOIDSHIPSERVICE")
            {
                par += "14 - ExportdateiPackage = ";
                if (args.Length > 13 && !args[13].Equals(string.Empty))
                {
                    exportDateiPackage = args[13];
                    par += exportDateiPackage;
                }
                else
                    msg += "- Exportdatei Package nicht angegeben" + System.Environment.NewLine;
                par += System.Environment.NewLine;

                par += "15 - ExportdateiAlert = ";
                if (args.Length > 14 && !args[14].Equals(string.Empty))
                {
                    exportDateiAlert = args[14];
                    par += exportDateiAlert;
                }
                else
                    msg += "- Exportdatei Alert nicht angegeben" + System.Environment.NewLine;
                par += System.Environment.NewLine;
            }

            // For RATESERVICE, position 12 is the package import and position 13 the package
            // export. The SHIPSERVICE layout above puts them in positions 13 and 14 instead.
            if (upsService.ToUpper() == "RATESERVICE")
            {
                par += "12 - ImportdateiPackages = ";
                if (args.Length > 11 && !args[11].Equals(string.Empty))
                {
                    importDateiPackage = args[11];
                    par += importDateiPackage;
                }
                else
                    msg += "- Importdatei Packages nicht angegeben" + System.Environment.NewLine;
                par += System.Environment.NewLine;

                par += "13 - ExportdateiPackages = ";
                if (args.Length > 12 && !args[12].Equals(string.Empty))
                {
                    exportDateiPackage = args[12];
                    par += exportDateiPackage;
                }
                else
                    msg += "- Exportdatei Packages nicht angegeben" + System.Environment.NewLine;
                par += System.Environment.NewLine;
            }

            // The box shows the version, a blank line and the error lines, followed by a blank
            // line and the full parameter echo.
            if (!msg.Equals(string.Empty))
            {
                msg = version + System.Environment.NewLine + System.Environment.NewLine + msg;
                msg += System.Environment.NewLine + par;
                System.Windows.Forms.MessageBox.Show(msg, "Fehler");
            }
            
            // True only when no argument was reported missing, which is the sole condition under
            // which the constructor dispatches.
            return msg.Equals(string.Empty);
        }


    }
}
