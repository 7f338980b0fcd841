/*
 * Reads one shipment record from a local Advantage table, turns it into a rate request for a SOAP
 * rate web service, sends it, and appends the priced answer as rows to a second table. The
 * constructor drives the whole run. setArgs fills the path, table, mode, URL and proxy fields from
 * the command line, and then the shared connection is opened. The static get* builders then map
 * the first record of the hand-over table into one nested RateRequest. The request and the reply
 * are each saved as XML files in the output folder. Rate details, reply notifications or caught
 * exceptions all end up as appended rows in the return table.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using CyvavoLib;
using Advantage.Data.Provider;

namespace FedexRateService
{
    /// <summary>
    /// Creating an instance runs one complete rate query inside the constructor. The private fields
    /// only carry the command-line values and the connection into that run.
    /// </summary>
    class FedexRateService
    {


        /// <summary>
        /// Name of the hand-over table, taken from argument 1. It is joined to cPath for existence
        /// checks and is also the table name given to AdsDbServer, so it has to be relative to
        /// cPath.
        /// </summary>
        private string cUebergabeFile = string.Empty;
        /// <summary>
        /// Name of the return table, taken from argument 2 and resolved against cPath the same way.
        /// Every result row and every error row is appended to it.
        /// </summary>
        private string cReturnFile = string.Empty;
        private string cPath = string.Empty;
        /// <summary>
        /// Output folder, taken from argument 4. It is put in front of the request and reply XML
        /// file names by the same plain concatenation, so it also needs a trailing separator.
        /// </summary>
        private string cPathPDF = string.Empty;
        /// <summary>
        /// Mode, taken from argument 5. Only the exact, case-sensitive value "RATESERVICE" leads to
        /// a web call.
        /// </summary>
        private string cDo = string.Empty;
        /// <summary>
        /// Endpoint URL, taken from argument 6 and assigned to the service client before any call.
        /// </summary>
        private string cUrl = string.Empty;
        /// <summary>
        /// Optional proxy address, taken from argument 7. While it stays empty, the system proxy is
        /// used instead.
        /// </summary>
        private string userProxyAdresse = string.Empty;

        /// <summary>
        /// Shared by every table opened in the constructor, including those used for error rows in
        /// the catch blocks. Its connection string is set, and the connection opened, only inside
        /// the try block.
        /// </summary>
        AdsConnection oAdsConnection = new AdsConnection();


        /// <summary>
        /// Runs the query synchronously: check arguments, set up the service client, open the data
        /// connection, build and send the request, then store the reply in the return table. An
        /// exception inside the try block does not propagate; it ends the run with one error row.
        /// When setArgs fails, nothing happens after its message box.
        /// </summary>
        public FedexRateService(string[] args, string version)
        {

            // The dialog is shown before the argument check and hidden only when the try block
            // runs to its end. Its text box grows line by line as a running log of the steps
            // reached.
            ProgressDialog showProgress = new ProgressDialog();
            showProgress.labelUeber.Text = version;
            showProgress.Show();

            // The Refresh calls repaint the dialog at once, since the whole run happens on this
            // thread without returning to a message loop.
            showProgress.textBox1.Text = "Beginn";
            showProgress.Refresh();

            // On false, setArgs has already shown a message box listing every missing argument, so
            // all the work is simply skipped.
            if (setArgs(args, version))
            {
                try
                {
                    // The client takes its endpoint from cUrl and authenticates with the default
                    // credentials of the current Windows security context.
                    RateService rated = new RateService();
                    rated.Url = cUrl;
                    rated.Credentials = CredentialCache.DefaultCredentials;
                    // An empty seventh argument falls back to the system's configured proxy.
                    // Otherwise the given address is used, and the second WebProxy argument turns
                    // on bypass for local addresses.
                    if (userProxyAdresse.Equals(string.Empty))
                    {
                        rated.Proxy = WebRequest.GetSystemWebProxy();
                    }
                    else
                    {
                        rated.Proxy = new WebProxy(userProxyAdresse, true);
                    }

                    // Set after either branch, so whichever proxy was chosen authenticates with
                    // the same default credentials as the endpoint.
                    rated.Proxy.Credentials = CredentialCache.DefaultCredentials;


                    // Verbindungsparamter für Datenbankzugriffe eingeben
                    oAdsConnection.ConnectionString = "Data Source =" + cPath + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
                    // The connection string above points Data Source at the cPath folder, with a
                    // local server and CDX tables. Open has to run before any AdsDbServer is built
                    // on this connection.
                    oAdsConnection.Open();

                    // Repeats the existence check from setArgs. If the file is gone by now, no
                    // request is sent, no row is written, and the run only hides the dialog.
                    if (System.IO.File.Exists(cPath + cUebergabeFile))
                    {
                        // Opens the hand-over table by name on the shared connection. Work
                        // continues only when IsUsed reports true.
                        AdsDbServer dbServer = new AdsDbServer(cUebergabeFile, oAdsConnection);
                        if (dbServer.IsUsed)
                        {
                            // Every request field is read from the record the cursor stands on.
                            // After GoTop that is the first record, so only one shipment is sent
                            // per run, however many records the table holds.
                            dbServer.GoTop();

                            // Switches every later HTTPS connection in the whole process to TLS
                            // 1.2. It has to happen before the getRates call further down.
                            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                            // Any other mode value closes the hand-over table without sending
                            // anything and writes no row.
                            if (cDo == "RATESERVICE")
                            {
                                showProgress.textBox1.Text = "Anfrage zusammenstellen";
                                showProgress.textBox1.Refresh();
                                // getRequest and its helpers copy the current record's fields into
                                // the nested request object. Nothing is sent at this point.
                                RateRequest request = getRequest(dbServer);

                                showProgress.textBox1.Text = showProgress.textBox1.Text + Environment.NewLine +
                                    "Anfrage senden und warten auf Antwort";
                                showProgress.textBox1.Refresh();

                                XmlSerializer QueryTyp = new XmlSerializer(typeof(RateRequest));
                                XmlWriterSettings settings = new XmlWriterSettings();
                                settings.Indent = true;
                                settings.NewLineHandling = NewLineHandling.Replace;
                                settings.NewLineOnAttributes = true;
                                // The request is saved as indented XML, one attribute per line,
                                // before it is sent. That way the file exists even when the call
                                // below fails. XmlWriter.Create replaces an existing file of the
                                // same name on every run.
                                XmlWriter writer = XmlWriter.Create(cPathPDF + "sendRateV28.xml", settings);
                                QueryTyp.Serialize(writer, request);
                                writer.Close();

                                // The synchronous web call. A SOAP fault or any other failure
                                // jumps to the catch blocks, so neither the reply file nor the
                                // normal result rows are written then.
                                RateReply reply = rated.getRates(request);

                                showProgress.textBox1.Text = showProgress.textBox1.Text + Environment.NewLine +
                                    "Antwort erhalten";
                                showProgress.textBox1.Refresh();

                                XmlSerializer ReplyTyp = new XmlSerializer(typeof(RateReply));
                                settings = new XmlWriterSettings();
                                settings.Indent = true;
                                // The reply goes to its own XML file in the same output folder and
                                // is likewise replaced on each run.
                                writer = XmlWriter.Create(cPathPDF + "ReturnRateV28.xml");
                                ReplyTyp.Serialize(writer, reply);
                                writer.Close();

                                // Without a return table under cPath, the reply is kept only in
                                // the XML file; no row is written and no message is shown.
                                if (System.IO.File.Exists(cPath + cReturnFile))
                                {
                                    showProgress.textBox1.Text = showProgress.textBox1.Text + Environment.NewLine +
                                        "Antwort auswerten";
                                    showProgress.textBox1.Refresh();

                                    // Opened on the same connection while the hand-over table is
                                    // still open. The hand-over table is closed only after this
                                    // one.
                                    AdsDbServer dbRsult = new AdsDbServer(cReturnFile, oAdsConnection);
                                    if (dbRsult.IsUsed)
                                    {
                                        // NOTE, SUCCESS and WARNING count as usable answers and
                                        // produce rate rows. Any other severity goes to the error
                                        // branch, which stores only the notification texts and
                                        // codes.
                                        if (reply.HighestSeverity == NotificationSeverityType.NOTE ||
                                            reply.HighestSeverity == NotificationSeverityType.SUCCESS ||
                                            reply.HighestSeverity == NotificationSeverityType.WARNING)
                                        {
                                            // Meldungen sammeln
                                            string meldungen = string.Empty;
                                            // Collects every notification as a "severity message"
                                            // line, for example "WARNING some text" followed by a
                                            // line break. The one string is written unchanged into
                                            // each row for this reply.
                                            for (int i = 0; i < reply.Notifications.Length; i++)
                                            {
                                                meldungen = meldungen + reply.Notifications[i].Severity +
                                                    " " + reply.Notifications[i].Message + Environment.NewLine;
                                            }

                                            // Ergebnisse
                                            if (reply.RateReplyDetails != null)
                                            {
                                                // One row is appended per returned rate detail. A
                                                // reply with three services yields three rows that
                                                // share the same messages, transaction id and error
                                                // level.
                                                foreach (RateReplyDetail result in reply.RateReplyDetails)
                                                {
                                                    // Append starts a new row, and each Fieldput below
                                                    // writes into that row until the next Append.
                                                    dbRsult.Append();
                                                    dbRsult.FieldputString("RETWERT1", meldungen);
                                                    dbRsult.FieldputString("TRANSID", reply.TransactionDetail.CustomerTransactionId);
                                                    // Error level letters: NOTE gives N, WARNING gives
                                                    // W, SUCCESS gives S. These three are the only
                                                    // severities that can reach this point.
                                                    if (reply.HighestSeverity == NotificationSeverityType.NOTE)
                                                    {
                                                        dbRsult.FieldputString("ERRORLEVEL", "N");
                                                    }
                                                    if (reply.HighestSeverity == NotificationSeverityType.WARNING)
                                                    {
                                                        dbRsult.FieldputString("ERRORLEVEL", "W");
                                                    }
                                                    if (reply.HighestSeverity == NotificationSeverityType.SUCCESS)
                                                    {
                                                        dbRsult.FieldputString("ERRORLEVEL", "S");
                                                    }

                                                    // The service type's enum name and the description
                                                    // code tell which service the row prices.
                                                    dbRsult.FieldputString("SERVICETYP", result.ServiceType.ToString());
                                                    dbRsult.FieldputString("CODE", result.ServiceDescription.Code.ToString());

                                                    // Only rated details of the payor account package or
                                                    // payor account shipment type are written. No new
                                                    // row is appended per detail, so when both kinds are
                                                    // present, the later one in the array overwrites the
                                                    // earlier one's fields in the same row.
                                                    foreach (RatedShipmentDetail item in result.RatedShipmentDetails)
                                                    {
                                                        if (item.ShipmentRateDetail.RateType.Equals(ReturnedRateType.PAYOR_ACCOUNT_PACKAGE) ||
                                                            item.ShipmentRateDetail.RateType.Equals(ReturnedRateType.PAYOR_ACCOUNT_SHIPMENT) )
                                                        {
                                                            dbRsult.FieldputString("RATETYPE", item.ShipmentRateDetail.RateType.ToString());

                                                            // Each total is written only when the reply carries
                                                            // it. A missing total leaves its field as the
                                                            // freshly appended row has it.
                                                            if (item.ShipmentRateDetail.TotalBaseCharge != null)
                                                            {
                                                                if (item.ShipmentRateDetail.TotalBaseCharge.Currency != null)
                                                                {
                                                                    dbRsult.FieldputString("CURRENCY", item.ShipmentRateDetail.TotalBaseCharge.Currency);
                                                                }
                                                                // BASECHARGE is written whenever the base charge
                                                                // object exists, even when its currency is missing
                                                                // and CURRENCY was skipped.
                                                                dbRsult.FieldputDecimal("BASECHARGE", item.ShipmentRateDetail.TotalBaseCharge.Amount);
                                                            }
                                                            if (item.ShipmentRateDetail.TotalFreightDiscounts != null)
                                                            {
                                                                dbRsult.FieldputDecimal("FREIGHTDIS", item.ShipmentRateDetail.TotalFreightDiscounts.Amount);
                                                            }
                                                            if (item.ShipmentRateDetail.TotalNetFreight != null)
                                                            {
                                                                dbRsult.FieldputDecimal("NETFREIGHT", item.ShipmentRateDetail.TotalNetFreight.Amount);
                                                            }
                                                            if (item.ShipmentRateDetail.TotalSurcharges != null)
                                                            {
                                                                dbRsult.FieldputDecimal("SURCHARGES", item.ShipmentRateDetail.TotalSurcharges.Amount);
                                                            }
                                                            if (item.ShipmentRateDetail.TotalNetFedExCharge != null)
                                                            {
                                                                dbRsult.FieldputDecimal("FEDCHARGE", item.ShipmentRateDetail.TotalNetFedExCharge.Amount);
                                                            }
                                                            if (item.ShipmentRateDetail.TotalBillingWeight != null)
                                                            {
                                                                // The billing weight unit is stored as its enum
                                                                // name, such as "KG" or "LB", and the numeric value
                                                                // goes into a separate field.
                                                                dbRsult.FieldputString("TOTALBUNIT", item.ShipmentRateDetail.TotalBillingWeight.Units.ToString());
                                                                dbRsult.FieldputDecimal("TOTALBVAL", item.ShipmentRateDetail.TotalBillingWeight.Value);
                                                            }

                                                            // Kosten aufgeschlüsselt
                                                            decimal fuel = 0;
                                                            // These three sums start at zero for every rated
                                                            // detail, so surcharges never carry over between
                                                            // details.
                                                            decimal priorityAlert = 0;
                                                            decimal dryIceFee = 0;

                                                            // Adds up the amounts of three surcharge types. A
                                                            // type that occurs twice, for example two fuel
                                                            // entries of 4.50 and 1.20, sums to 5.70. Every
                                                            // other surcharge type is not broken out and only
                                                            // shows up in SURCHOTHER.
                                                            foreach (var surcharge in item.ShipmentRateDetail.Surcharges)
                                                            {

                                                                if (surcharge.SurchargeType.Equals(SurchargeType.FUEL))
                                                                {
                                                                    fuel += surcharge.Amount.Amount;
                                                                }
                                                                else if (surcharge.SurchargeType.Equals(SurchargeType.PRIORITY_ALERT))
                                                                {
                                                                    priorityAlert += surcharge.Amount.Amount;
                                                                }
                                                                else if (surcharge.SurchargeType.Equals(SurchargeType.DRY_ICE))
                                                                {
                                                                    dryIceFee += surcharge.Amount.Amount;
                                                                }
                                                            }
                                                            // Break-out fields are written only for positive
                                                            // sums, so a zero sum leaves the field untouched.
                                                            if (fuel > 0)
                                                            {
                                                                dbRsult.FieldputDecimal("FUEL", fuel);
                                                            }
                                                            if (priorityAlert > 0)
                                                            {
                                                                dbRsult.FieldputDecimal("ALERT", priorityAlert);
                                                            }
                                                            if (dryIceFee > 0)
                                                            {
                                                                dbRsult.FieldputDecimal("SURDRYICE", dryIceFee);
                                                            }
                                                            // SURCHOTHER is the net charge minus net freight
                                                            // minus the three broken-out surcharges. Example:
                                                            // net charge 120.00, net freight 90.00, fuel 12.00,
                                                            // alert 3.00 and dry ice 5.00 give 120 - 90 - 12 - 3
                                                            // - 5 = 10.00. Without a net freight total, the full
                                                            // net charge is the starting value.
                                                            if (item.ShipmentRateDetail.TotalNetFedExCharge != null)
                                                            {
                                                                decimal otherSurcharges = item.ShipmentRateDetail.TotalNetFedExCharge.Amount;
                                                                if (item.ShipmentRateDetail.TotalNetFreight != null)
                                                                {
                                                                    otherSurcharges -= item.ShipmentRateDetail.TotalNetFreight.Amount;
                                                                }
                                                                dbRsult.FieldputDecimal("SURCHOTHER", otherSurcharges - fuel - priorityAlert - dryIceFee);
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Keine Ergebnisse
                                                dbRsult.Append();
                                                // With no rate details, exactly one row is appended,
                                                // so the messages, transaction id and error level
                                                // are still stored.
                                                dbRsult.FieldputString("RETWERT1", meldungen);
                                                dbRsult.FieldputString("TRANSID", reply.TransactionDetail.CustomerTransactionId);
                                                if (reply.HighestSeverity == NotificationSeverityType.NOTE)
                                                {
                                                    dbRsult.FieldputString("ERRORLEVEL", "N");
                                                }
                                                if (reply.HighestSeverity == NotificationSeverityType.WARNING)
                                                {
                                                    dbRsult.FieldputString("ERRORLEVEL", "W");
                                                }
                                                if (reply.HighestSeverity == NotificationSeverityType.SUCCESS)
                                                {
                                                    dbRsult.FieldputString("ERRORLEVEL", "S");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Fehler
                                            for (int i = 0; i < reply.Notifications.Length; i++)
                                            {
                                                // One row per notification, holding its message and
                                                // code. TRANSID and ERRORLEVEL are not set here, so
                                                // a reply with two error notifications gives two
                                                // rows carrying only those two fields.
                                                dbRsult.Append();
                                                dbRsult.FieldputString("RETWERT1", reply.Notifications[i].Message);
                                                dbRsult.FieldputString("ERRORCODE", reply.Notifications[i].Code);
                                            }
                                        }
                                        dbRsult.Close();
                                    }
                                }
                            }
                            // Reached for every mode value once the hand-over table was usable,
                            // unless an exception jumps to a catch block first.
                            dbServer.Close();
                        }
                    }

                    // Hidden only on this normal path. Both catch blocks leave the dialog as it
                    // is.
                    showProgress.Hide();
                }
                catch (System.Web.Services.Protocols.SoapException e)
                {
                    // ErrorHandler is given the fault and the data path before the error row is
                    // written.
                    new ErrorHandler(e, cPath);
                    // On a SOAP fault, the fault detail text (the fault message when there is no
                    // detail) goes into the return table so the caller gets a row even though no
                    // reply was parsed. FILE is set to the fixed marker "TEST".
                    AdsDbServer dbRsult = new AdsDbServer(cReturnFile, oAdsConnection);
                    if (dbRsult.IsUsed)
                    {
                        dbRsult.Append();
                        dbRsult.FieldputString("RETWERT1", e.Detail != null ? e.Detail.InnerText : e.Message);
                        dbRsult.FieldputString("FILE", "TEST");
                        dbRsult.Close();
                    }
                }
                catch (Exception exp)
                {
                    // Any other exception is stored in RETWERT1 with its full ToString text, which
                    // includes the type, message and stack trace. It is also marked with FILE
                    // "TEST".
                    new ErrorHandler(exp, cPath);
                    AdsDbServer dbRsult = new AdsDbServer(cReturnFile, oAdsConnection);
                    if (dbRsult.IsUsed)
                    {
                        dbRsult.Append();
                        dbRsult.FieldputString("RETWERT1", exp.ToString());
                        dbRsult.FieldputString("FILE", "TEST");
                        dbRsult.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the seven positional arguments into the fields and checks them. Arguments 1 to 6
        /// are required and must be non-empty, argument 7 (the proxy) is optional, and the
        /// hand-over file must exist under the data path. Every problem is collected into one
        /// message box. Returns true only when no problem was found.
        /// </summary>
        private bool setArgs(string[] args, string version)
        {
            string errorMsg = string.Empty;
            // A numbered listing of the values actually passed. It is appended to the error
            // message so the user sees the values next to the problems.
            string programmAufruf = string.Empty;

            programmAufruf += "1 - Übergabedatei = ";
            // Each check covers both a too-short array and an empty string. A missing argument
            // leaves its field at the initial empty value, and the listing shows that label with
            // nothing after it.
            if (args.Length < 1 || args[0].Equals(string.Empty))
            {
                errorMsg = errorMsg + "- Übergabedatei nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cUebergabeFile = args[0];
                programmAufruf += cUebergabeFile;
            }

            programmAufruf += Environment.NewLine;
            programmAufruf += "2 - Rückgabedatei = ";
            if (args.Length < 2 || args[1].Equals(string.Empty))
            {
                errorMsg = errorMsg + "- Rückgabedatei nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cReturnFile = args[1];
                programmAufruf += cReturnFile;
            }

            programmAufruf += Environment.NewLine;
            programmAufruf += "3 - Datenpfad = ";
            if (args.Length < 3 || args[2].Equals(string.Empty))
            {
                errorMsg = errorMsg + "- Datenpfad nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cPath = args[2];
                programmAufruf += cPath;
            }

            programmAufruf += Environment.NewLine;
            programmAufruf += "4 - Pdf Pfad = ";
            if (args.Length < 4 || args[3].Equals(string.Empty))
            {
                errorMsg = errorMsg + "- Pdf Datenpfad nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cPathPDF = args[3];
                programmAufruf += cPathPDF;
            }

            programmAufruf += Environment.NewLine;
            programmAufruf += "5 - Servicetyp = ";
            if (args.Length < 5 || args[4].Equals(string.Empty))
            {
                errorMsg = errorMsg + "- Servicetyp nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cDo = args[4];
                programmAufruf += cDo;
            }

            programmAufruf += Environment.NewLine;
            programmAufruf += "6 - Url = ";
            if (args.Length < 6 || args[5].Equals(string.Empty))
            {
                errorMsg = errorMsg + "- URL nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cUrl = args[5];
                programmAufruf += cUrl;
            }

            programmAufruf += Environment.NewLine;
            programmAufruf += "7 - Proxy = ";
            // The proxy is the only argument whose absence adds no error line. An empty or missing
            // value keeps userProxyAdresse empty.
            if (args.Length >= 7 && !args[6].Equals(string.Empty))
            {
                userProxyAdresse = args[6];
                programmAufruf += userProxyAdresse;
            }
            programmAufruf += Environment.NewLine;

            if (!cPath.Equals(string.Empty) && !cUebergabeFile.Equals(string.Empty) && !File.Exists(cPath + cUebergabeFile))
            {
                errorMsg = errorMsg + "Übergabedatei nicht vorhanden!" + Environment.NewLine;
            }
            // Falls ein error aufgetreten ist Message ausgeben.
            if (!errorMsg.Equals(string.Empty))
            {
                // Message layout: the version, a blank line, the error lines, another blank line,
                // then the numbered argument listing.
                errorMsg = version + Environment.NewLine + Environment.NewLine + errorMsg;
                errorMsg = errorMsg + Environment.NewLine + programmAufruf;
                MessageBox.Show(errorMsg, "Fehler");
            }
            // Success means that not a single error line was added.
            return errorMsg.Equals(string.Empty);
        }

        /// <summary>
        /// Builds the complete request from the record the cursor of oDb points at; the constructor
        /// calls it right after GoTop. Each part is an independent read of that same record, so the
        /// order of the parts has no effect on the result.
        /// </summary>
        private static RateRequest getRequest(AdsDbServer oDb)
        {
            RateRequest rateRequest = new RateRequest();
            // Version is a freshly created VersionId with no field set here.
            rateRequest.Version = new VersionId();
            rateRequest.WebAuthenticationDetail = getWebAuthenticationDetail(oDb);
            rateRequest.ClientDetail = getClientDetail(oDb);
            rateRequest.TransactionDetail = getTransactionDetail(oDb);
            rateRequest.RequestedShipment = getRequestedShipment(oDb);
            return rateRequest;
        }
        /// <summary>
        /// Wraps the user credential read from the current record into the authentication detail
        /// the request expects.
        /// </summary>
        private static WebAuthenticationDetail getWebAuthenticationDetail(AdsDbServer oDb)
        {
            WebAuthenticationDetail oWebAuthenticationDetail = new WebAuthenticationDetail();
            oWebAuthenticationDetail.UserCredential = getUserCredential(oDb);
            return oWebAuthenticationDetail;
        }
        private static WebAuthenticationCredential getUserCredential(AdsDbServer oDb)
        {
            WebAuthenticationCredential oUserCredential = new WebAuthenticationCredential();
            // Key and password are read trimmed from A_KEY and A_PASSWORD of the current record.
            oUserCredential.Key = oDb.FieldGetStringTrim("A_KEY");
            oUserCredential.Password = oDb.FieldGetStringTrim("A_PASSWORD");
            return oUserCredential;
        }
        /// <summary>
        /// Account and meter number come trimmed from A_ACCOUNT and A_METER.
        /// </summary>
        private static ClientDetail getClientDetail(AdsDbServer oDb)
        {
            ClientDetail oClientDetail = new ClientDetail();
            oClientDetail.AccountNumber = oDb.FieldGetStringTrim("A_ACCOUNT");
            oClientDetail.MeterNumber = oDb.FieldGetStringTrim("A_METER");
            return oClientDetail;
        }
        private static TransactionDetail getTransactionDetail(AdsDbServer oDb)
        {
            TransactionDetail oTransactionDetail = new TransactionDetail();
            // The constructor later stores the reply's CustomerTransactionId in the TRANSID field
            // of each success row.
            oTransactionDetail.CustomerTransactionId = oDb.FieldGetStringTrim("TRANS_ID");
            return oTransactionDetail;
        }
        /// <summary>
        /// Scans thirty fixed commodity slots, C01 to C30, and builds a commodity for each slot
        /// whose _NAME field is non-empty. Empty slots in between are skipped, so filled slots 1, 4
        /// and 7 give three commodities in that order.
        /// </summary>
        private static Commodity[] getCommodities(AdsDbServer dbServer)
        {
            System.Collections.Generic.List<Commodity> commoditiesList = new System.Collections.Generic.List<Commodity>();
            for (int i = 1; i < 31; i++)
            {
                // The slot number is zero-padded to two digits: i = 3 gives "C03_NAME", and i = 12
                // gives "C12_NAME".
                if (dbServer.FieldGetStringTrim("C" + i.ToString().PadLeft(2, '0') + "_NAME") != string.Empty)
                {
                    Commodity commodity = getCommodity(i.ToString().PadLeft(2, '0'), dbServer);
                    commoditiesList.Add(commodity);
                }
            }

            // Copies the list into an array of exact length. With no named slot, the result is an
            // empty array, not null.
            Commodity[] commodities = new Commodity[commoditiesList.Count];
            int j = 0;
            foreach (Commodity oCommodity in commoditiesList)
            {
                commodities[j] = oCommodity;
                j++;
            }

            return commodities;
        }
        /// <summary>
        /// Reads one commodity slot; the two-digit cNr prefixes every field name, so "07" reads
        /// C07_NAME, C07_NOP, C07_DESCR and so on. The weight, unit price and customs value objects
        /// are always attached, even when none of their fields were filled.
        /// </summary>
        private static Commodity getCommodity(string cNr, AdsDbServer oDb)
        {
            Commodity oCommodity = new Commodity();
            string cPara = "C" + cNr + "_";
            string cField = cPara + "NAME";
            oCommodity.Name = oDb.FieldGetStringTrim(cField);
            cField = cPara + "NOP";
            // The piece count is sent as text made from the integer field, so 5 becomes "5".
            oCommodity.NumberOfPieces = oDb.FieldGetInt(cField).ToString().Trim();
            cField = cPara + "DESCR";
            oCommodity.Description = oDb.FieldGetStringTrim(cField);
            cField = cPara + "COUNT";
            oCommodity.CountryOfManufacture = oDb.FieldGetStringTrim(cField);
            cField = cPara + "HC";
            oCommodity.HarmonizedCode = oDb.FieldGetStringTrim(cField);

            Weight oWeight = new Weight();
            cField = cPara + "W_UNIT";
            // A non-empty unit other than exactly "KG" or "LB" still marks the units as specified,
            // while Units keeps the enum's default value.
            if (!string.IsNullOrEmpty(oDb.FieldGetStringTrim(cField)))
            {
                if (WeightUnits.KG.ToString() == oDb.FieldGetStringTrim(cField))
                {
                    oWeight.Units = WeightUnits.KG;
                }
                else if (WeightUnits.LB.ToString() == oDb.FieldGetStringTrim(cField))
                {
                    oWeight.Units = WeightUnits.LB;
                }
                oWeight.UnitsSpecified = true;
            }
            cField = cPara + "W_VAL";
            // The weight, the quantity and both money amounts are marked specified only when
            // positive. A zero or negative value is therefore left out of the serialized request.
            if (oDb.FieldGetDecimal(cField) > 0)
            {
                oWeight.Value = oDb.FieldGetDecimal(cField);
                oWeight.ValueSpecified = true;
            }
            oCommodity.Weight = oWeight;

            cField = cPara + "QUANT";
            if (oDb.FieldGetDecimal(cField) > 0)
            {
                oCommodity.Quantity = oDb.FieldGetDecimal(cField);
                oCommodity.QuantitySpecified = true;
            }

            cField = cPara + "UNITS";
            // Quantity units and both currencies are copied as plain text without any check.
            oCommodity.QuantityUnits = oDb.FieldGetStringTrim(cField);

            Money oMoney = new Money();
            cField = cPara + "UNCUR";
            oMoney.Currency = oDb.FieldGetStringTrim(cField);
            cField = cPara + "UNAM";
            if (oDb.FieldGetDecimal(cField) > 0)
            {
                oMoney.Amount = oDb.FieldGetDecimal(cField);
                oMoney.AmountSpecified = true;
            }
            oCommodity.UnitPrice = oMoney;


            // The customs value takes its currency from the CUVAL field and its amount from CUAM.
            Money customsValue = new Money();
            cField = cPara + "CUVAL";
            customsValue.Currency = oDb.FieldGetStringTrim(cField);
            cField = cPara + "CUAM";
            if (oDb.FieldGetDecimal(cField) > 0)
            {
                customsValue.Amount = oDb.FieldGetDecimal(cField);
                customsValue.AmountSpecified = true;
            }
            oCommodity.CustomsValue = customsValue;
            return oCommodity;
        }

        /// <summary>
        /// Maps the record's header fields into the shipment: dropoff, service, packaging, weights,
        /// parties, payment, special services, customs, labels, rate type and one package line
        /// item. Most optional parts are attached only when their driving field is non-empty or
        /// positive. Enum fields are matched by exact enum name, and an unmatched name falls back
        /// to a fixed default for that field.
        /// </summary>
        private static RequestedShipment getRequestedShipment(AdsDbServer oDb)
        {
            RequestedShipment oRequestedShipment = new RequestedShipment();
            // The ship time is the local clock at the moment the request is built, not a value
            // from the table.
            oRequestedShipment.ShipTimestamp = DateTime.Now;
            oRequestedShipment.ShipTimestampSpecified = true;

            // RequsetedShipment Detail
            string cField = oDb.FieldGetStringTrim("DROPOFF");
            if (!cField.Equals(string.Empty))
            {
                // A non-empty DROPOFF that matches none of the names below is still sent, as
                // BUSINESS_SERVICE_CENTER, because that is the starting value.
                DropoffType oDropoffType = DropoffType.BUSINESS_SERVICE_CENTER;
                if (DropoffType.BUSINESS_SERVICE_CENTER.ToString() == cField)
                {
                    oDropoffType = DropoffType.BUSINESS_SERVICE_CENTER;
                }
                else if (DropoffType.DROP_BOX.ToString() == cField)
                {
                    oDropoffType = DropoffType.DROP_BOX;
                }
                else if (DropoffType.REGULAR_PICKUP.ToString() == cField)
                {
                    oDropoffType = DropoffType.REGULAR_PICKUP;
                }
                else if (DropoffType.REQUEST_COURIER.ToString() == cField)
                {
                    oDropoffType = DropoffType.REQUEST_COURIER;
                }
                else if (DropoffType.STATION.ToString() == cField)
                {
                    oDropoffType = DropoffType.STATION;
                }
                oRequestedShipment.DropoffType = oDropoffType;
                oRequestedShipment.DropoffTypeSpecified = true;
            }

            cField = oDb.FieldGetStringTrim("SERVICE");
            if (!cField.Equals(string.Empty))
            {
                // Service and packaging are passed on as raw strings, with no check against any
                // list.
                oRequestedShipment.ServiceType = cField;
            }

            cField = oDb.FieldGetStringTrim("PACKAGE");
            if (!cField.Equals(string.Empty))
            {
                oRequestedShipment.PackagingType = cField;
            }


            // Total weight is attached only when T_VALUE is positive. A unit other than KG or LB
            // leaves the units unspecified while the value is still sent.
            if (oDb.FieldGetDecimal("T_VALUE") > 0)
            {
                Weight oTotalWeight = new Weight();
                if (WeightUnits.KG.ToString() == oDb.FieldGetStringTrim("T_UNITS"))
                {
                    oTotalWeight.Units = WeightUnits.KG;
                    oTotalWeight.UnitsSpecified = true;
                }
                else if (WeightUnits.LB.ToString() == oDb.FieldGetStringTrim("T_UNITS"))
                {
                    oTotalWeight.Units = WeightUnits.LB;
                    oTotalWeight.UnitsSpecified = true;
                }
                oTotalWeight.Value = oDb.FieldGetDecimal("T_VALUE");
                oTotalWeight.ValueSpecified = true;
                oRequestedShipment.TotalWeight = oTotalWeight;
            }

            // Insured value is attached only for a positive INS_AMOUNT. The currency is copied as
            // it is, even when empty.
            if (oDb.FieldGetDecimal("INS_AMOUNT") > 0)
            {
                Money oTotalInsuredValue = new Money();
                oTotalInsuredValue.Currency = oDb.FieldGetStringTrim("INS_CURR");
                oTotalInsuredValue.Amount = oDb.FieldGetDecimal("INS_AMOUNT");
                oTotalInsuredValue.AmountSpecified = true;
                oRequestedShipment.TotalInsuredValue = oTotalInsuredValue;
            }

            // Sendungsparameter(Absender)
            Party oShipperParty = new Party();
            // The shipper account is always set, even when S_ACCOUNT is empty. The title, by
            // contrast, is set only when non-empty.
            oShipperParty.AccountNumber = oDb.FieldGetStringTrim("S_ACCOUNT");
            Contact oContact = new Contact();
            oContact.PersonName = oDb.FieldGetStringTrim("S_NAME");
            if (!string.IsNullOrEmpty(oDb.FieldGetStringTrim("S_TITLE")))
            {
                oContact.Title = oDb.FieldGetStringTrim("S_TITLE");
            }
            oContact.CompanyName = oDb.FieldGetStringTrim("S_COMPANY");
            oContact.PhoneNumber = oDb.FieldGetStringTrim("S_PHONE");
            oContact.FaxNumber = oDb.FieldGetStringTrim("S_FAX");
            oContact.EMailAddress = oDb.FieldGetStringTrim("S_EMAIL");
            oShipperParty.Contact = oContact;
            Address oAddress = new Address();
            string[] streetLines;
            // The shipper gets one street line when S_STREET2 is empty and two lines otherwise.
            if (!oDb.FieldGetStringTrim("S_STREET2").Equals(string.Empty))
            {
                streetLines = new string[] { oDb.FieldGetStringTrim("S_STREET1"), oDb.FieldGetStringTrim("S_STREET2") };
            }
            else
            {
                streetLines = new string[] { oDb.FieldGetStringTrim("S_STREET1") };
            }
            oAddress.StreetLines = streetLines;
            oAddress.City = oDb.FieldGetStringTrim("S_CITY");
            oAddress.PostalCode = oDb.FieldGetStringTrim("S_ZIP");
            oAddress.StateOrProvinceCode = oDb.FieldGetStringTrim("S_STATE");
            oAddress.CountryCode = oDb.FieldGetStringTrim("S_COUNTRY");
            oShipperParty.Address = oAddress;
            oRequestedShipment.Shipper = oShipperParty;


            // Sendungsparameter(Empfänger)
            Party oRecipientParty = new Party();
            // The recipient account is set only when R_ACCOUNT is non-empty.
            if (!string.IsNullOrEmpty(oDb.FieldGetStringTrim("R_ACCOUNT")))
            {
                oRecipientParty.AccountNumber = oDb.FieldGetStringTrim("R_ACCOUNT");
            }
            oContact = new Contact();
            oContact.PersonName = oDb.FieldGetStringTrim("R_NAME");
            if (!string.IsNullOrEmpty(oDb.FieldGetStringTrim("R_TITLE")))
            {
                oContact.Title = oDb.FieldGetStringTrim("R_TITLE");
            }
            oContact.CompanyName = oDb.FieldGetStringTrim("R_COMPANY");
            oContact.PhoneNumber = oDb.FieldGetStringTrim("R_PHONE");
            oContact.FaxNumber = oDb.FieldGetStringTrim("R_FAX");
            oContact.EMailAddress = oDb.FieldGetStringTrim("R_EMAIL");
            oRecipientParty.Contact = oContact;
            oAddress = new Address();
            // Unlike the shipper, the recipient always gets two street lines, and the second one
            // may be empty.
            streetLines = new string[] { oDb.FieldGetStringTrim("R_STREET1"), oDb.FieldGetStringTrim("R_STREET2") };
            oAddress.StreetLines = streetLines;
            oAddress.City = oDb.FieldGetStringTrim("R_CITY");
            oAddress.StateOrProvinceCode = oDb.FieldGetStringTrim("R_STATE");
            oAddress.PostalCode = oDb.FieldGetStringTrim("R_ZIP");
            oAddress.CountryCode = oDb.FieldGetStringTrim("R_COUNTRY");
            oRecipientParty.Address = oAddress;
            oRequestedShipment.Recipient = oRecipientParty;


            // Frachtkosten
            Payment oShippingChargesPayment = new Payment();
            // Only the exact value "SENDER" sets a payment type. Any other value leaves the type
            // unspecified, while the payor is still attached.
            if (oDb.FieldGetStringTrim("SC_PAYMENT") == PaymentType.SENDER.ToString())
            {
                oShippingChargesPayment.PaymentType = PaymentType.SENDER;
                oShippingChargesPayment.PaymentTypeSpecified = true;
            }
            Party oResponsibleParty = new Party();
            // The responsible party always gets SC_PAY_ACC, and it gets an address only when
            // SC_PAY_COU names a country.
            oResponsibleParty.AccountNumber = oDb.FieldGetStringTrim("SC_PAY_ACC");
            if (!string.IsNullOrEmpty(oDb.FieldGetStringTrim("SC_PAY_COU")))
            {
                oAddress = new Address();
                oAddress.CountryCode = oDb.FieldGetStringTrim("SC_PAY_COU");
                oResponsibleParty.Address = oAddress;
            }
            Payor oPayor = new Payor();
            oPayor.ResponsibleParty = oResponsibleParty;
            oShippingChargesPayment.Payor = oPayor;
            oRequestedShipment.ShippingChargesPayment = oShippingChargesPayment;

            // Sendungsspezifische Services
            if (oDb.FieldGetBool("SSREMAIL") && oDb.FieldGetInt("SSREMRECCO") > 0 ||
                oDb.FieldGetBool("SSRCOD") ||
                oDb.FieldGetBool("SSRBROKER") || oDb.FieldGetDecimal("SSRDIVALUE") > 0)
            {
                // The surrounding condition repeats the four inner ones. Since && binds tighter
                // than ||, it reads (SSREMAIL and SSREMRECCO > 0) or SSRCOD or SSRBROKER or
                // SSRDIVALUE > 0. When it is false, no special services object is attached at all.
                ShipmentSpecialServicesRequested oShipmentSpecialServicesRequested = new ShipmentSpecialServicesRequested();
                System.Collections.Generic.List<string> SpecialServiceTypesList = new System.Collections.Generic.List<string>();
                // E-Mail Benachrichtigung
                if (oDb.FieldGetBool("SSREMAIL") && oDb.FieldGetInt("SSREMRECCO") > 0)
                {
                    // E-mail notification needs both the flag and a recipient count above zero.
                    SpecialServiceTypesList.Add("EVENT_NOTIFICATION");
                    ShipmentEventNotificationDetail oShipmentEventNotificationDetail = new ShipmentEventNotificationDetail();
                    oShipmentEventNotificationDetail.PersonalMessage = oDb.FieldGetStringTrim("SSREMPM");

                    // The array length comes from SSREMRECCO. Slot 0 is always filled from the
                    // fields ending in 1, and slot 1 is filled from the fields ending in 2 only
                    // when the count is above 1.
                    ShipmentEventNotificationSpecification[] eventNotifications = new ShipmentEventNotificationSpecification[oDb.FieldGetInt("SSREMRECCO")];
                    // 1.Empfänger
                    ShipmentEventNotificationSpecification oShipmentEventNotificationSpecification = new ShipmentEventNotificationSpecification();
                    cField = oDb.FieldGetStringTrim("SSREMRECT1");
                    // A role name that matches none of the four still sets RoleSpecified, so Role
                    // is then sent with the enum's default value.
                    if (ShipmentNotificationRoleType.BROKER.ToString() == cField)
                    {
                        oShipmentEventNotificationSpecification.Role = ShipmentNotificationRoleType.BROKER;
                    }
                    else if (ShipmentNotificationRoleType.OTHER.ToString() == cField)
                    {
                        oShipmentEventNotificationSpecification.Role = ShipmentNotificationRoleType.OTHER;
                    }
                    else if (ShipmentNotificationRoleType.RECIPIENT.ToString() == cField)
                    {
                        oShipmentEventNotificationSpecification.Role = ShipmentNotificationRoleType.RECIPIENT;
                    }
                    else if (ShipmentNotificationRoleType.SHIPPER.ToString() == cField)
                    {
                        oShipmentEventNotificationSpecification.Role = ShipmentNotificationRoleType.SHIPPER;
                    }
                    oShipmentEventNotificationSpecification.RoleSpecified = true;
                    // Werte für Events zu Liste hinzufügen
                    System.Collections.Generic.List<NotificationEventType> NotificationEvents = new System.Collections.Generic.List<NotificationEventType>();
                    // The flags ending in 1 choose the first recipient's events: S adds
                    // ON_SHIPMENT, D adds ON_ESTIMATED_DELIVERY, and E adds ON_EXCEPTION. With all
                    // three set, the array holds those three events in that order.
                    if (oDb.FieldGetBool("SSREMRECS1"))
                    {
                        NotificationEvents.Add(NotificationEventType.ON_SHIPMENT);
                    }
                    if (oDb.FieldGetBool("SSREMRECD1"))
                    {
                        NotificationEvents.Add(NotificationEventType.ON_ESTIMATED_DELIVERY);
                    }
                    if (oDb.FieldGetBool("SSREMRECE1"))
                    {
                        NotificationEvents.Add(NotificationEventType.ON_EXCEPTION);
                    }
                    // Liste an XML übergeben
                    if (NotificationEvents.Count > 0)
                    {
                        // Events are attached only when at least one flag is set; otherwise Events
                        // stays unset.
                        NotificationEventType[] events = new NotificationEventType[NotificationEvents.Count];
                        int j = 0;
                        foreach (NotificationEventType oNotificationEventType in NotificationEvents)
                        {
                            events[j] = oNotificationEventType;
                            j++;
                        }
                        oShipmentEventNotificationSpecification.Events = events;
                    }
                    // 1.Emfänger e-mail adresse, sprache
                    NotificationDetail oNotificationDetail = new NotificationDetail();
                    // The channel is always e-mail, with the address from SSREMRECM1 and the
                    // language code from SSREMRECL1.
                    oNotificationDetail.NotificationType = NotificationType.EMAIL;
                    EMailDetail oEMailDetail = new EMailDetail();
                    oEMailDetail.EmailAddress = oDb.FieldGetStringTrim("SSREMRECM1");
                    oNotificationDetail.EmailDetail = oEMailDetail;
                    Localization oLocalization = new Localization();
                    oLocalization.LanguageCode = oDb.FieldGetStringTrim("SSREMRECL1");
                    oNotificationDetail.Localization = oLocalization;
                    oShipmentEventNotificationSpecification.NotificationDetail = oNotificationDetail;
                    // 1.Empfänger Format der Anzeige
                    ShipmentNotificationFormatSpecification oFormatSpecification = new ShipmentNotificationFormatSpecification();
                    // The format object is attached only when SSREMRECF1 is exactly HTML or TEXT.
                    // For any other value no format is sent, even though the object was already
                    // created with HTML.
                    oFormatSpecification.Type = NotificationFormatType.HTML;
                    cField = oDb.FieldGetStringTrim("SSREMRECF1");
                    if (NotificationFormatType.HTML.ToString() == cField)
                    {
                        oFormatSpecification.Type = NotificationFormatType.HTML;
                        oFormatSpecification.TypeSpecified = true;
                        oShipmentEventNotificationSpecification.FormatSpecification = oFormatSpecification;
                    }
                    else if (NotificationFormatType.TEXT.ToString() == cField)
                    {
                        oFormatSpecification.Type = NotificationFormatType.TEXT;
                        oFormatSpecification.TypeSpecified = true;
                        oShipmentEventNotificationSpecification.FormatSpecification = oFormatSpecification;
                    }
                    eventNotifications[0] = oShipmentEventNotificationSpecification;

                    // 2 Empfänger
                    if (oDb.FieldGetInt("SSREMRECCO") > 1)
                    {
                        // The second recipient repeats the same mapping with the fields ending in
                        // 2. A fresh specification and a fresh event list are created, so nothing
                        // from the first recipient carries over.
                        oShipmentEventNotificationSpecification = new ShipmentEventNotificationSpecification();
                        cField = oDb.FieldGetStringTrim("SSREMRECT2");
                        if (ShipmentNotificationRoleType.BROKER.ToString() == cField)
                        {
                            oShipmentEventNotificationSpecification.Role = ShipmentNotificationRoleType.BROKER;
                        }
                        else if (ShipmentNotificationRoleType.OTHER.ToString() == cField)
                        {
                            oShipmentEventNotificationSpecification.Role = ShipmentNotificationRoleType.OTHER;
                        }
                        else if (ShipmentNotificationRoleType.RECIPIENT.ToString() == cField)
                        {
                            oShipmentEventNotificationSpecification.Role = ShipmentNotificationRoleType.RECIPIENT;
                        }
                        else if (ShipmentNotificationRoleType.SHIPPER.ToString() == cField)
                        {
                            oShipmentEventNotificationSpecification.Role = ShipmentNotificationRoleType.SHIPPER;
                        }
                        oShipmentEventNotificationSpecification.RoleSpecified = true;
                        // Werte für Events zu Liste hinzufügen
                        NotificationEvents = new System.Collections.Generic.List<NotificationEventType>();
                        if (oDb.FieldGetBool("SSREMRECS2"))
                        {
                            NotificationEvents.Add(NotificationEventType.ON_SHIPMENT);
                        }
                        if (oDb.FieldGetBool("SSREMRECD2"))
                        {
                            NotificationEvents.Add(NotificationEventType.ON_ESTIMATED_DELIVERY);
                        }
                        if (oDb.FieldGetBool("SSREMRECE2"))
                        {
                            NotificationEvents.Add(NotificationEventType.ON_EXCEPTION);
                        }
                        // Liste an XML übergeben
                        if (NotificationEvents.Count > 0)
                        {
                            NotificationEventType[] events = new NotificationEventType[NotificationEvents.Count];
                            int k = 0;
                            foreach (NotificationEventType oNotificationEventType in NotificationEvents)
                            {
                                events[k] = oNotificationEventType;
                                k++;
                            }
                            oShipmentEventNotificationSpecification.Events = events;
                        }
                        // 2.Empfänger e-mail adresse, sprache
                        oNotificationDetail = new NotificationDetail();
                        oNotificationDetail.NotificationType = NotificationType.EMAIL;
                        oEMailDetail = new EMailDetail();
                        oEMailDetail.EmailAddress = oDb.FieldGetStringTrim("SSREMRECM2");
                        oNotificationDetail.EmailDetail = oEMailDetail;
                        oLocalization = new Localization();
                        oLocalization.LanguageCode = oDb.FieldGetStringTrim("SSREMRECL2");
                        oNotificationDetail.Localization = oLocalization;
                        oShipmentEventNotificationSpecification.NotificationDetail = oNotificationDetail;
                        // 2.Empfänger Format der Anzeige
                        cField = oDb.FieldGetStringTrim("SSREMRECF2");
                        if (NotificationFormatType.HTML.ToString() == cField)
                        {
                            // A new format object is created in each branch here, so the first
                            // recipient's format object is never reused.
                            oFormatSpecification = new ShipmentNotificationFormatSpecification();
                            oFormatSpecification.Type = NotificationFormatType.HTML;
                            oFormatSpecification.TypeSpecified = true;
                            oShipmentEventNotificationSpecification.FormatSpecification = oFormatSpecification;
                        }
                        else if (NotificationFormatType.TEXT.ToString() == cField)
                        {
                            oFormatSpecification = new ShipmentNotificationFormatSpecification();
                            oFormatSpecification.Type = NotificationFormatType.TEXT;
                            oFormatSpecification.TypeSpecified = true;
                            oShipmentEventNotificationSpecification.FormatSpecification = oFormatSpecification;
                        }
                        eventNotifications[1] = oShipmentEventNotificationSpecification;
                    }

                    oShipmentEventNotificationDetail.EventNotifications = eventNotifications;
                    oShipmentSpecialServicesRequested.EventNotificationDetail = oShipmentEventNotificationDetail;
                }


                // Cash on delivery
                if (oDb.FieldGetBool("SSRCOD"))
                {
                    // COD and broker select are plain flags: each adds its service type name and
                    // no further detail.
                    SpecialServiceTypesList.Add("COD");
                }

                // SSRBROCKER 
                if (oDb.FieldGetBool("SSRBROKER"))
                {
                    SpecialServiceTypesList.Add("BROKER_SELECT_OPTION");
                }

                // Dry ice
                if (oDb.FieldGetDecimal("SSRDIVALUE") > 0)
                {
                    // Shipment-level dry ice adds DRY_ICE plus a detail holding the package count
                    // from SSRDIPC as text and the SSRDIVALUE weight. An unknown unit leaves the
                    // units unspecified.
                    SpecialServiceTypesList.Add("DRY_ICE");
                    ShipmentDryIceDetail oShipmentDryIceDetail = new ShipmentDryIceDetail();
                    oShipmentDryIceDetail.PackageCount = oDb.FieldGetStringTrim("SSRDIPC");
                    Weight oTotalWeight = new Weight();
                    if (WeightUnits.KG.ToString() == oDb.FieldGetStringTrim("SSRDIUNITS"))
                    {
                        oTotalWeight.Units = WeightUnits.KG;
                        oTotalWeight.UnitsSpecified = true;
                    }
                    else if (WeightUnits.LB.ToString() == oDb.FieldGetStringTrim("SSRDIUNITS"))
                    {
                        oTotalWeight.UnitsSpecified = true;
                        oTotalWeight.Units = WeightUnits.LB;
                    }
                    oTotalWeight.Value = oDb.FieldGetDecimal("SSRDIVALUE");
                    oTotalWeight.ValueSpecified = true;
                    oShipmentDryIceDetail.TotalWeight = oTotalWeight;
                    oShipmentSpecialServicesRequested.ShipmentDryIceDetail = oShipmentDryIceDetail;
                }
                // Given the surrounding condition, at least one type has been added by this point
                // whenever the two reads of each field agree.
                if (SpecialServiceTypesList.Count > 0)
                {
                    oShipmentSpecialServicesRequested.SpecialServiceTypes = SpecialServiceTypesList.ToArray();
                }

                oRequestedShipment.SpecialServicesRequested = oShipmentSpecialServicesRequested;
            }

            // Express Freight Detail
            if (!oDb.FieldGetStringTrim("EF_SHIP_L").Equals(string.Empty))
            {
                // Express freight detail is attached only when EF_SHIP_L is non-empty. The booking
                // number is copied even when it is empty.
                ExpressFreightDetail oExpressFreightDetail = new ExpressFreightDetail();
                oExpressFreightDetail.ShippersLoadAndCount = oDb.FieldGetStringTrim("EF_SHIP_L");
                oExpressFreightDetail.BookingConfirmationNumber = oDb.FieldGetStringTrim("EF_BOOKING");
                oRequestedShipment.ExpressFreightDetail = oExpressFreightDetail;
            }


            // Zollparameter
            Payment oDutiesPayment = new Payment();
            // Duties are always paid by the sender in this request; no table field selects another
            // payment type.
            PaymentType oDDPaymentType = PaymentType.SENDER;
            oDutiesPayment.PaymentType = oDDPaymentType;
            oDutiesPayment.PaymentTypeSpecified = true;
            Party oDPResponsibleParty = new Party();
            // The duties payor's account and country are each set only when their field is
            // non-empty, so the payor party can be sent empty.
            if (!oDb.FieldGetStringTrim("DP_PAY_ACC").Equals(string.Empty))
            {
                oDPResponsibleParty.AccountNumber = oDb.FieldGetStringTrim("DP_PAY_ACC");
            }

            if (!oDb.FieldGetStringTrim("DP_PAY_COU").Equals(string.Empty))
            {
                oAddress = new Address();
                oAddress.CountryCode = oDb.FieldGetStringTrim("DP_PAY_COU");
                oDPResponsibleParty.Address = oAddress;
            }
            oPayor = new Payor();
            oPayor.ResponsibleParty = oDPResponsibleParty;
            oDutiesPayment.Payor = oPayor;
            // The customs clearance detail is always attached. It carries the duties payment, the
            // optional content type, the customs value and the commodities.
            CustomsClearanceDetail oCustomsClearanceDetail = new CustomsClearanceDetail();
            oCustomsClearanceDetail.DutiesPayment = oDutiesPayment;

            if (!oDb.FieldGetStringTrim("DOC_CONT").Equals(string.Empty))
            {
                // A non-empty DOC_CONT that matches neither name is sent as DOCUMENTS_ONLY.
                InternationalDocumentContentType oInternationalDocumentContentType = InternationalDocumentContentType.DOCUMENTS_ONLY;
                string cPara = oDb.FieldGetStringTrim("DOC_CONT");
                if (InternationalDocumentContentType.DOCUMENTS_ONLY.ToString() == cPara)
                {
                    oInternationalDocumentContentType = InternationalDocumentContentType.DOCUMENTS_ONLY;
                }
                else if (InternationalDocumentContentType.NON_DOCUMENTS.ToString() == cPara)
                {
                    oInternationalDocumentContentType = InternationalDocumentContentType.NON_DOCUMENTS;
                }
                oCustomsClearanceDetail.DocumentContent = oInternationalDocumentContentType;
                oCustomsClearanceDetail.DocumentContentSpecified = true;
            }

            Money oCustomsValue = new Money();
            oCustomsValue.Currency = oDb.FieldGetStringTrim("CV_CURR");
            // The customs value currency is always set, while the amount is marked specified only
            // when CV_AMOUNT is positive.
            if (oDb.FieldGetDecimal("CV_AMOUNT") > 0)
            {
                oCustomsValue.Amount = oDb.FieldGetDecimal("CV_AMOUNT");
                oCustomsValue.AmountSpecified = true;
            }
            oCustomsClearanceDetail.CustomsValue = oCustomsValue;


            // Commodities come from the slots C01 to C30. When no slot is filled, an empty array
            // is sent.
            oCustomsClearanceDetail.Commodities = getCommodities(oDb);

            oRequestedShipment.CustomsClearanceDetail = oCustomsClearanceDetail;

            // LabelSpecification
            string cPara_L_1 = oDb.FieldGetStringTrim("LABELFORM");
            string cPara_L_2 = oDb.FieldGetStringTrim("LABELSTTYP");
            // A label specification is sent only when both LABELFORM and LABELSTTYP are filled.
            // Unknown names fall back to COMMON2D for the format and PAPER_4X6 for the stock.
            if (!cPara_L_1.Equals(string.Empty) && !cPara_L_2.Equals(string.Empty))
            {
                LabelSpecification oLabelSpecification = new LabelSpecification();
                LabelFormatType oLabelFormatType = LabelFormatType.COMMON2D;
                if (LabelFormatType.COMMON2D.ToString() == cPara_L_1)
                {
                    oLabelFormatType = LabelFormatType.COMMON2D;
                }
                else if (LabelFormatType.LABEL_DATA_ONLY.ToString() == cPara_L_1)
                {
                    oLabelFormatType = LabelFormatType.LABEL_DATA_ONLY;
                }
                oLabelSpecification.LabelFormatType = oLabelFormatType;
                oLabelSpecification.LabelFormatTypeSpecified = true;
                LabelStockType oLabelStockType = LabelStockType.PAPER_4X6;
                if (cPara_L_2.Equals(string.Empty))
                {
                    oLabelStockType = LabelStockType.PAPER_85X11_BOTTOM_HALF_LABEL;
                }
                else if (LabelStockType.PAPER_4X6.ToString() == cPara_L_2)
                {
                    oLabelStockType = LabelStockType.PAPER_4X6;
                }
                else if (LabelStockType.PAPER_4X8.ToString() == cPara_L_2)
                {
                    oLabelStockType = LabelStockType.PAPER_4X8;
                }
                else if (LabelStockType.PAPER_4X9.ToString() == cPara_L_2)
                {
                    oLabelStockType = LabelStockType.PAPER_4X9;
                }
                else if (LabelStockType.PAPER_7X475.ToString() == cPara_L_2)
                {
                    oLabelStockType = LabelStockType.PAPER_7X475;
                }
                else if (LabelStockType.PAPER_85X11_BOTTOM_HALF_LABEL.ToString() == cPara_L_2)
                {
                    oLabelStockType = LabelStockType.PAPER_85X11_BOTTOM_HALF_LABEL;
                }
                else if (LabelStockType.PAPER_85X11_TOP_HALF_LABEL.ToString() == cPara_L_2)
                {
                    oLabelStockType = LabelStockType.PAPER_85X11_TOP_HALF_LABEL;
                }
                else if (LabelStockType.STOCK_4X6.ToString() == cPara_L_2)
                {
                    oLabelStockType = LabelStockType.STOCK_4X6;
                }
                else if (LabelStockType.STOCK_4X675_LEADING_DOC_TAB.ToString() == cPara_L_2)
                {
                    oLabelStockType = LabelStockType.STOCK_4X675_LEADING_DOC_TAB;
                }
                else if (LabelStockType.STOCK_4X675_TRAILING_DOC_TAB.ToString() == cPara_L_2)
                {
                    oLabelStockType = LabelStockType.STOCK_4X675_TRAILING_DOC_TAB;
                }
                else if (LabelStockType.STOCK_4X8.ToString() == cPara_L_2)
                {
                    oLabelStockType = LabelStockType.STOCK_4X8;
                }
                else if (LabelStockType.STOCK_4X9_LEADING_DOC_TAB.ToString() == cPara_L_2)
                {
                    oLabelStockType = LabelStockType.STOCK_4X9_LEADING_DOC_TAB;
                }
                else if (LabelStockType.STOCK_4X9_TRAILING_DOC_TAB.ToString() == cPara_L_2)
                {
                    oLabelStockType = LabelStockType.STOCK_4X9_TRAILING_DOC_TAB;
                }
                oLabelSpecification.LabelStockType = oLabelStockType;
                oLabelSpecification.LabelStockTypeSpecified = true;

                oRequestedShipment.LabelSpecification = oLabelSpecification;
            }




            // RATEREQTYP selects one rate request type. An empty or unknown value sends LIST, the
            // same as an exact LIST.
            string cPara_b = oDb.FieldGetStringTrim("RATEREQTYP");
            RateRequestType reType = RateRequestType.LIST;
            if (RateRequestType.LIST.ToString() == cPara_b)
            {
                reType = RateRequestType.LIST;
            }
            else if (RateRequestType.NONE.ToString() == cPara_b)
            {
                reType = RateRequestType.NONE;
            }
            else if (RateRequestType.PREFERRED.ToString() == cPara_b)
            {
                reType = RateRequestType.PREFERRED;
            }

            // The request always carries exactly one rate request type.
            RateRequestType[] reqType = new RateRequestType[1];
            reqType[0] = reType;
            oRequestedShipment.RateRequestTypes = reqType;
            // The package count is sent as text made from the integer field, so 2 becomes "2".
            oRequestedShipment.PackageCount = oDb.FieldGetInt("PACKCOUNT").ToString().Trim();

            // RequestedPackageLineItem
            // Sequence Number
            RequestedPackageLineItem requestedPackageLineItem = new RequestedPackageLineItem();
            // Only one package line item is built, and its sequence number comes from RP_SEQ as
            // text.
            requestedPackageLineItem.SequenceNumber = oDb.FieldGetInt("RP_SEQ").ToString().Trim();

            // Package weight works like total weight: it is attached only for a positive RP_VALUE,
            // and it has no units when RP_UNIT is neither KG nor LB.
            if (oDb.FieldGetDecimal("RP_VALUE") > 0)
            {
                Weight oPackWeight = new Weight();
                if (WeightUnits.KG.ToString() == oDb.FieldGetStringTrim("RP_UNIT"))
                {
                    oPackWeight.Units = WeightUnits.KG;
                    oPackWeight.UnitsSpecified = true;
                }
                else if (WeightUnits.LB.ToString() == oDb.FieldGetStringTrim("RP_UNIT"))
                {
                    oPackWeight.Units = WeightUnits.LB;
                    oPackWeight.UnitsSpecified = true;
                }
                oPackWeight.Value = oDb.FieldGetDecimal("RP_VALUE");
                oPackWeight.ValueSpecified = true;
                requestedPackageLineItem.Weight = oPackWeight;
            }
            Dimensions oDimensions = new Dimensions();
            // Dimensions are always attached, with length, width and height as integer text; 30,
            // 20 and 10 become "30", "20" and "10".
            oDimensions.Length = oDb.FieldGetInt("RP_DIML").ToString().Trim();
            oDimensions.Width = oDb.FieldGetInt("RP_DIMW").ToString().Trim();
            oDimensions.Height = oDb.FieldGetInt("RP_DIMH").ToString().Trim();
            // A non-empty RP_DIMU other than CM or IN is sent as CM, the starting value.
            if (!oDb.FieldGetStringTrim("RP_DIMU").Equals(string.Empty))
            {
                LinearUnits oLinearUnits = LinearUnits.CM;
                if (LinearUnits.CM.ToString() == oDb.FieldGetStringTrim("RP_DIMU"))
                {
                    oLinearUnits = LinearUnits.CM;
                }
                else if (LinearUnits.IN.ToString() == oDb.FieldGetStringTrim("RP_DIMU"))
                {
                    oLinearUnits = LinearUnits.IN;
                }
                oDimensions.Units = oLinearUnits;
                oDimensions.UnitsSpecified = true;
            }
            requestedPackageLineItem.Dimensions = oDimensions;
            requestedPackageLineItem.ItemDescription = oDb.FieldGetStringTrim("ITEM_DESC");
            cField = oDb.FieldGetStringTrim("REFERENCE");
            // A non-empty REFERENCE becomes the single customer reference, of type
            // CUSTOMER_REFERENCE.
            if (!cField.Equals(string.Empty))
            {
                CustomerReference oCustomerReference = new CustomerReference();
                oCustomerReference.CustomerReferenceType = CustomerReferenceType.CUSTOMER_REFERENCE;
                oCustomerReference.Value = cField;
                oCustomerReference.CustomerReferenceTypeSpecified = true;
                CustomerReference[] oCustomerReferences = new CustomerReference[1];
                oCustomerReferences[0] = oCustomerReference;
                requestedPackageLineItem.CustomerReferences = oCustomerReferences;
            }

            cPara_b = oDb.FieldGetStringTrim("SPSR_TYPE");
            // lSonder records whether any package special service part was filled. The services
            // object is attached only when one of the three blocks below sets it.
            bool lSonder = false;
            PackageSpecialServicesRequested oPackRequested = new PackageSpecialServicesRequested();
            // The type list holds the SPSR_TYPE value as given, then DRY_ICE when ICE_VALUE is
            // positive. With SPSR_TYPE filled and ICE_VALUE 2.5, the list holds two entries, the
            // SPSR_TYPE value first.
            if (!cPara_b.Equals(string.Empty) || oDb.FieldGetDecimal("ICE_VALUE") > 0)
            {
                System.Collections.Generic.List<string> packgeSS = new System.Collections.Generic.List<string>();
                if (!cPara_b.Equals(string.Empty))
                {
                    packgeSS.Add(cPara_b);
                }
                if (oDb.FieldGetDecimal("ICE_VALUE") > 0)
                {
                    packgeSS.Add("DRY_ICE");
                }
                oPackRequested.SpecialServiceTypes = packgeSS.ToArray();
                lSonder = true;
            }

            cPara_b = oDb.FieldGetStringTrim("SPSR_DGDA");
            if (!string.IsNullOrEmpty(cPara_b))
            {
                // A non-empty SPSR_DGDA that is neither ACCESSIBLE nor INACCESSIBLE is sent as
                // ACCESSIBLE. The cargo aircraft flag is copied from SPSR_CAIR.
                DangerousGoodsAccessibilityType accessibilityType = DangerousGoodsAccessibilityType.ACCESSIBLE;
                if (DangerousGoodsAccessibilityType.ACCESSIBLE.ToString() == cPara_b)
                {
                    accessibilityType = DangerousGoodsAccessibilityType.ACCESSIBLE;
                }
                if (DangerousGoodsAccessibilityType.INACCESSIBLE.ToString() == cPara_b)
                {
                    accessibilityType = DangerousGoodsAccessibilityType.INACCESSIBLE;
                }
                DangerousGoodsDetail oDangerousGoodsDetail = new DangerousGoodsDetail();
                oDangerousGoodsDetail.Accessibility = accessibilityType;
                oDangerousGoodsDetail.AccessibilitySpecified = true;
                oDangerousGoodsDetail.CargoAircraftOnly = oDb.FieldGetBool("SPSR_CAIR");
                oPackRequested.DangerousGoodsDetail = oDangerousGoodsDetail;
                lSonder = true;
            }

            // The package's dry ice weight uses ICE_VALUE and ICE_UNITS, separate from the
            // shipment-level SSRDI fields. An unknown unit leaves the units unspecified.
            if (oDb.FieldGetDecimal("ICE_VALUE") > 0)
            {
                Weight oDryIceWeight = new Weight();
                if (WeightUnits.KG.ToString() == oDb.FieldGetStringTrim("ICE_UNITS"))
                {
                    oDryIceWeight.Units = WeightUnits.KG;
                    oDryIceWeight.UnitsSpecified = true;
                }
                else if (WeightUnits.LB.ToString() == oDb.FieldGetStringTrim("ICE_UNITS"))
                {
                    oDryIceWeight.Units = WeightUnits.LB;
                    oDryIceWeight.UnitsSpecified = true;
                }
                oDryIceWeight.Value = oDb.FieldGetDecimal("ICE_VALUE");
                oDryIceWeight.ValueSpecified = true;
                oPackRequested.DryIceWeight = oDryIceWeight;
                lSonder = true;
            }
            if (lSonder)
            {
                requestedPackageLineItem.SpecialServicesRequested = oPackRequested;
            }



            // Package insured value is attached only for a positive ISV_AMOUNT, independently of
            // the shipment-level INS_AMOUNT.
            if (oDb.FieldGetDecimal("ISV_AMOUNT") > 0)
            {
                Money oInsuredValue = new Money();
                oInsuredValue.Currency = oDb.FieldGetStringTrim("ISV_CURR");
                oInsuredValue.Amount = oDb.FieldGetDecimal("ISV_AMOUNT");
                oInsuredValue.AmountSpecified = true;
                requestedPackageLineItem.InsuredValue = oInsuredValue;
            }


            // The single line item always stands for a group of one package, whatever PACKCOUNT
            // says.
            requestedPackageLineItem.GroupPackageCount = "1";
            RequestedPackageLineItem[] reqLinItems = new RequestedPackageLineItem[1];
            reqLinItems[0] = requestedPackageLineItem;
            oRequestedShipment.RequestedPackageLineItems = reqLinItems;


            return oRequestedShipment;
        }

    }
}
