/*
 * Runs one rate query against a SOAP rate web service, and the constructor drives the whole run.
 * setArgs checks the command-line arguments and stores them in fields, and the constructor reads
 * those fields afterwards, so setArgs must succeed before any database or service work starts. The
 * first record of an Advantage input table is turned into a RateRequest by getRequest and its
 * static builder helpers. The request is sent through the generated RateService proxy, and the
 * reply is written as rows into an output table. The outgoing request, without its authentication
 * detail, and the reply are also saved as XML files. A progress dialog shows each stage, and
 * exceptions raised in the main flow are recorded as a single row in the output table.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Advantage.Data.Provider;
using AsalLib;
using RateWebServiceClient.RateServiceWebReference;

namespace FedexRateService
{
    /// <summary>
    /// All work happens inside the constructor, so creating an instance performs the complete
    /// request-and-store cycle. The private static helpers only read fields of the current input
    /// record and build the nested request objects.
    /// </summary>
    class FedexRateService
    {
        /// <summary>
        /// Output table handle. Both the normal reply handling and the two catch blocks assign this
        /// field by opening cReturnFile on the shared connection.
        /// </summary>
        private AdsDbServer oDbFedReturn;
        
        /// <summary>
        /// Name of the input table, taken from the first argument. It is joined directly to cPath,
        /// both for the existence checks and when the table is opened.
        /// </summary>
        private String cUebergabeFile = String.Empty;
        /// <summary>
        /// Name of the output table, taken from the second argument. Rows are only written when
        /// cPath plus this name exists as a file.
        /// </summary>
        private String cReturnFile = String.Empty;
        /// <summary>
        /// Data directory from the third argument. It is used as the Advantage Data Source and as a
        /// plain string prefix for file names, so it needs its trailing separator.
        /// </summary>
        private String cPath = String.Empty;
        /// <summary>
        /// Directory from the fourth argument. sendRate.xml and ReturnRate.xml are created here by
        /// simple concatenation, so it also needs a trailing separator.
        /// </summary>
        private String cPathPDF = String.Empty;
        /// <summary>
        /// Operation selector from the fifth argument. Only the exact, case-sensitive value
        /// RATESERVICE triggers a request; any other value opens and closes the input table without
        /// contacting the service.
        /// </summary>
        private String cDo = String.Empty;
        /// <summary>
        /// Service endpoint from the sixth argument. It is assigned to the proxy's Url before the
        /// call.
        /// </summary>
        private String cUrl = String.Empty;
        /// <summary>
        /// Optional proxy from the seventh argument. When it stays empty, the system proxy is used
        /// instead.
        /// </summary>
        private String userProxyAdresse = String.Empty;

        /// <summary>
        /// Shared by the input table, the output table and the catch blocks. Its connection string
        /// is set and it is opened only after setArgs has succeeded.
        /// </summary>
        private AdsConnection oAdsConnection = new AdsConnection();

        /// <summary>
        /// Performs the whole run. It validates the arguments, sets up the service proxy and the
        /// database connection, and builds the request from the first input record. It then sends
        /// the request, dumps the request and the reply as XML, and maps the reply into output
        /// rows. When setArgs fails, nothing else happens beyond the dialog being shown. The
        /// version string is shown in the dialog and, on errors, in the message box.
        /// </summary>
        public FedexRateService(String[] args, String version)
        {
            // The dialog is shown before validation so that progress text can be appended at each
            // stage. Each Refresh call repaints it, because the work runs synchronously on the
            // same thread.
            ProgressDialog DialogPro = new ProgressDialog();
            DialogPro.labelUeber.Text = version;
            DialogPro.Show();
            DialogPro.textBox1.Text = "Beginn";
            DialogPro.Refresh();
            // setArgs fills the path, file, operation, URL and proxy fields. When it returns
            // false, an error box has already been shown and the constructor does nothing more.
            if (setArgs(args, version))
            {
                try
                {
                    // The generated SOAP client proxy. Its Url is replaced by the command-line
                    // endpoint, so the address compiled into the web reference is not used.
                    RateService rateService = new RateService();
                    rateService.Url = cUrl;
                    rateService.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    // An empty proxy argument selects the system-configured proxy. Otherwise a
                    // WebProxy is built from the given address with bypassOnLocal set to true, so
                    // local addresses skip the proxy.
                    if (userProxyAdresse.Equals(String.Empty))
                    {
                        rateService.Proxy = System.Net.WebRequest.GetSystemWebProxy();
                    }
                    else
                    {
                        rateService.Proxy = new System.Net.WebProxy(userProxyAdresse, true);
                    }
                    // Both the service and the proxy authenticate with the default credentials of
                    // the current Windows user.
                    rateService.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    // Opens the data directory as a local Advantage server with CDX tables and
                    // compatible locking. Table names passed to AdsDbServer later are resolved
                    // against this Data Source.
                    oAdsConnection.ConnectionString = "Data Source =" + cPath +
                                                          ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
                    oAdsConnection.Open();

                    // This check repeats the one in setArgs, but it also covers the case where
                    // cPath was accepted there. The two strings are joined without a separator,
                    // for example "D:\ship\" + "in.dbf".
                    if (File.Exists(cPath + cUebergabeFile))
                    {
                        AdsDbServer oDbFedEx = new AdsDbServer(cUebergabeFile, oAdsConnection);

                        // IsUsed is checked before any field access. When the table could not be
                        // opened, the run ends silently without writing any output row.
                        if (oDbFedEx.IsUsed)
                        {
                            // Only the first record is used. getRequest reads every value from the
                            // record the table is positioned on after GoTop.
                            oDbFedEx.GoTop();
                            if (cDo == "RATESERVICE")
                            {
                                DialogPro.textBox1.Text = "Anfrage zusammenstellen";
                                DialogPro.textBox1.Refresh();
                                // Builds the complete request from the current input record,
                                // including the credentials, the client and transaction data, and
                                // the shipment.
                                RateRequest rateRequest = getRequest(oDbFedEx);
                                DialogPro.textBox1.Text += Environment.NewLine + "Anfrage senden und warten auf Antwort";
                                DialogPro.textBox1.Refresh();

                                // The outgoing request is written to sendRate.xml with indentation
                                // and one attribute per line. This file is produced before the
                                // service call, so it exists even when the call then fails.
                                System.Xml.Serialization.XmlSerializer xsRq =
                                    new System.Xml.Serialization.XmlSerializer(typeof (RateRequest));
                                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                                settings.Indent = true;
                                settings.NewLineHandling = System.Xml.NewLineHandling.Replace;
                                settings.NewLineOnAttributes = true;
                                System.Xml.XmlWriter wsRq =
                                    System.Xml.XmlWriter.Create(cPathPDF + "sendRate.xml", settings);
                                // The authentication detail is removed for serialization and then
                                // put back before the call. As a result, the key and password read
                                // from the input record do not appear in sendRate.xml, while the
                                // request actually sent still carries them. This restore must stay
                                // ahead of getRates.
                                WebAuthenticationDetail authDetail = rateRequest.WebAuthenticationDetail;
                                rateRequest.WebAuthenticationDetail = null;
                                xsRq.Serialize(wsRq, rateRequest);
                                rateRequest.WebAuthenticationDetail = authDetail;
                                wsRq.Close();

                                // A synchronous SOAP call. A SOAP fault surfaces as SoapException
                                // and is handled by the first catch block.
                                RateReply rateReply = rateService.getRates(rateRequest);

                                DialogPro.textBox1.Text += Environment.NewLine + "Antwort erhalten";
                                DialogPro.textBox1.Refresh();
                                // The reply is written to ReturnRate.xml. The XmlWriter here is
                                // created without the settings object, so the default writer
                                // settings apply to this file.
                                xsRq = new System.Xml.Serialization.XmlSerializer(typeof (RateReply));
                                settings = new System.Xml.XmlWriterSettings();
                                settings.Indent = true;
                                wsRq = System.Xml.XmlWriter.Create(cPathPDF + "ReturnRate.xml");
                                xsRq.Serialize(wsRq, rateReply);
                                wsRq.Close();

                                // When the output table file does not exist, the reply is only
                                // available in ReturnRate.xml and no rows are written.
                                if (File.Exists(cPath + cReturnFile))
                                {
                                    DialogPro.textBox1.Text += Environment.NewLine + "Antwort auswerten";
                                    DialogPro.textBox1.Refresh();
                                    oDbFedReturn = new AdsDbServer(cReturnFile, oAdsConnection);
                                    if (oDbFedReturn.IsUsed)
                                    {
                                        // ERROR and FAILURE take the else branch, which writes one
                                        // row per notification. Every other severity is treated as
                                        // a usable reply with rate details.
                                        if ((rateReply.HighestSeverity != NotificationSeverityType.ERROR)
                                            && (rateReply.HighestSeverity != NotificationSeverityType.FAILURE))
                                        {
                                            // Collects every notification as "SEVERITY message"
                                            // followed by a newline. For example, a single NOTE
                                            // notification with the message "ok" gives "NOTE ok"
                                            // and a line break. This text goes into RETWERT1 of
                                            // each row written below.
                                            String cText = String.Empty;
                                            for (int i = 0; i < rateReply.Notifications.Length; i++)
                                            {
                                                cText = cText + rateReply.Notifications[i].Severity + " " +
                                                        rateReply.Notifications[i].Message +
                                                        Environment.NewLine;
                                            }
                                            // With rate details present, one output row is
                                            // appended per RateReplyDetail. Without them, the else
                                            // branch further down writes a single summary row.
                                            if (rateReply.RateReplyDetails != null)
                                            {
                                                foreach (RateReplyDetail rateReplyDetails in rateReply.RateReplyDetails)
                                                {

                                                    // Append positions the table on a new record, and
                                                    // every following FieldputString and FieldputDecimal
                                                    // call writes into that record until the next
                                                    // Append.
                                                    oDbFedReturn.Append();
                                                    oDbFedReturn.FieldputString("RETWERT1", cText);
                                                    oDbFedReturn.FieldputString("TRANSID",
                                                                                rateReply.TransactionDetail.
                                                                                    CustomerTransactionId);
                                                    // Only NOTE, WARNING and SUCCESS map to the codes N,
                                                    // W and S. Any other non-error severity leaves
                                                    // ERRORLEVEL unwritten.
                                                    if (rateReply.HighestSeverity == NotificationSeverityType.NOTE)
                                                    {
                                                        oDbFedReturn.FieldputString("ERRORLEVEL", "N");
                                                    }
                                                    if (rateReply.HighestSeverity == NotificationSeverityType.WARNING)
                                                    {
                                                        oDbFedReturn.FieldputString("ERRORLEVEL", "W");
                                                    }
                                                    if (rateReply.HighestSeverity == NotificationSeverityType.SUCCESS)
                                                    {
                                                        oDbFedReturn.FieldputString("ERRORLEVEL", "S");
                                                    }
                                                    // The service type is stored by its enum name, so it
                                                    // matches the strings that getRequestedShipment
                                                    // accepts in the SERVICE field.
                                                    oDbFedReturn.FieldputString("SERVICETYP",
                                                                                rateReplyDetails.ServiceType.ToString());
                                                    // Every rated shipment detail of this reply detail
                                                    // writes into the same output row. When several of
                                                    // them match the rate-type filter, the later ones
                                                    // overwrite the fields written by the earlier ones.
                                                    foreach (
                                                        RatedShipmentDetail ratedShipmentDetail in
                                                            rateReplyDetails.RatedShipmentDetails)
                                                    {
                                                        // Only the RATED_ACCOUNT_SHIPMENT and
                                                        // PAYOR_ACCOUNT_PACKAGE rate types are stored.
                                                        // Details with any other rate type are skipped, so a
                                                        // reply detail with none of these types yields a row
                                                        // holding only the message, ID, level and service
                                                        // type.
                                                        if ((ratedShipmentDetail.ShipmentRateDetail.RateType
                                                            .Equals(ReturnedRateType.RATED_ACCOUNT_SHIPMENT))
                                                            || (ratedShipmentDetail.ShipmentRateDetail.RateType.
                                                                Equals(ReturnedRateType.PAYOR_ACCOUNT_PACKAGE)))
                                                        {
                                                            // RATETYPE records which of the two accepted rate
                                                            // types filled the charge fields of this row.
                                                            oDbFedReturn.FieldputString("RATETYPE",
                                                                                        ratedShipmentDetail
                                                                                            .ShipmentRateDetail.
                                                                                            RateType.ToString());

                                                            // The currency is only copied when both the charge
                                                            // and its currency are present, BASECHARGE when the
                                                            // charge is present.
                                                            if (ratedShipmentDetail.ShipmentRateDetail.TotalBaseCharge !=
                                                                null)
                                                            {
                                                                if (ratedShipmentDetail.ShipmentRateDetail.TotalBaseCharge.Currency != null)
                                                                {
                                                                    oDbFedReturn.FieldputString("CURRENCY", ratedShipmentDetail.ShipmentRateDetail.TotalBaseCharge.Currency);

                                                                }
                                                                oDbFedReturn.FieldputDecimal("BASECHARGE",
                                                                                             ratedShipmentDetail
                                                                                                 .ShipmentRateDetail.
                                                                                                 TotalBaseCharge.Amount);
                                                            }
                                                            // Each total is written only when the reply contains
                                                            // it. Fields of a missing total keep whatever value
                                                            // a newly appended record has.
                                                            if (ratedShipmentDetail.ShipmentRateDetail.
                                                                TotalFreightDiscounts != null)
                                                            {
                                                                oDbFedReturn.FieldputDecimal("FREIGHTDIS",
                                                                                             ratedShipmentDetail
                                                                                                 .ShipmentRateDetail.
                                                                                                 TotalFreightDiscounts.
                                                                                                 Amount);
                                                            }
                                                            if (ratedShipmentDetail.ShipmentRateDetail.
                                                                TotalNetFreight != null)
                                                            {
                                                                oDbFedReturn.FieldputDecimal("NETFREIGHT",
                                                                                             ratedShipmentDetail
                                                                                                 .ShipmentRateDetail.
                                                                                                 TotalNetFreight.Amount);
                                                            }
                                                            if (ratedShipmentDetail.ShipmentRateDetail.
                                                                TotalSurcharges != null)
                                                            {
                                                                oDbFedReturn.FieldputDecimal("SURCHARGES",
                                                                                             ratedShipmentDetail
                                                                                                 .ShipmentRateDetail.
                                                                                                 TotalSurcharges.Amount);
                                                            }
                                                            if (ratedShipmentDetail.ShipmentRateDetail.
                                                                TotalNetFedExCharge != null)
                                                            {
                                                                oDbFedReturn.FieldputDecimal("FEDCHARGE",
                                                                                             ratedShipmentDetail
                                                                                                 .ShipmentRateDetail.
                                                                                                 TotalNetFedExCharge.
                                                                                                 Amount);
                                                            }
                                                            if (ratedShipmentDetail.ShipmentRateDetail.
                                                                TotalBillingWeight != null)
                                                            {
                                                                // The billing weight unit is stored as its enum name
                                                                // and the value as a decimal. Both are written
                                                                // together when TotalBillingWeight is present.
                                                                oDbFedReturn.FieldputString("TOTALBUNIT",
                                                                                            ratedShipmentDetail
                                                                                                .ShipmentRateDetail.
                                                                                                TotalBillingWeight.Units.
                                                                                                ToString());
                                                                oDbFedReturn.FieldputDecimal("TOTALBVAL",
                                                                                             ratedShipmentDetail
                                                                                                 .ShipmentRateDetail.
                                                                                                 TotalBillingWeight.
                                                                                                 Value);
                                                            }
                                                            // Reset for each rated shipment detail. When no FUEL
                                                            // surcharge is present, FUEL is not written and the
                                                            // subtraction further down uses zero.
                                                            decimal cFuel = 0;
                                                            // A missing Surcharges array is replaced by an empty
                                                            // one, so the loop simply runs zero times instead of
                                                            // failing on null.
                                                            foreach (
                                                                Surcharge surcharge in
                                                                    ratedShipmentDetail.ShipmentRateDetail.
                                                                        Surcharges ?? new Surcharge[0])
                                                            {
                                                                if (surcharge.SurchargeType.Equals
                                                                    (SurchargeType.FUEL))
                                                                {
                                                                    // When more than one FUEL surcharge is present, each
                                                                    // one overwrites FUEL, and the last one is the
                                                                    // amount used in SURCHOTHER.
                                                                    cFuel = surcharge.Amount.Amount;
                                                                    oDbFedReturn.FieldputDecimal("FUEL", cFuel);
                                                                }
                                                            }
                                                            // SURCHOTHER is derived as net charge minus net
                                                            // freight minus fuel. Example: a net charge of
                                                            // 120.00, net freight of 100.00 and fuel of 8.00
                                                            // give 12.00. It is written only when the reply
                                                            // holds both TotalNetFedExCharge and TotalNetFreight.
                                                            if ((ratedShipmentDetail.ShipmentRateDetail.TotalNetFedExCharge != null)
                                                                && (ratedShipmentDetail.ShipmentRateDetail.TotalNetFreight != null))
                                                            {
                                                                oDbFedReturn.FieldputDecimal("SURCHOTHER",
                                                                                             ratedShipmentDetail
                                                                                                 .ShipmentRateDetail.
                                                                                                 TotalNetFedExCharge.Amount -
                                                                                             ratedShipmentDetail
                                                                                                 .ShipmentRateDetail.
                                                                                                 TotalNetFreight.Amount -
                                                                                             cFuel);
                                                            }
                                                         }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A reply without rate details still produces one
                                                // row with the notification text, the transaction ID
                                                // and the severity code, so the caller always finds
                                                // a result row for a non-error reply.
                                                oDbFedReturn.Append();
                                                oDbFedReturn.FieldputString("RETWERT1", cText);
                                                oDbFedReturn.FieldputString("TRANSID",
                                                                            rateReply.TransactionDetail.
                                                                                CustomerTransactionId);
                                                if (rateReply.HighestSeverity == NotificationSeverityType.NOTE)
                                                {
                                                    oDbFedReturn.FieldputString("ERRORLEVEL", "N");
                                                }
                                                if (rateReply.HighestSeverity == NotificationSeverityType.WARNING)
                                                {
                                                    oDbFedReturn.FieldputString("ERRORLEVEL", "W");
                                                }
                                                if (rateReply.HighestSeverity == NotificationSeverityType.SUCCESS)
                                                {
                                                    oDbFedReturn.FieldputString("ERRORLEVEL", "S");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For ERROR and FAILURE replies, each notification
                                            // gets its own row holding the message and the
                                            // notification code. TRANSID and ERRORLEVEL are not
                                            // written on this path.
                                            for (int i = 0; i < rateReply.Notifications.Length; i++)
                                            {
                                                oDbFedReturn.Append();
                                                oDbFedReturn.FieldputString("RETWERT1",
                                                                            rateReply.Notifications[i].Message);
                                                oDbFedReturn.FieldputString("ERRORCODE", rateReply.Notifications[i].Code);
                                            }
                                        }
                                        // The output table is closed once all reply rows are
                                        // written. It is reopened only by the catch blocks.
                                        oDbFedReturn.Close();
                                    }

                                }
                            }
                            // The input table is closed whether or not a request was sent, because
                            // cDo did not match or the return file was missing.
                            oDbFedEx.Close();
                        }
                    }
                    // The dialog is hidden only at the end of the normal path.
                    DialogPro.Hide();
                }
                catch (System.Web.Services.Protocols.SoapException e)
                {
                    // The SOAP fault catch is listed before the general one so that service faults
                    // are recorded with their fault detail. ErrorHandler receives the exception
                    // and the data path.
                    ErrorHandler eH = new ErrorHandler(e, cPath);
                    oDbFedReturn = new AdsDbServer(cReturnFile, oAdsConnection);
                    if (oDbFedReturn.IsUsed)
                    {
                        oDbFedReturn.Append();
                        // The SOAP fault detail (the fault message when there is no detail) is
                        // stored as the message, and FILE is marked so the caller can tell that
                        // this row comes from an exception rather than from a rate reply.
                        oDbFedReturn.FieldputString("RETWERT1", e.Detail != null ? e.Detail.InnerText : e.Message);
                        // FILE holds the marker TEST on both exception paths, and nowhere else in
                        // this code.
                        oDbFedReturn.FieldputString("FILE", "TEST");
                        oDbFedReturn.Close();
                    }
                }
                catch (System.Exception e)
                {
                    // Any other exception from the main flow, such as failures in opening the
                    // connection, writing the XML files or mapping the reply, ends up here.
                    // Exception.ToString() stores the type, the message and the stack trace in
                    // RETWERT1.
                    ErrorHandler eH = new ErrorHandler(e, cPath);
                    oDbFedReturn = new AdsDbServer(cReturnFile, oAdsConnection);
                    if (oDbFedReturn.IsUsed)
                    {
                        oDbFedReturn.Append();
                        oDbFedReturn.FieldputString("RETWERT1", e.ToString());
                        oDbFedReturn.FieldputString("FILE", "TEST");
                        oDbFedReturn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the seven positional arguments into the fields. Arguments one to six are required
        /// and must be non-empty, while the seventh, the proxy, is optional. Alongside the checks
        /// it builds a numbered echo of the received values. It returns true only when no error
        /// text was collected. Missing arguments are reported together rather than one at a time.
        /// </summary>
        private Boolean setArgs(String[] args, String version)
        {
            String cError = String.Empty;
            String cInputInfo = String.Empty;

            // cInputInfo lists each position with the value received. A missing or empty value
            // leaves the entry blank after the equals sign.
            cInputInfo += "1 - Übergabedatei = ";
            if (args.Length < 1 || args[0].Equals(String.Empty))
            {
                cError = cError + "- Übergabedatei nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cUebergabeFile = args[0];
                cInputInfo += cUebergabeFile;
            }
            cInputInfo += Environment.NewLine;
            cInputInfo += "2 - Rückgabedatei = ";
            if (args.Length < 2 || args[1].Equals(String.Empty))
            {
                cError = cError + "- Rückgabedatei nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cReturnFile = args[1];
                cInputInfo += cReturnFile;
            }
            cInputInfo += Environment.NewLine;
            cInputInfo += "3 - Datenpfad = ";
            if (args.Length < 3 || args[2].Equals(String.Empty))
            {
                cError = cError + "- Datenpfad nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cPath = args[2];
                cInputInfo += cPath;
            }
            cInputInfo += Environment.NewLine;
            cInputInfo += "4 - Pdf Pfad = ";
            if (args.Length < 4 || args[3].Equals(String.Empty))
            {
                cError = cError + "- Pdf Datenpfad nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cPathPDF = args[3];
                cInputInfo += cPathPDF;
            }
            cInputInfo += Environment.NewLine;
            cInputInfo += "5 - Servicetyp = ";
            if (args.Length < 5 || args[4].Equals(String.Empty))
            {
                cError = cError + "- Servicetyp nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cDo = args[4];
                cInputInfo += cDo;
            }
            cInputInfo += Environment.NewLine;
            cInputInfo += "6 - Url = ";
            if (args.Length < 6 || args[5].Equals(String.Empty))
            {
                cError = cError + "- URL nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cUrl = args[5];
                cInputInfo += cUrl;
            }
            cInputInfo += Environment.NewLine;
            cInputInfo += "7 - Proxy = ";
            // The proxy is the only optional argument, so a missing or empty seventh value adds no
            // error text.
            if (args.Length >= 7 && !args[6].Equals(String.Empty))
            {
                userProxyAdresse = args[6];
                cInputInfo += userProxyAdresse;
            }
            cInputInfo += Environment.NewLine;

            // The existence check only runs when both the path and the file name were given.
            // Otherwise the earlier "not given" messages already explain the failure.
            if (!cPath.Equals(String.Empty) && !cUebergabeFile.Equals(String.Empty))
            {
                if (!File.Exists(cPath + cUebergabeFile))
                {
                    cError = cError + "Übergabedatei nicht vorhanden!" + Environment.NewLine;
                }
            }
            // The message shows the version first, then the collected errors, then the echo of all
            // arguments. For example, a call with five arguments lists the missing URL and shows
            // the proxy line empty.
            if (!cError.Equals(String.Empty))
            {
                cError = version + Environment.NewLine + Environment.NewLine + cError;
                cError = cError + Environment.NewLine + cInputInfo;
                MessageBox.Show(cError, "Fehler");
            }
            // True exactly when every check passed. The constructor skips all further work on
            // false.
            return cError.Equals(String.Empty);
        }

        /// <summary>
        /// Combines the authentication, client, transaction and shipment parts, each read from the
        /// current record of the given table. The table must already be positioned, which the
        /// constructor does with GoTop.
        /// </summary>
        private static RateRequest getRequest(AdsDbServer oDb)
        {
            RateRequest request = new RateRequest();
            // A freshly created VersionId is attached without any values being set here.
            request.Version = new VersionId();//WS Version Info
            request.WebAuthenticationDetail = getWebAuthenticationDetail(oDb);
            request.ClientDetail = getClientDetail(oDb);
            request.TransactionDetail = getTransactionDetail(oDb);
            request.RequestedShipment = getRequestedShipment(oDb);

            return request;
        }

        /// <summary>
        /// Wraps the user credential, which is the only part of the authentication detail filled
        /// here.
        /// </summary>
        private static WebAuthenticationDetail getWebAuthenticationDetail(AdsDbServer oDb)
        {
            WebAuthenticationDetail wad = new WebAuthenticationDetail();
            wad.UserCredential = getUserCredential(oDb);

            return wad;
        }

        /// <summary>
        /// A_KEY and A_PASSWORD become the service credential. The constructor keeps this object
        /// out of sendRate.xml.
        /// </summary>
        private static WebAuthenticationCredential getUserCredential(AdsDbServer oDb)
        {
            WebAuthenticationCredential userCredential = new WebAuthenticationCredential();
            userCredential.Key = oDb.FieldGetStringTrim("A_KEY");
            userCredential.Password = oDb.FieldGetStringTrim("A_PASSWORD");

            return userCredential;
        }

        /// <summary>
        /// The account and meter numbers come from A_ACCOUNT and A_METER.
        /// </summary>
        private static ClientDetail getClientDetail(AdsDbServer oDb)
        {
            ClientDetail cd = new ClientDetail();
            cd.AccountNumber = oDb.FieldGetStringTrim("A_ACCOUNT");
            cd.MeterNumber = oDb.FieldGetStringTrim("A_METER");

            return cd;
        }

        /// <summary>
        /// TRANS_ID is sent as the customer transaction ID. The reply handling writes back the
        /// value returned by the service into TRANSID.
        /// </summary>
        private static TransactionDetail getTransactionDetail(AdsDbServer oDb)
        {
            TransactionDetail td = new TransactionDetail();
            td.CustomerTransactionId = oDb.FieldGetStringTrim("TRANS_ID");

            return td;
        }

        /// <summary>
        /// Builds one commodity from fields whose names start with "C", the two-character number
        /// and an underscore. For example, cNr "02" reads C02_NAME, C02_NOP, C02_DESCR and so on.
        /// Integer fields are sent as their decimal string form.
        /// </summary>
        private static Commodity getCommodity(String cNr, AdsDbServer oDb)
        {
            Commodity com = new Commodity();
            String cField = "C" + cNr + "_";
            cField = cField + "NAME";
            com.Name = oDb.FieldGetStringTrim(cField);
            cField = "C" + cNr + "_" + "NOP";
            com.NumberOfPieces = oDb.FieldGetInt(cField).ToString().Trim();
            cField = "C" + cNr + "_" + "DESCR";
            com.Description = oDb.FieldGetStringTrim(cField);
            cField = "C" + cNr + "_" + "COUNT";
            com.CountryOfManufacture = oDb.FieldGetStringTrim(cField);
            cField = "C" + cNr + "_" + "HC";
            com.HarmonizedCode = oDb.FieldGetStringTrim(cField);
            Weight weight = new Weight();
            cField = "C" + cNr + "_" + "W_UNIT";
            // Only the exact strings KG and LB set the unit. Any other value leaves Units at the
            // enum's default, and no Specified flag is set on this weight.
            if (WeightUnits.KG.ToString() == oDb.FieldGetStringTrim(cField))
            {
                weight.Units = WeightUnits.KG;
            }
            else if (WeightUnits.LB.ToString() == oDb.FieldGetStringTrim(cField))
            {
                weight.Units = WeightUnits.LB;
            }

            cField = "C" + cNr + "_" + "W_VAL";
            weight.Value = oDb.FieldGetDecimal(cField);
            com.Weight = weight;
            cField = "C" + cNr + "_" + "QUANT";
            com.Quantity = oDb.FieldGetInt(cField).ToString().Trim();
            cField = "C" + cNr + "_" + "UNITS";
            com.QuantityUnits = oDb.FieldGetStringTrim(cField);
            Money unitPrice = new Money();
            cField = "C" + cNr + "_" + "UNCUR";
            unitPrice.Currency = oDb.FieldGetStringTrim(cField);
            cField = "C" + cNr + "_" + "UNAM";
            unitPrice.Amount = oDb.FieldGetDecimal(cField);
            com.UnitPrice = unitPrice;
            Money customsValue = new Money();
            cField = "C" + cNr + "_" + "CUVAL";
            customsValue.Currency = oDb.FieldGetStringTrim(cField);
            cField = "C" + cNr + "_" + "CUAM";
            customsValue.Amount = oDb.FieldGetDecimal(cField);
            com.CustomsValue = customsValue;

            return com;
        }

        /// <summary>
        /// Maps the shipment-level fields of the current record onto a RequestedShipment. Optional
        /// parts are attached only when their fields are non-empty or their amounts are above zero.
        /// Code fields are compared against enum names, so the table must hold the exact names.
        /// Unrecognised names fall back to the default chosen in each block.
        /// </summary>
        private static RequestedShipment getRequestedShipment(AdsDbServer oDb)
        {
            RequestedShipment rs = new RequestedShipment();

            // The ship time is the local time of the run, not a value from the table.
            rs.ShipTimestamp = DateTime.Now;
            rs.ShipTimestampSpecified = true;

            // An empty DROPOFF leaves the drop-off type out of the request entirely. A non-empty
            // value that matches no name falls back to BUSINESS_SERVICE_CENTER.
            String cCodeType = oDb.FieldGetStringTrim("DROPOFF");
            if (!cCodeType.Equals(String.Empty))
            {
                DropoffType dType = DropoffType.BUSINESS_SERVICE_CENTER;
                if (DropoffType.BUSINESS_SERVICE_CENTER.ToString() == cCodeType)
                {
                    dType = DropoffType.BUSINESS_SERVICE_CENTER;
                }
                else if (DropoffType.DROP_BOX.ToString() == cCodeType)
                {
                    dType = DropoffType.DROP_BOX;
                }
                else if (DropoffType.REGULAR_PICKUP.ToString() == cCodeType)
                {
                    dType = DropoffType.REGULAR_PICKUP;
                }
                else if (DropoffType.REQUEST_COURIER.ToString() == cCodeType)
                {
                    dType = DropoffType.REQUEST_COURIER;
                }
                else if (DropoffType.STATION.ToString() == cCodeType)
                {
                    dType = DropoffType.STATION;
                }

                rs.DropoffType = dType;
                // The generated types follow the XmlSerializer convention, where a value-type
                // member with a Specified flag is only serialized when the flag is true. Setting
                // the type alone would not send it.
                rs.DropoffTypeSpecified = true;
            }

            cCodeType = oDb.FieldGetStringTrim("SERVICE");
            if (!cCodeType.Equals(String.Empty))
            {
                // An empty SERVICE omits the service type. An unknown non-empty value is sent as
                // EUROPE_FIRST_INTERNATIONAL_PRIORITY.
                ServiceType sType = ServiceType.EUROPE_FIRST_INTERNATIONAL_PRIORITY;
                if (ServiceType.EUROPE_FIRST_INTERNATIONAL_PRIORITY.ToString() == cCodeType)
                {
                    sType = ServiceType.EUROPE_FIRST_INTERNATIONAL_PRIORITY;
                }
                else if (ServiceType.FEDEX_1_DAY_FREIGHT.ToString() == cCodeType)
                {
                    sType = ServiceType.FEDEX_1_DAY_FREIGHT;
                }
                else if (ServiceType.FEDEX_2_DAY.ToString() == cCodeType)
                {
                    sType = ServiceType.FEDEX_2_DAY;
                }
                else if (ServiceType.FEDEX_2_DAY_FREIGHT.ToString() == cCodeType)
                {
                    sType = ServiceType.FEDEX_2_DAY_FREIGHT;
                }
                else if (ServiceType.FEDEX_3_DAY_FREIGHT.ToString() == cCodeType)
                {
                    sType = ServiceType.FEDEX_3_DAY_FREIGHT;
                }
                else if (ServiceType.FEDEX_EXPRESS_SAVER.ToString() == cCodeType)
                {
                    sType = ServiceType.FEDEX_EXPRESS_SAVER;
                }
                else if (ServiceType.FEDEX_GROUND.ToString() == cCodeType)
                {
                    sType = ServiceType.FEDEX_GROUND;
                }
                else if (ServiceType.FIRST_OVERNIGHT.ToString() == cCodeType)
                {
                    sType = ServiceType.FIRST_OVERNIGHT;
                }
                else if (ServiceType.GROUND_HOME_DELIVERY.ToString() == cCodeType)
                {
                    sType = ServiceType.GROUND_HOME_DELIVERY;
                }
                else if (ServiceType.INTERNATIONAL_ECONOMY.ToString() == cCodeType)
                {
                    sType = ServiceType.INTERNATIONAL_ECONOMY;
                }
                else if (ServiceType.INTERNATIONAL_ECONOMY_FREIGHT.ToString() == cCodeType)
                {
                    sType = ServiceType.INTERNATIONAL_ECONOMY_FREIGHT;
                }
                else if (ServiceType.INTERNATIONAL_FIRST.ToString() == cCodeType)
                {
                    sType = ServiceType.INTERNATIONAL_FIRST;
                }
                else if (ServiceType.INTERNATIONAL_PRIORITY.ToString() == cCodeType)
                {
                    sType = ServiceType.INTERNATIONAL_PRIORITY;
                }
                else if (ServiceType.INTERNATIONAL_PRIORITY_FREIGHT.ToString() == cCodeType)
                {
                    sType = ServiceType.INTERNATIONAL_PRIORITY_FREIGHT;
                }
                else if (ServiceType.PRIORITY_OVERNIGHT.ToString() == cCodeType)
                {
                    sType = ServiceType.PRIORITY_OVERNIGHT;
                }
                else if (ServiceType.STANDARD_OVERNIGHT.ToString() == cCodeType)
                {
                    sType = ServiceType.STANDARD_OVERNIGHT;
                }

                rs.ServiceType = sType;
                rs.ServiceTypeSpecified = true;
            }

            cCodeType = oDb.FieldGetStringTrim("PACKAGE");
            if (!cCodeType.Equals(String.Empty))
            {
                // An empty PACKAGE omits the packaging type. An unknown non-empty value is sent as
                // FEDEX_10KG_BOX.
                PackagingType pType = PackagingType.FEDEX_10KG_BOX;
                if (PackagingType.FEDEX_10KG_BOX.ToString() == cCodeType)
                {
                    pType = PackagingType.FEDEX_10KG_BOX;
                }
                else if (PackagingType.FEDEX_25KG_BOX.ToString() == cCodeType)
                {
                    pType = PackagingType.FEDEX_25KG_BOX;
                }
                else if (PackagingType.FEDEX_BOX.ToString() == cCodeType)
                {
                    pType = PackagingType.FEDEX_BOX;
                }
                else if (PackagingType.FEDEX_ENVELOPE.ToString() == cCodeType)
                {
                    pType = PackagingType.FEDEX_ENVELOPE;
                }
                else if (PackagingType.FEDEX_PAK.ToString() == cCodeType)
                {
                    pType = PackagingType.FEDEX_PAK;
                }
                else if (PackagingType.FEDEX_TUBE.ToString() == cCodeType)
                {
                    pType = PackagingType.FEDEX_TUBE;
                }
                else if (PackagingType.YOUR_PACKAGING.ToString() == cCodeType)
                {
                    pType = PackagingType.YOUR_PACKAGING;
                }

                rs.PackagingType = pType;
                rs.PackagingTypeSpecified = true;
            }

            // The total weight is only sent when T_VALUE is above zero. The unit is marked
            // specified only for KG or LB, so any other T_UNITS value sends the value without a
            // unit.
            if (oDb.FieldGetDecimal("T_VALUE") > 0)
            {
                Weight tw = new Weight();
                cCodeType = oDb.FieldGetStringTrim("T_UNITS");
                if (WeightUnits.KG.ToString() == cCodeType)
                {
                    tw.Units = WeightUnits.KG;
                    tw.UnitsSpecified = true;
                }
                else if (WeightUnits.LB.ToString() == cCodeType)
                {
                    tw.Units = WeightUnits.LB;
                    tw.UnitsSpecified = true;
                }

                tw.Value = oDb.FieldGetDecimal("T_VALUE");
                tw.ValueSpecified = true;
                rs.TotalWeight = tw;
            }
            // The total insured value is attached only for an amount above zero. The currency is
            // taken as stored in INS_CURR.
            if (oDb.FieldGetDecimal("INS_AMOUNT") > 0)
            {
                Money tiv = new Money();
                tiv.Currency = oDb.FieldGetStringTrim("INS_CURR");
                tiv.Amount = oDb.FieldGetDecimal("INS_AMOUNT");
                rs.TotalInsuredValue = tiv;
            }

            // Shipper data is always attached, even when every S_ field is empty.
            Party pShipper = new Party();
            pShipper.AccountNumber = oDb.FieldGetStringTrim("S_ACCOUNT");
            Contact cShipper = new Contact();
            cShipper.PersonName = oDb.FieldGetStringTrim("S_NAME");
            cShipper.Title = oDb.FieldGetStringTrim("S_TITLE");
            cShipper.CompanyName = oDb.FieldGetStringTrim("S_COMPANY");
            cShipper.PhoneNumber = oDb.FieldGetStringTrim("S_PHONE");
            cShipper.FaxNumber = oDb.FieldGetStringTrim("S_FAX");
            cShipper.EMailAddress = oDb.FieldGetStringTrim("S_EMAIL");
            pShipper.Contact = cShipper;
            Address addShipper = new Address();
            // Both street lines are always sent, so an empty S_STREET2 still produces a second,
            // empty line.
            String[] streets = { oDb.FieldGetStringTrim("S_STREET1"), oDb.FieldGetStringTrim("S_STREET2") };
            addShipper.StreetLines = streets;
            addShipper.City = oDb.FieldGetStringTrim("S_CITY");
            addShipper.PostalCode = oDb.FieldGetStringTrim("S_ZIP");
            addShipper.StateOrProvinceCode = oDb.FieldGetStringTrim("S_STATE");
            addShipper.CountryCode = oDb.FieldGetStringTrim("S_COUNTRY");
            pShipper.Address = addShipper;
            rs.Shipper = pShipper;

            Party pRecipient = new Party();
            pRecipient.AccountNumber = oDb.FieldGetStringTrim("R_ACCOUNT");
            Contact cRecipient = new Contact();
            cRecipient.PersonName = oDb.FieldGetStringTrim("R_NAME");
            cRecipient.Title = oDb.FieldGetStringTrim("R_TITLE");
            cRecipient.CompanyName = oDb.FieldGetStringTrim("R_COMPANY");
            cRecipient.PhoneNumber = oDb.FieldGetStringTrim("R_PHONE");
            cRecipient.FaxNumber = oDb.FieldGetStringTrim("R_FAX");
            cRecipient.EMailAddress = oDb.FieldGetStringTrim("R_EMAIL");
            pRecipient.Contact = cRecipient;
            Address addRecipient = new Address();
            String[] streetsr = { oDb.FieldGetStringTrim("R_STREET1"), oDb.FieldGetStringTrim("R_STREET2") };
            addRecipient.StreetLines = streetsr;
            addRecipient.City = oDb.FieldGetStringTrim("R_CITY");
            addRecipient.StateOrProvinceCode = oDb.FieldGetStringTrim("R_STATE");
            addRecipient.PostalCode = oDb.FieldGetStringTrim("R_ZIP");
            addRecipient.CountryCode = oDb.FieldGetStringTrim("R_COUNTRY");
            pRecipient.Address = addRecipient;
            rs.Recipient = pRecipient;

            // Shipping charges are always paid by the sender, using the account and country from
            // SC_PAY_ACC and SC_PAY_COU, whatever else the record holds.
            Payment sPayment = new Payment();
            sPayment.PaymentType = PaymentType.SENDER;
            Party pShippingChargesPayment = new Party();
            pShippingChargesPayment.AccountNumber = oDb.FieldGetStringTrim("SC_PAY_ACC");
            Address addShippingChargesPayment = new Address();
            addShippingChargesPayment.CountryCode = oDb.FieldGetStringTrim("SC_PAY_COU");
            pShippingChargesPayment.Address = addShippingChargesPayment;
            Payor payShipper = new Payor();
            payShipper.ResponsibleParty = pShippingChargesPayment;
            sPayment.Payor = payShipper;
            rs.ShippingChargesPayment = sPayment;

            // The first pass counts the requested shipment special services: email notification
            // only with a recipient count above zero, plus COD and broker select. For example,
            // email with SSREMRECCO 0 together with COD and broker gives 2.
            int cPayInfo = 0;
            if (oDb.FieldGetBool("SSREMAIL"))
            {
                if (oDb.FieldGetInt("SSREMRECCO") > 0)
                {
                    cPayInfo++;
                }
            }
            if (oDb.FieldGetBool("SSRCOD"))
            {
                cPayInfo++;
            }
            if (oDb.FieldGetBool("SSRBROKER"))
            {
                cPayInfo++;
            }

            if (cPayInfo > 0)
            {
                ShipmentSpecialServicesRequested ssServ = new ShipmentSpecialServicesRequested();
                // The array is sized by the first counting pass, so the conditions in the second
                // pass must match the first exactly, or an index goes out of range or a slot is
                // left at its default.
                ShipmentSpecialServiceType[] servSer = new ShipmentSpecialServiceType[cPayInfo];
                // The second pass refills the array in the fixed order email, COD, broker. In the
                // example above, the result is [COD, BROKER_SELECT_OPTION].
                cPayInfo = 0;
                if (oDb.FieldGetBool("SSREMAIL"))
                {
                    if (oDb.FieldGetInt("SSREMRECCO") > 0)
                    {
                        cPayInfo++;
                        servSer[cPayInfo - 1] = ShipmentSpecialServiceType.EMAIL_NOTIFICATION;
                        EMailNotificationDetail emDet = new EMailNotificationDetail();
                        emDet.PersonalMessage = oDb.FieldGetStringTrim("SSREMPM");
                        // The recipient array length comes from SSREMRECCO, but only the field
                        // sets ending in 1 and 2 are read. Slot 0 is always filled here and slot 1
                        // only for a count above 1.
                        EMailNotificationRecipient[] mailRecp = new EMailNotificationRecipient[oDb.FieldGetInt("SSREMRECCO")];

                        EMailNotificationRecipient mailRec = new EMailNotificationRecipient();
                        String type = oDb.FieldGetStringTrim("SSREMRECT1");
                        if (EMailNotificationRecipientType.BROKER.ToString() == type)
                        {
                            mailRec.EMailNotificationRecipientType = EMailNotificationRecipientType.BROKER;
                        }
                        else if (EMailNotificationRecipientType.OTHER.ToString() == type)
                        {
                            mailRec.EMailNotificationRecipientType = EMailNotificationRecipientType.OTHER;
                        }
                        else if (EMailNotificationRecipientType.RECIPIENT.ToString() == type)
                        {
                            mailRec.EMailNotificationRecipientType = EMailNotificationRecipientType.RECIPIENT;
                        }
                        else if (EMailNotificationRecipientType.SHIPPER.ToString() == type)
                        {
                            mailRec.EMailNotificationRecipientType = EMailNotificationRecipientType.SHIPPER;
                        }
                        mailRec.EMailAddress = oDb.FieldGetStringTrim("SSREMRECM1");
                        String mailType = oDb.FieldGetStringTrim("SSREMRECF1");
                        if (EMailNotificationFormatType.HTML.ToString() == mailType)
                        {
                            mailRec.Format = EMailNotificationFormatType.HTML;
                        }
                        else if (EMailNotificationFormatType.TEXT.ToString() == mailType)
                        {
                            mailRec.Format = EMailNotificationFormatType.TEXT;
                        }
                        // WIRELESS is tested separately from the HTML/TEXT chain. A value matching
                        // none of the three names leaves Format at its default.
                        if (EMailNotificationFormatType.WIRELESS.ToString() == mailType)
                        {
                            mailRec.Format = EMailNotificationFormatType.WIRELESS;
                        }
                        Localization localization = new Localization();
                        localization.LanguageCode = oDb.FieldGetStringTrim("SSREMRECL1");

                        mailRec.Localization = localization;

                        mailRecp[0] = mailRec;

                        if (oDb.FieldGetInt("SSREMRECCO") > 1)
                        {
                            mailRec = new EMailNotificationRecipient();
                            type = oDb.FieldGetStringTrim("SSREMRECT2");
                            if (EMailNotificationRecipientType.BROKER.ToString() == type)
                            {
                                mailRec.EMailNotificationRecipientType = EMailNotificationRecipientType.BROKER;
                            }
                            else if (EMailNotificationRecipientType.OTHER.ToString() == type)
                            {
                                mailRec.EMailNotificationRecipientType = EMailNotificationRecipientType.OTHER;
                            }
                            else if (EMailNotificationRecipientType.RECIPIENT.ToString() == type)
                            {
                                mailRec.EMailNotificationRecipientType = EMailNotificationRecipientType.RECIPIENT;
                            }
                            else if (EMailNotificationRecipientType.SHIPPER.ToString() == type)
                            {
                                mailRec.EMailNotificationRecipientType = EMailNotificationRecipientType.SHIPPER;
                            }
                            mailRec.EMailAddress = oDb.FieldGetStringTrim("SSREMRECM2");
                            mailType = oDb.FieldGetStringTrim("SSREMRECF2");
                            if (EMailNotificationFormatType.HTML.ToString() == mailType)
                            {
                                mailRec.Format = EMailNotificationFormatType.HTML;
                            }
                            else if (EMailNotificationFormatType.TEXT.ToString() == mailType)
                            {
                                mailRec.Format = EMailNotificationFormatType.TEXT;
                            }
                            if (EMailNotificationFormatType.WIRELESS.ToString() == mailType)
                            {
                                mailRec.Format = EMailNotificationFormatType.WIRELESS;
                            }
                            localization = new Localization();
                            localization.LanguageCode = oDb.FieldGetStringTrim("SSREMRECL2");

                            mailRec.Localization = localization;

                            mailRecp[1] = mailRec;
                        }

                        emDet.Recipients = mailRecp;
                        ssServ.EMailNotificationDetail = emDet;
                    }
                }
                // COD and broker select only add their type to the list. No further detail objects
                // are built for them.
                if (oDb.FieldGetBool("SSRCOD"))
                {
                    cPayInfo++;
                    servSer[cPayInfo - 1] = ShipmentSpecialServiceType.COD;
                }
                if (oDb.FieldGetBool("SSRBROKER"))
                {
                    cPayInfo++;
                    servSer[cPayInfo - 1] = ShipmentSpecialServiceType.BROKER_SELECT_OPTION;
                }

                ssServ.SpecialServiceTypes = servSer;
                rs.SpecialServicesRequested = ssServ;
            }

            // Express freight detail is attached only when EF_SHIP_L is non-empty. EF_BOOKING is
            // read in that case only.
            if (!oDb.FieldGetStringTrim("EF_SHIP_L").Equals(String.Empty))
            {
                ExpressFreightDetail efd = new ExpressFreightDetail();
                efd.ShippersLoadAndCount = oDb.FieldGetStringTrim("EF_SHIP_L");
                efd.BookingConfirmationNumber = oDb.FieldGetStringTrim("EF_BOOKING");
                rs.ExpressFreightDetail = efd;
            }

            // Duties are always marked as paid by the sender. The account and the country are only
            // added when their fields are non-empty, so the payor party may be sent empty.
            Payment dPayment = new Payment();
            PaymentType cPType = PaymentType.SENDER;
            dPayment.PaymentType = cPType;
            Party pDuties = new Party();
            if (!oDb.FieldGetStringTrim("DP_PAY_ACC").Equals(String.Empty))
            {
                pDuties.AccountNumber = oDb.FieldGetStringTrim("DP_PAY_ACC");
            }
            if (!oDb.FieldGetStringTrim("DP_PAY_COU").Equals(String.Empty))
            {
                Address addPDuties = new Address();
                addPDuties.CountryCode = oDb.FieldGetStringTrim("DP_PAY_COU");
                pDuties.Address = addPDuties;
            }
            Payor payDuties = new Payor();
            payDuties.ResponsibleParty = pDuties;
            dPayment.Payor = payDuties;

            CustomsClearanceDetail clC = new CustomsClearanceDetail();
            clC.DutiesPayment = dPayment;
            // The document content is specified only when DOC_CONT is non-empty. An unknown value
            // is sent as DOCUMENTS_ONLY.
            if (!oDb.FieldGetStringTrim("DOC_CONT").Equals(String.Empty))
            {
                InternationalDocumentContentType docType = InternationalDocumentContentType.DOCUMENTS_ONLY;
                cCodeType = oDb.FieldGetStringTrim("DOC_CONT");
                if (InternationalDocumentContentType.DOCUMENTS_ONLY.ToString() == cCodeType)
                {
                    docType = InternationalDocumentContentType.DOCUMENTS_ONLY;
                }
                else if (InternationalDocumentContentType.NON_DOCUMENTS.ToString() == cCodeType)
                {
                    docType = InternationalDocumentContentType.NON_DOCUMENTS;
                }

                clC.DocumentContent = docType;
                clC.DocumentContentSpecified = true;
            }

            // The customs value is always attached with its currency. The amount is specified only
            // when CV_AMOUNT is above zero.
            Money cValue = new Money();
            cValue.Currency = oDb.FieldGetStringTrim("CV_CURR");
            if (oDb.FieldGetDecimal("CV_AMOUNT") > 0)
            {
                cValue.Amount = oDb.FieldGetDecimal("CV_AMOUNT");
                cValue.AmountSpecified = true;
            }
            clC.CustomsValue = cValue;
            String cComName = oDb.FieldGetStringTrim("C01_NAME");
            // Four fixed slots, one per commodity field set. A commodity whose NAME field is empty
            // leaves its slot null, and the array keeps all four entries.
            Commodity[] com = new Commodity[4];
            if (cComName != String.Empty)
            {
                com[0] = getCommodity("01", oDb);
            }
            cComName = oDb.FieldGetStringTrim("C02_NAME");
            if (cComName != String.Empty)
            {
                com[1] = getCommodity("02", oDb);
            }
            cComName = oDb.FieldGetStringTrim("C03_NAME");
            if (cComName != String.Empty)
            {
                com[2] = getCommodity("03", oDb);
            }
            cComName = oDb.FieldGetStringTrim("C04_NAME");
            if (cComName != String.Empty)
            {
                com[3] = getCommodity("04", oDb);
            }
            clC.Commodities = com;
            rs.CustomsClearanceDetail = clC;
            String cLabelForm = oDb.FieldGetStringTrim("LABELFORM");
            String cLabelStype = oDb.FieldGetStringTrim("LABELSTTYP");
            // A label specification is sent only when both LABELFORM and LABELSTTYP are non-empty.
            // An unknown form falls back to COMMON2D.
            if (!cLabelForm.Equals(String.Empty) && !cLabelStype.Equals(String.Empty))
            {
                LabelSpecification lS = new LabelSpecification();
                LabelFormatType typeLabel = LabelFormatType.COMMON2D;
                if (LabelFormatType.COMMON2D.ToString() == cLabelForm)
                {
                    typeLabel = LabelFormatType.COMMON2D;
                }
                else if (LabelFormatType.LABEL_DATA_ONLY.ToString() == cLabelForm)
                {
                    typeLabel = LabelFormatType.LABEL_DATA_ONLY;
                }

                lS.LabelFormatType = typeLabel;
                lS.LabelFormatTypeSpecified = true;
                // An unrecognised stock name falls back to PAPER_4X6.
                LabelStockType stockType = LabelStockType.PAPER_4X6;
                if (cLabelStype.Equals(String.Empty))
                {
                    stockType = LabelStockType.PAPER_85X11_BOTTOM_HALF_LABEL;
                }
                else if (LabelStockType.PAPER_4X6.ToString() == cLabelStype)
                {
                    stockType = LabelStockType.PAPER_4X6;
                }
                else if (LabelStockType.PAPER_4X8.ToString() == cLabelStype)
                {
                    stockType = LabelStockType.PAPER_4X8;
                }
                else if (LabelStockType.PAPER_4X9.ToString() == cLabelStype)
                {
                    stockType = LabelStockType.PAPER_4X9;
                }
                else if (LabelStockType.PAPER_7X475.ToString() == cLabelStype)
                {
                    stockType = LabelStockType.PAPER_7X475;
                }
                else if (LabelStockType.PAPER_85X11_BOTTOM_HALF_LABEL.ToString() == cLabelStype)
                {
                    stockType = LabelStockType.PAPER_85X11_BOTTOM_HALF_LABEL;
                }
                else if (LabelStockType.PAPER_85X11_TOP_HALF_LABEL.ToString() == cLabelStype)
                {
                    stockType = LabelStockType.PAPER_85X11_TOP_HALF_LABEL;
                }
                else if (LabelStockType.STOCK_4X6.ToString() == cLabelStype)
                {
                    stockType = LabelStockType.STOCK_4X6;
                }
                else if (LabelStockType.STOCK_4X675_LEADING_DOC_TAB.ToString() == cLabelStype)
                {
                    stockType = LabelStockType.STOCK_4X675_LEADING_DOC_TAB;
                }
                else if (LabelStockType.STOCK_4X675_TRAILING_DOC_TAB.ToString() == cLabelStype)
                {
                    stockType = LabelStockType.STOCK_4X675_TRAILING_DOC_TAB;
                }
                else if (LabelStockType.STOCK_4X8.ToString() == cLabelStype)
                {
                    stockType = LabelStockType.STOCK_4X8;
                }
                else if (LabelStockType.STOCK_4X9_LEADING_DOC_TAB.ToString() == cLabelStype)
                {
                    stockType = LabelStockType.STOCK_4X9_LEADING_DOC_TAB;
                }
                else if (LabelStockType.STOCK_4X9_TRAILING_DOC_TAB.ToString() == cLabelStype)
                {
                    stockType = LabelStockType.STOCK_4X9_TRAILING_DOC_TAB;
                }

                lS.LabelStockType = stockType;
                lS.LabelStockTypeSpecified = true;
                rs.LabelSpecification = lS;
            }
            // The rate request type is sent as a one-element array. Any value other than LIST,
            // including an empty field, is sent as ACCOUNT.
            String cReqType = oDb.FieldGetStringTrim("RATEREQTYP");
            RateRequestType[] rType;
            RateRequestType rt = RateRequestType.ACCOUNT;
            if (RateRequestType.ACCOUNT.ToString() == cReqType)
            {
                rt = RateRequestType.ACCOUNT;
            }
            else if (RateRequestType.LIST.ToString() == cReqType)
            {
                rt = RateRequestType.LIST;
            }
            rType = new RateRequestType[1];
            rType[0] = rt;
            rs.RateRequestTypes = rType;
            // The package count is the integer from PACKCOUNT in string form, while the request
            // always carries exactly one package line item, built below.
            rs.PackageCount = oDb.FieldGetInt("PACKCOUNT").ToString().Trim();

            RequestedPackageLineItem rpLi = new RequestedPackageLineItem();
            // RP_SEQ is sent as the sequence number of the single line item.
            rpLi.SequenceNumber = oDb.FieldGetInt("RP_SEQ").ToString().Trim(); 
            // The package weight is attached only for RP_VALUE above zero, with the unit specified
            // only for KG or LB.
            if (oDb.FieldGetDecimal("RP_VALUE") > 0)
            {
                Weight rpW = new Weight();
                cCodeType = oDb.FieldGetStringTrim("RP_UNIT");
                if (WeightUnits.KG.ToString() == cCodeType)
                {
                    rpW.Units = WeightUnits.KG;
                    rpW.UnitsSpecified = true;
                }
                else if (WeightUnits.LB.ToString() == cCodeType)
                {
                    rpW.Units = WeightUnits.LB;
                    rpW.UnitsSpecified = true;
                }

                rpW.Value = oDb.FieldGetDecimal("RP_VALUE");
                rpW.ValueSpecified = true;
                rpLi.Weight = rpW;
            }
            // Dimensions are always attached. Zero-valued fields are sent as "0", and the unit is
            // specified only when RP_DIMU is non-empty, with any name other than IN becoming CM.
            Dimensions diW = new Dimensions();
            diW.Length = oDb.FieldGetInt("RP_DIML").ToString().Trim();
            diW.Width = oDb.FieldGetInt("RP_DIMW").ToString().Trim();
            diW.Height = oDb.FieldGetInt("RP_DIMH").ToString().Trim();
            if (!oDb.FieldGetStringTrim("RP_DIMU").Equals(String.Empty))
            {
                LinearUnits liU = LinearUnits.CM;
                if (LinearUnits.CM.ToString() == oDb.FieldGetStringTrim("RP_DIMU"))
                {
                    liU = LinearUnits.CM;
                }
                else if (LinearUnits.IN.ToString() == oDb.FieldGetStringTrim("RP_DIMU"))
                {
                    liU = LinearUnits.IN;
                }
                diW.Units = liU;
                diW.UnitsSpecified = true;
            }
            rpLi.Dimensions = diW;
            rpLi.ItemDescription = oDb.FieldGetStringTrim("ITEM_DESC");
            // A non-empty REFERENCE becomes the only customer reference, typed CUSTOMER_REFERENCE.
            String cReference = oDb.FieldGetStringTrim("REFERENCE");
            if (!cReference.Equals(String.Empty))
            {
                CustomerReference cu = new CustomerReference();
                cu.CustomerReferenceType = CustomerReferenceType.CUSTOMER_REFERENCE;
                cu.Value = cReference;
                cu.CustomerReferenceTypeSpecified = true;
                CustomerReference[] cuRef = new CustomerReference[1];
                cuRef[0] = cu;
                rpLi.CustomerReferences = cuRef;
            }
            String cReqServi = oDb.FieldGetStringTrim("SPSR_TYPE");
            // The package special-services object is always attached. It carries a service type
            // only when SPSR_TYPE is non-empty.
            PackageSpecialServicesRequested pSServReq = new PackageSpecialServicesRequested();
            if (cReqServi != String.Empty)
            {
                // A non-empty SPSR_TYPE matching none of the listed names is sent as ALCOHOL.
                // These checks are separate ifs, so the last match wins, though a given string can
                // match at most one name.
                PackageSpecialServiceType pSType = PackageSpecialServiceType.ALCOHOL;
                if (PackageSpecialServiceType.APPOINTMENT_DELIVERY.ToString() == cReqServi)
                {
                    pSType = PackageSpecialServiceType.APPOINTMENT_DELIVERY;
                }
                if (PackageSpecialServiceType.DANGEROUS_GOODS.ToString() == cReqServi)
                {
                    pSType = PackageSpecialServiceType.DANGEROUS_GOODS;
                }
                if (PackageSpecialServiceType.DRY_ICE.ToString() == cReqServi)
                {
                    pSType = PackageSpecialServiceType.DRY_ICE;
                }
                if (PackageSpecialServiceType.NON_STANDARD_CONTAINER.ToString() == cReqServi)
                {
                    pSType = PackageSpecialServiceType.NON_STANDARD_CONTAINER;
                }
                if (PackageSpecialServiceType.PRIORITY_ALERT.ToString() == cReqServi)
                {
                    pSType = PackageSpecialServiceType.PRIORITY_ALERT;
                }
                if (PackageSpecialServiceType.SIGNATURE_OPTION.ToString() == cReqServi)
                {
                    pSType = PackageSpecialServiceType.SIGNATURE_OPTION;
                }
                PackageSpecialServiceType[] pSTypeArray = new PackageSpecialServiceType[1];
                pSTypeArray[0] = pSType;
                pSServReq.SpecialServiceTypes = pSTypeArray;
            }
            // The dangerous-goods detail is always attached. Accessibility is INACCESSIBLE only
            // for that exact name and ACCESSIBLE otherwise, and the cargo-aircraft flag comes
            // straight from SPSR_CAIR.
            String cDSta = oDb.FieldGetStringTrim("SPSR_DGDA");
            DangerousGoodsAccessibilityType dGAType = DangerousGoodsAccessibilityType.ACCESSIBLE;
            if (DangerousGoodsAccessibilityType.ACCESSIBLE.ToString() == cDSta)
            {
                dGAType = DangerousGoodsAccessibilityType.ACCESSIBLE;
            }
            if (DangerousGoodsAccessibilityType.INACCESSIBLE.ToString() == cDSta)
            {
                dGAType = DangerousGoodsAccessibilityType.INACCESSIBLE;
            }
            DangerousGoodsDetail dGDet = new DangerousGoodsDetail();
            dGDet.Accessibility = dGAType;
            dGDet.CargoAircraftOnly = oDb.FieldGetBool("SPSR_CAIR");
            pSServReq.DangerousGoodsDetail = dGDet;
            // The dry-ice weight is attached only for ICE_VALUE above zero. No Specified flags are
            // set on this weight.
            if (oDb.FieldGetDecimal("ICE_VALUE") > 0)
            {
                Weight dInsWn = new Weight();
                if (WeightUnits.KG.ToString() == oDb.FieldGetStringTrim("ICE_UNITS"))
                {
                    dInsWn.Units = WeightUnits.KG;
                }
                else if (WeightUnits.LB.ToString() == oDb.FieldGetStringTrim("ICE_UNITS"))
                {
                    dInsWn.Units = WeightUnits.LB;
                }
                dInsWn.Value = oDb.FieldGetDecimal("ICE_VALUE");
                pSServReq.DryIceWeight = dInsWn;
            }
            rpLi.SpecialServicesRequested = pSServReq;
            // The insured value per package is attached only for ISV_AMOUNT above zero, separately
            // from the shipment-level INS_AMOUNT.
            if (oDb.FieldGetDecimal("ISV_AMOUNT") > 0)
            {
                Money insVal = new Money();
                insVal.Currency = oDb.FieldGetStringTrim("ISV_CURR");
                insVal.Amount = oDb.FieldGetDecimal("ISV_AMOUNT");
                rpLi.InsuredValue = insVal;
            }
            // The single line item always stands for one package group, whatever PACKCOUNT holds.
            rpLi.GroupPackageCount = "1";
            RequestedPackageLineItem[] rpLiArray = new RequestedPackageLineItem[1];
            rpLiArray[0] = rpLi;
            rs.RequestedPackageLineItems = rpLiArray;
            return rs;
        }


    }
}
