/*
 * Reads shipment queries row by row from a local Advantage table, sends each as a SOAP request to
 * a tracking web service, and appends the answers to a second table. The constructor does all the
 * work. setArgs fills the path, table, service-type, URL and proxy fields from the command line.
 * One connection is then opened on the data directory, and each input row becomes either a track
 * request or a signature-proof-of-delivery document request, as cDo selects. The static builders
 * read the current row through the shared AdsDbServer cursor, while the Get...Request methods log
 * request and reply as numbered XML files, call the service and write the reply into the return
 * table through oDbFedReturn. Any exception stops the loop and leaves one error row.
 */
using System;
using System.IO;
using System.Linq;
using CyvavoLib;
using Advantage.Data.Provider;
using FedexTrackService.Reference;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Net;
using System.Web.Services;

namespace FedexTrackService
{
    /// <summary>
    /// Keeps the parsed command-line settings and the open connection as instance state, so the
    /// request methods called from the constructor's loop reach them without passing them along.
    /// </summary>
    class FedexTrackService
    {
        /// <summary>
        /// Handle on the return table. GetTrackRequest, GetPodRequest and both catch blocks each
        /// assign a fresh AdsDbServer to it before appending, so it refers only to the table opened
        /// last.
        /// </summary>
        AdsDbServer oDbFedReturn;

        /// <summary>
        /// Input table name from args[0]. It is used as the AdsDbServer table name and, joined to
        /// cPath, as the file path whose existence is checked.
        /// </summary>
        string cUebergabeFile = string.Empty;
        /// <summary>
        /// Result table name from args[1]. In the normal path, rows are written only when cPath +
        /// cReturnFile exists as a file.
        /// </summary>
        string cReturnFile = string.Empty;
        /// <summary>
        /// From args[2]. It serves as the ADS Data Source and is joined to file names by plain
        /// concatenation, so it has to end with a directory separator: C:\data\ plus TRACKIN gives
        /// C:\data\TRACKIN.
        /// </summary>
        string cPath = string.Empty;        // Pfad den wir verabeiten
        /// <summary>
        /// Directory from args[3] for the request and reply XML logs and the extracted PDF files.
        /// It is also joined by concatenation, so it needs its trailing separator.
        /// </summary>
        string cPathPDF = string.Empty;
        /// <summary>
        /// Service type from args[4]. The loop compares it case-sensitively with TRACKSERVICE and
        /// SPODSERVICE; any other value makes the loop walk the rows without sending anything.
        /// </summary>
        string cDo = string.Empty;

        /// <summary>
        /// Endpoint from args[5], assigned to each new TrackService instance before its call.
        /// </summary>
        string cUrl = string.Empty;


        /// <summary>
        /// Optional args[6]. When it stays empty the loop uses the system proxy instead.
        /// </summary>
        string userProxyAdresse = string.Empty;           //aus den Parametern ein Proxy zu setzen

        /// <summary>
        /// Single connection shared by every table opened in this class. Its connection string is
        /// set only after setArgs succeeds.
        /// </summary>
        AdsConnection oAdsConnection = new AdsConnection();

        #region FedexTrackService

        /// <summary>
        /// Does the whole run inside the constructor: it shows progress, validates the arguments
        /// and, when they pass, opens the connection and processes every input row. Failed
        /// validation ends with the message box from setArgs, and the database is never touched.
        /// Results exist only as rows in the return table and as files in cPathPDF.
        /// </summary>
        public FedexTrackService(string[] args, string version)
        {
            // Show is non-modal, and the text box is repainted by explicit Refresh calls between
            // the blocking steps below.
            ProgressDialog oPb = new ProgressDialog();
            oPb.labelUeber.Text = version;
            oPb.Show();    // Anzeigen

            // Start marker. Later steps append lines, so the box keeps a running log of the run.
            oPb.textBox1.Text = "Beginn";
            oPb.Refresh();

            // setArgs returns false when a required argument is missing or the input file is not
            // found, and the constructor then ends here.
            if (setArgs(args, version))
            {
                try
                {
                    // Local server with CDX tables. cPath names the directory the tables are
                    // opened from, and table names given to AdsDbServer are plain names within it.
                    oAdsConnection.ConnectionString = "Data Source =" + cPath
                        + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
                    oAdsConnection.Open();

                    // Checked again here even though setArgs already did. When the file is absent
                    // the constructor ends with no rows written.
                    if (System.IO.File.Exists(cPath + cUebergabeFile))
                    {
                        AdsDbServer oDbFedUeber = new AdsDbServer(cUebergabeFile, oAdsConnection);
                        // Rows are read in table order from the first. zaehler counts them from 1
                        // and numbers the XML log files, so the third row writes SendTrack3.xml
                        // and ReturnTrack3.xml.
                        oDbFedUeber.GoTop();
                        int zaehler = 0;
                        while (!oDbFedUeber.Eof())
                        {
                            zaehler += 1;

                            // A new service object is built for each row, so URL, proxy and
                            // credentials are set anew on every pass.
                            TrackService service = new TrackService();    // Instanz erzeugen
                            service.Url = cUrl;
                            // DefaultCredentials are the Windows credentials of the running
                            // process. They are sent to the endpoint, and below to the proxy as
                            // well.
                            service.Credentials = CredentialCache.DefaultCredentials;

                            // An empty proxy argument keeps the system proxy. A given address is
                            // used with the bypass flag set, so local addresses skip it.
                            if (userProxyAdresse.Equals(string.Empty))
                            {
                                //Sonst einfach den in die IE eingestellten system Proxy beibehalten
                                service.Proxy = WebRequest.GetSystemWebProxy();
                            }
                            else
                            {
                                //Wenn optional ein Proxy gesetzt wurde (_fclient_ADDR)
                                service.Proxy = new WebProxy(userProxyAdresse, true);
                            }
                            // The proxy also receives the process's Windows credentials, for
                            // proxies that ask for integrated authentication.
                            service.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;

                            // Appending to Text and then moving the caret to its end keeps the
                            // newest line visible in the text box.
                            oPb.textBox1.Text += Environment.NewLine + "Anfrage senden und warten auf Antwort - " + zaehler;
                            oPb.textBox1.SelectionStart = oPb.textBox1.Text.Length;
                            oPb.textBox1.ScrollToCaret();
                            oPb.textBox1.Refresh();

                            //Bisher Tls (1.0) installiert jetzt für die Verbindung auf TLS 1.2 abändern
                            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                            // The SecurityProtocol set just above is process-wide and applies to
                            // connections opened after it, so it is in place before the call made
                            // in either branch.
                            if (cDo.Equals("TRACKSERVICE"))
                            {
                                // Both helpers read fields of the current row, so they must run
                                // before Skip moves the cursor.
                                GetTrackRequest(oDbFedUeber, zaehler, oPb, service);
                            }
                            else if (cDo.Equals("SPODSERVICE"))
                            {
                                GetPodRequest(oDbFedUeber, zaehler, oPb, service);
                            }

                            // Skip moves the cursor to the next row. A false result ends the loop
                            // at once, in addition to the Eof check at the top.
                            if (!oDbFedUeber.Skip())
                                break;
                        } // end while eof
                    }
                }
                catch (System.Web.Services.Protocols.SoapException ex)
                {
                    // Any exception ends processing of all remaining records, not just the current
                    // one. The handler reopens the return table and appends a single row that
                    // holds the SOAP fault detail text, or the fault message when it has no detail.
                    new ErrorHandler(ex, cPath);
                    oDbFedReturn = new AdsDbServer(cReturnFile, oAdsConnection);
                    if (oDbFedReturn.IsUsed)
                    {
                        oDbFedReturn.Append();
                        oDbFedReturn.FieldputString("RETWERT1", ex.Detail != null ? ex.Detail.InnerText : ex.Message);
                        oDbFedReturn.Close();
                    }
                }
                catch (System.Exception ex)
                {
                    // Any other exception ends the loop the same way, including parse errors while
                    // handling a reply and file errors while writing logs or PDFs. ex.ToString()
                    // stores the type, message and stack trace in RETWERT1.
                    new ErrorHandler(ex, cPath);
                    // Only IsUsed decides here whether the error row is written.
                    oDbFedReturn = new AdsDbServer(cReturnFile, oAdsConnection);
                    if (oDbFedReturn.IsUsed)
                    {
                        oDbFedReturn.Append();
                        oDbFedReturn.FieldputString("RETWERT1", ex.ToString());
                        oDbFedReturn.Close();
                    }
                }
            } // end of setArgs
        }
        #endregion

        #region static helper functions

        /// <summary>
        /// Reads A_KEY and A_PASSWORD from the row the cursor is on. Both request builders call it,
        /// so they must be invoked while the intended row is current.
        /// </summary>
        private static WebAuthenticationCredential getUserCredential(AdsDbServer oDb)
        {
            WebAuthenticationCredential cred = new WebAuthenticationCredential();
            cred.Key = oDb.FieldGetStringTrim("A_KEY");
            cred.Password = oDb.FieldGetStringTrim("A_PASSWORD");
            return cred;
        }

        /// <summary>
        /// Account and meter number come from A_ACCOUNT and A_METER of the current row. Both
        /// builders read A_ACCOUNT again for the selection's account.
        /// </summary>
        private static ClientDetail getClientDetail(AdsDbServer oDb)
        {
            ClientDetail detail = new ClientDetail();
            detail.AccountNumber = oDb.FieldGetStringTrim("A_ACCOUNT");
            detail.MeterNumber = oDb.FieldGetStringTrim("A_METER");
            return detail;
        }

        /// <summary>
        /// TRANS_ID becomes the customer transaction ID, which the reply handlers later copy from
        /// the reply into TRANSID. LANGUAGE sets the transaction's language code.
        /// </summary>
        private static TransactionDetail getTransactionDetail(AdsDbServer oDb)
        {
            TransactionDetail detail = new TransactionDetail();
            detail.CustomerTransactionId = oDb.FieldGetStringTrim("TRANS_ID");
            // ... Optional child properties ...
            Localization locolTransDetail = new Localization();
            locolTransDetail.LanguageCode = oDb.FieldGetStringTrim("LANGUAGE");
            // ... Optional child properties ...
            detail.Localization = locolTransDetail;
            return detail;
        }

        #endregion

        /// <summary>
        /// Reads seven positional arguments: input table, return table, data path, PDF path,
        /// service type and URL are required, and the proxy is optional. It gathers every problem
        /// instead of stopping at the first, records a trace of the accepted values, and shows both
        /// in one message box headed by version. The result is true only when no problem was found.
        /// With five arguments and an existing input file, for example, only the URL error appears,
        /// and the trace lists items 1 to 5 with values and items 6 and 7 blank.
        /// </summary>
        private bool setArgs(string[] args, string version)
        {
            // fehler collects one line per problem, and whether it is empty at the end is the
            // method's return value. trace records each numbered argument with the value taken.
            string fehler = string.Empty;
            string trace = string.Empty;

            trace += "1 - Übergabedatei = ";
            // A missing position and an empty string count the same. The field then stays
            // string.Empty, which the later existence check relies on.
            if (args.Length < 1 || args[0].Equals(string.Empty))
                fehler += "- Übergabedatei nicht angegeben" + Environment.NewLine;
            else
            {
                cUebergabeFile = args[0];
                trace += cUebergabeFile;
            }
            trace += Environment.NewLine;

            trace += "2 - Rückgabedatei = ";
            if (args.Length < 2 || args[1].Equals(string.Empty))
                fehler += "- Rückgabedatei nicht angegeben" + Environment.NewLine;
            else
            {
                cReturnFile = args[1];
                trace += cReturnFile;
            }
            trace += Environment.NewLine;

            trace += "3 - Datenpfad = ";
            if (args.Length < 3 || args[2].Equals(string.Empty))
                fehler += "- Datenpfad nicht angegeben" + Environment.NewLine;
            else
            {
                cPath = args[2];
                trace += cPath;
            }
            trace += Environment.NewLine;

            trace += "4 - Pdf Pfad = ";
            if (args.Length < 4 || args[3].Equals(string.Empty))
                fehler += "- Pdf Datenpfad nicht angegeben" + Environment.NewLine;
            else
            {
                cPathPDF = args[3];
                trace += cPathPDF;
            }
            trace += Environment.NewLine;

            trace += "5 - Servicetyp = ";
            if (args.Length < 5 || args[4].Equals(string.Empty))
                fehler += "- Servicetyp nicht angegeben" + Environment.NewLine;
            else
            {
                cDo = args[4];
                trace += cDo;
            }
            trace += Environment.NewLine;


            trace += "6 - Url = ";
            if (args.Length < 6 || args[5].Equals(string.Empty))
                fehler += "- URL nicht angegeben" + Environment.NewLine;
            else
            {
                cUrl = args[5];
                trace += cUrl;
            }
            trace += Environment.NewLine;


            trace += "7 - Proxy = ";
            // The proxy is the only optional argument. Absent or empty leaves userProxyAdresse
            // empty, which the loop reads as keeping the system proxy.
            if (!(args.Length < 7) && !args[6].Equals(string.Empty))
            {
                userProxyAdresse = args[6];
                trace += userProxyAdresse;
            }
            trace += Environment.NewLine;


            // The existence check runs only when both parts were given, so a missing path or table
            // name reports only its own error and not a second one.
            if (!cPath.Equals(string.Empty) && !cUebergabeFile.Equals(string.Empty))
                if (!File.Exists(cPath + cUebergabeFile))
                    fehler += "Übergabedatei nicht vorhanden!" + Environment.NewLine;

            if (!fehler.Equals(string.Empty))
            {
                // The message puts the version first, then the problems, then the trace of
                // accepted values.
                fehler = version + Environment.NewLine + Environment.NewLine + fehler;
                fehler += Environment.NewLine + trace;
                MessageBox.Show(fehler, "Fehler");
            }

            return fehler.Equals(string.Empty);
        }

        #region getPodRequest

        /// <summary>
        /// Handles one input row for signature proof of delivery. It builds the request, logs it to
        /// cPathPDF, calls getTrackingDocuments, logs the reply, and appends one result row when
        /// the return file exists. PDF parts in the reply are saved as files under GUID names, and
        /// their path goes into FILE. A network or SOAP failure in the call escapes to the
        /// constructor, which ends the whole run.
        /// </summary>
        private void GetPodRequest(AdsDbServer oDbFedUeber, int zaehler, ProgressDialog oPb, TrackService service)
        {
            // Built first, so the log below shows exactly what is sent.
            GetTrackingDocumentsRequest request = CreateTrackingDocumentsRequest(oDbFedUeber);

            // The request is logged before it is sent, so the file exists even when the call
            // fails. NewLineHandling.Replace normalizes line breaks in text, and
            // NewLineOnAttributes puts each attribute on its own line.
            XmlSerializer reqSer = new XmlSerializer(typeof(GetTrackingDocumentsRequest));
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Indent = true;
            writerSettings.NewLineHandling = NewLineHandling.Replace;
            writerSettings.NewLineOnAttributes = true;
            // The file name depends only on zaehler, so a later run overwrites the earlier file:
            // row 2 always writes SendSignatureProofOfDeliveryLetter2.xml.
            XmlWriter writer = XmlWriter.Create(cPathPDF + "SendSignatureProofOfDeliveryLetter" + zaehler.ToString() + ".xml", writerSettings);
            reqSer.Serialize(writer, request);
            writer.Close();

            // Synchronous SOAP call. The thread waits here until a reply or an exception arrives.
            GetTrackingDocumentsReply reply = service.getTrackingDocuments(request);

            oPb.textBox1.Text += Environment.NewLine + "Antwort erhalten";
            oPb.textBox1.Refresh();

            //XML does show "object ObjName" instead of object itself (when object is null)
            if (reply != null)
            {
                XmlSerializer replySer = new XmlSerializer(typeof(GetTrackingDocumentsReply));
                writerSettings = new XmlWriterSettings();
                writerSettings.Indent = true;
                writer = XmlWriter.Create(cPathPDF + "ReturnSignatureProofOfDeliveryLetter" + zaehler.ToString() + ".xml");
                replySer.Serialize(writer, reply);
                writer.Close();
            }

            // Rückgabe  aufschreiben

            if (File.Exists(cPath + cReturnFile))
            {
                // Reached only when cPath + cReturnFile exists. Without it the reply is kept only
                // in the XML log.
                oPb.textBox1.Text += Environment.NewLine + "Antwort auswerten";
                oPb.textBox1.Refresh();
                oDbFedReturn = new AdsDbServer(cReturnFile, oAdsConnection);
                // A null reply writes nothing at all, not even an error row.
                if (oDbFedReturn.IsUsed && (reply != null))
                {
                    // ERROR and FAILURE go to the else branch. Every other severity, such as NOTE,
                    // WARNING or SUCCESS, counts as success and gets the full row.
                    if ((reply.HighestSeverity != NotificationSeverityType.ERROR)
                        && (reply.HighestSeverity != NotificationSeverityType.FAILURE))
                    {
                        // One row per reply is appended before the loop, so all notifications
                        // write into this same row.
                        oDbFedReturn.Append();

                        // Documents are examined only inside this check, so a reply without
                        // notifications saves no PDF.
                        if (reply.Notifications != null && reply.Notifications.Length > 0)
                        {
                            // Each pass overwrites RETWERT1 and TRANSID of the same row, so the
                            // last notification's values remain. For a severity other than NOTE,
                            // WARNING or SUCCESS, ERRORLEVEL keeps whatever an earlier pass wrote.
                            for (int ii = 0; ii < reply.Notifications.Length; ii++)
                            {
                                // wert is the severity name, a space and the localized message
                                // when present, ending in a line break. SUCCESS with message OK
                                // gives "SUCCESS OK" followed by a newline, and that line break
                                // stays in the stored text.
                                string wert = reply.Notifications[ii].Severity.ToString();
                                if (reply.Notifications[ii].LocalizedMessage != null)
                                {
                                    wert += " " + reply.Notifications[ii].LocalizedMessage;
                                }
                                wert += Environment.NewLine;

                                oDbFedReturn.FieldputString("RETWERT1", wert);

                                if (reply.Notifications[ii].Severity == NotificationSeverityType.NOTE) { oDbFedReturn.FieldputString("ERRORLEVEL", "N"); }
                                if (reply.Notifications[ii].Severity == NotificationSeverityType.WARNING) { oDbFedReturn.FieldputString("ERRORLEVEL", "W"); }
                                if (reply.Notifications[ii].Severity == NotificationSeverityType.SUCCESS) { oDbFedReturn.FieldputString("ERRORLEVEL", "S"); }

                                if (reply.TransactionDetail != null)
                                {
                                    oDbFedReturn.FieldputString("TRANSID", reply.TransactionDetail.CustomerTransactionId);
                                }
                            }

                            // Wert in die Datei schreiben
                            if (reply.Documents != null && reply.Documents.Length > 0)
                            {

                                // Only documents of type SIGNATURE_PROOF_OF_DELIVERY with image
                                // type PDF are saved. Both Specified flags must be set, since
                                // without them the enum fields hold only their default and not a
                                // value from the reply.
                                foreach (TrackingDocument docs in reply.Documents)
                                {
                                    if (docs.TypeSpecified && docs.Type == TrackingDocumentType.SIGNATURE_PROOF_OF_DELIVERY)
                                    {
                                        if (docs.ImageTypeSpecified && docs.ImageType == TrackingDocumentImageType.PDF)
                                        {
                                            if (docs.Parts != null && docs.Parts.Length > 0)
                                            {
                                                foreach (DocumentPart part in docs.Parts)
                                                {
                                                    // A new GUID for each part keeps file names unique
                                                    // across parts and rows. FILE is overwritten for
                                                    // each part, so with two parts the row holds the
                                                    // second file's path while both files stay on disk.
                                                    string FILE = cPathPDF + Guid.NewGuid() + ".pdf";
                                                    oDbFedReturn.FieldputString("FILE", FILE);
                                                    // FileMode.Create creates or truncates the file, and
                                                    // the part's bytes are written unchanged.
                                                    FileStream fs = new System.IO.FileStream(FILE, FileMode.Create);
                                                    fs.Write(part.Content, 0, part.Content.Length);
                                                    fs.Close();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // Error branch. RETWERT1 gets the highest severity plus the first
                        // notification's message, so ERROR with message Invalid account gives
                        // "ERROR Invalid account" and a line break. ERRORLEVEL is not set here.
                        string wert = reply.HighestSeverity.ToString();
                        if (reply.Notifications[0].LocalizedMessage != null)
                            wert += " " + reply.Notifications[0].LocalizedMessage;
                        wert += Environment.NewLine;

                        oDbFedReturn.Append();
                        oDbFedReturn.FieldputString("RETWERT1", wert);

                        if (reply.TransactionDetail != null)
                            oDbFedReturn.FieldputString("TRANSID", reply.TransactionDetail.CustomerTransactionId);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the document request from the current input row: credentials, client and
        /// transaction details, one selection by the tracking number in TRACKNO, and a
        /// specification for one signature proof of delivery as a PDF with disposition RETURN. It
        /// only reads the row and leaves the cursor where it is.
        /// </summary>
        static GetTrackingDocumentsRequest CreateTrackingDocumentsRequest(AdsDbServer dbFedUeber)
        {
            GetTrackingDocumentsRequest request = new GetTrackingDocumentsRequest();      // Rückgabe Dingens
            #region WebAuthenticationDetail
            request.WebAuthenticationDetail = new WebAuthenticationDetail();
            request.WebAuthenticationDetail.UserCredential = getUserCredential(dbFedUeber);
            #endregion

            #region ClientDetail
            request.ClientDetail = getClientDetail(dbFedUeber);
            #endregion

            #region TransactionDetail
            request.TransactionDetail = getTransactionDetail(dbFedUeber);
            #endregion

            #region Version
            // VersionId is created with no members set here, so it carries only the defaults its
            // class gives it.
            request.Version = new VersionId();
            #endregion

            #region SelectionDetails
            TrackSelectionDetail selectionDetails = new TrackSelectionDetail();

            #region PackageIdentifier
            TrackPackageIdentifier packageIdentifier = new TrackPackageIdentifier();
            // The identifier type is fixed here. Unlike CreateTrackRequest, this builder does not
            // read TRPITYPE.
            packageIdentifier.Type = TrackIdentifierType.TRACKING_NUMBER_OR_DOORTAG;
            packageIdentifier.Value = dbFedUeber.FieldGetStringTrim("TRACKNO");

            selectionDetails.PackageIdentifier = packageIdentifier;
            #endregion

            #region ShipDateRangeBegin

            // A SHIPDATE equal to DateTime.MinValue is taken as no date, and both range ends are
            // then left unspecified.
            if (dbFedUeber.FieldGetDate("SHIPDATE") != DateTime.MinValue)
            {
                selectionDetails.ShipDateRangeBegin = dbFedUeber.FieldGetDate("SHIPDATE");
                selectionDetails.ShipDateRangeBeginSpecified = true;

                #region ShipDateRangeEnd
                // The end is set to the same date as the begin, so the searched range covers that
                // single day.
                selectionDetails.ShipDateRangeEnd = dbFedUeber.FieldGetDate("SHIPDATE");
                selectionDetails.ShipDateRangeEndSpecified = true;
                #endregion
            }
            #endregion

            // A_ACCOUNT fills three places in this request: the client account, the shipment
            // account and SecureSpodAccount.
            selectionDetails.ShipmentAccountNumber = dbFedUeber.FieldGetStringTrim("A_ACCOUNT");


            #region Destination
            // The destination is sent only when COUNTRY is non-empty, and it then carries only the
            // country code.
            if (!dbFedUeber.FieldGetStringTrim("COUNTRY").Equals(string.Empty))
            {
                Address destination = new Address();
                // ... Optional child properties ...
                destination.CountryCode = dbFedUeber.FieldGetStringTrim("COUNTRY");
                selectionDetails.Destination = destination;
            }
            #endregion

            #region CarrierCode
            // FDXE is the default. A non-empty CARRIERCOD is compared case-sensitively with each
            // member name, so FDXG selects FDXG, while fdxg or an unknown text leaves FDXE. The
            // checks are independent, and since the names differ at most one matches.
            selectionDetails.CarrierCode = CarrierCodeType.FDXE;
            selectionDetails.CarrierCodeSpecified = true;
            if (!dbFedUeber.FieldGetStringTrim("CARRIERCOD").Equals(string.Empty))
            {
                if (CarrierCodeType.FDXC.ToString().Equals(dbFedUeber.FieldGetStringTrim("CARRIERCOD")))
                    selectionDetails.CarrierCode = CarrierCodeType.FDXC;
                if (CarrierCodeType.FDXE.ToString().Equals(dbFedUeber.FieldGetStringTrim("CARRIERCOD")))
                    selectionDetails.CarrierCode = CarrierCodeType.FDXE;
                if (CarrierCodeType.FDXG.ToString().Equals(dbFedUeber.FieldGetStringTrim("CARRIERCOD")))
                    selectionDetails.CarrierCode = CarrierCodeType.FDXG;
                if (CarrierCodeType.FXCC.ToString().Equals(dbFedUeber.FieldGetStringTrim("CARRIERCOD")))
                    selectionDetails.CarrierCode = CarrierCodeType.FXCC;
                if (CarrierCodeType.FXFR.ToString().Equals(dbFedUeber.FieldGetStringTrim("CARRIERCOD")))
                    selectionDetails.CarrierCode = CarrierCodeType.FXFR;
                if (CarrierCodeType.FXSP.ToString().Equals(dbFedUeber.FieldGetStringTrim("CARRIERCOD")))
                    selectionDetails.CarrierCode = CarrierCodeType.FXSP;
            }
            #endregion

            // The operating company is fixed to FEDEX_EXPRESS whatever carrier code was chosen
            // above.
            selectionDetails.OperatingCompany = OperatingCompanyType.FEDEX_EXPRESS;
            selectionDetails.SecureSpodAccount = dbFedUeber.FieldGetStringTrim("A_ACCOUNT");   // Bei SPOD notwendig

            // The request holds exactly one selection, so one input row asks about one package.
            request.SelectionDetails = new TrackSelectionDetail[] { selectionDetails };
            #endregion

            #region TrackingDocumentSpecification
            TrackingDocumentSpecification trackingDocumentSpecification = new TrackingDocumentSpecification();
            // Exactly one document type is requested, the same type GetPodRequest filters on when
            // saving.
            TrackingDocumentType[] documentType = new TrackingDocumentType[1];
            documentType[0] = TrackingDocumentType.SIGNATURE_PROOF_OF_DELIVERY;
            trackingDocumentSpecification.DocumentTypes = documentType;

            #region SignatureProofOfDeliveryDetail
            TrackingSignatureProofOfDeliveryDetail signatureProofOfDeliveryDetail = new TrackingSignatureProofOfDeliveryDetail();

            #region DocumentFormat
            TrackingDocumentFormat documentFormat = new TrackingDocumentFormat();
            documentFormat.ImageType = TrackingDocumentImageType.PDF;
            documentFormat.ImageTypeSpecified = true;

            #region Dispositions
            TrackingDocumentDispositionDetail[] dispositionDetail = new TrackingDocumentDispositionDetail[1];
            dispositionDetail[0] = new TrackingDocumentDispositionDetail();

            // With disposition RETURN and image type PDF, GetPodRequest reads the document bytes
            // from DocumentPart.Content in the reply.
            dispositionDetail[0].DispositionType = TrackingDocumentDispositionType.RETURN;
            dispositionDetail[0].DispositionTypeSpecified = true;
            #endregion

            documentFormat.Dispositions = dispositionDetail;
            #endregion

            signatureProofOfDeliveryDetail.DocumentFormat = documentFormat;
            #endregion

            trackingDocumentSpecification.SignatureProofOfDeliveryDetail = signatureProofOfDeliveryDetail;

            #endregion

            request.TrackingDocumentSpecification = trackingDocumentSpecification;

            return request;
        }
        #endregion

        #region getTrackRequest
        /// <summary>
        /// Handles one input row for plain tracking. It builds and logs the request, calls track
        /// and logs the reply. When the return file exists, it appends one row with status, package
        /// data, addresses, dates and the first event. Only the first completed detail, and within
        /// it only the first track detail, is recorded. Parse errors in PackageCount or date texts,
        /// and any failure of the call, reach the constructor's catch and end the run.
        /// </summary>
        private void GetTrackRequest(AdsDbServer oDbFedUeber, int zaehler, ProgressDialog oPb, TrackService service)
        {
            // Built first, so the log written next matches what is sent.
            TrackRequest request = CreateTrackRequest(oDbFedUeber);

            XmlSerializer reqSer = new XmlSerializer(typeof(TrackRequest));
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Indent = true;
            writerSettings.NewLineHandling = NewLineHandling.Replace;
            writerSettings.NewLineOnAttributes = true;
            XmlWriter writer = XmlWriter.Create(cPathPDF + "SendTrack" + zaehler.ToString() + ".xml", writerSettings);
            reqSer.Serialize(writer, request);
            writer.Close();

            // Synchronous call. The response log below is written right after it.
            TrackReply reply = service.track(request);

            oPb.textBox1.Text += Environment.NewLine + "Antwort erhalten";
            oPb.textBox1.Refresh();

            // Nach dem Versuch den Request / Response in eine Datei zu schreiben 
            XmlSerializer replySer = new XmlSerializer(typeof(TrackReply));
            writerSettings = new XmlWriterSettings();
            writerSettings.Indent = true;
            // Logged to ReturnTrack plus the row number, which replaces any earlier file of that
            // name.
            writer = XmlWriter.Create(cPathPDF + "ReturnTrack" + zaehler.ToString() + ".xml");
            replySer.Serialize(writer, reply);
            writer.Close();

            // Rückgabe  aufschreiben

            if (File.Exists(cPath + cReturnFile))
            {
                oPb.textBox1.Text += Environment.NewLine + "Antwort auswerten";
                oPb.textBox1.Refresh();
                oDbFedReturn = new AdsDbServer(cReturnFile, oAdsConnection);
                if (oDbFedReturn.IsUsed)
                {
                    // ERROR and FAILURE lead to the else-if branch. Every other severity appends a
                    // full row.
                    if ((reply.HighestSeverity != NotificationSeverityType.ERROR)
                        && (reply.HighestSeverity != NotificationSeverityType.FAILURE))
                    {
                        // The row is appended even when CompletedTrackDetails is empty, and then
                        // only TRANSID is set.
                        oDbFedReturn.Append();
                        if ((reply.TransactionDetail != null) && (reply.TransactionDetail.CustomerTransactionId != null))
                            oDbFedReturn.FieldputString("TRANSID", reply.TransactionDetail.CustomerTransactionId);

                        if ((reply.CompletedTrackDetails != null) && (reply.CompletedTrackDetails.Length > 0))
                        {
                            // The break at the end of the body means only the first completed
                            // detail is written, and later entries are never read.
                            foreach (CompletedTrackDetail detail in reply.CompletedTrackDetails)
                            {
                                if ((detail.Notifications != null) && (detail.Notifications.Length > 0))
                                {
                                    // Only the first notification of the detail is recorded.
                                    // RETWERT1 gets the severity name plus the message, with no
                                    // trailing line break in this path.
                                    oDbFedReturn.FieldputString("RETWERT1", detail.Notifications[0].Severity.ToString()
                                        + ((detail.Notifications[0].LocalizedMessage != null)
                                        ? " " + detail.Notifications[0].LocalizedMessage : ""));
                                    // Maps NOTE, WARNING and SUCCESS to N, w and S. Any other
                                    // severity writes an empty string.
                                    oDbFedReturn.FieldputString("ERRORLEVEL",
                                        (detail.Notifications[0].Severity == NotificationSeverityType.NOTE) ? "N" :
                                        (detail.Notifications[0].Severity == NotificationSeverityType.WARNING) ? "w" :
                                        (detail.Notifications[0].Severity == NotificationSeverityType.SUCCESS) ? "S" : ""
                                        );
                                    if (detail.Notifications[0].Code != null)
                                        oDbFedReturn.FieldputString("ERRORCODE", detail.Notifications[0].Code);
                                }

                                // DuplicateWaybill is a value type, so it is written only when its
                                // Specified flag says the reply carried it.
                                if (detail.DuplicateWaybillSpecified)
                                    oDbFedReturn.FieldputBool("DUPWAYB", detail.DuplicateWaybill);

                                // The reply's paging token goes to PAGETOKEN. CreateTrackRequest
                                // sends a token taken from TRPAGTOKEN of an input row.
                                if (detail.PagingToken != null)
                                    oDbFedReturn.FieldputString("PAGETOKEN", detail.PagingToken);


                                if ((detail.TrackDetails != null) && (detail.TrackDetails.Length > 0))
                                {
                                    // Only the first TrackDetail is used, and further entries are
                                    // ignored.
                                    TrackDetail newDetail = detail.TrackDetails[0];

                                    if ((newDetail.TrackingNumber != null))
                                        oDbFedReturn.FieldputString("TRACKNO", newDetail.TrackingNumber);

                                    if ((newDetail.TrackingNumberUniqueIdentifier != null))
                                        oDbFedReturn.FieldputString("TRACKNOUI", newDetail.TrackingNumberUniqueIdentifier);

                                    if ((newDetail.StatusDetail != null))
                                    {
                                        if (newDetail.StatusDetail.Code != null)
                                            oDbFedReturn.FieldputString("STATUSCODE", newDetail.StatusDetail.Code);
                                        if (newDetail.StatusDetail.Description != null)
                                            oDbFedReturn.FieldputString("STATUSDESC", newDetail.StatusDetail.Description);
                                    }

                                    // Written as the enum member's name, for example FDXE.
                                    oDbFedReturn.FieldputString("CARRIERCOD", newDetail.CarrierCode.ToString());

                                    if ((newDetail.SplitShipmentParts != null) && (newDetail.SplitShipmentParts.Length > 0))
                                    {
                                        // At most three split parts are written, into fields with
                                        // suffixes 0, 1 and 2. With five parts, SPCOUNT0 to
                                        // SPCOUNT2 are filled and parts 3 and 4 are dropped.
                                        for (int u = 0; u < Math.Min(newDetail.SplitShipmentParts.Length, 3); u++)
                                        {
                                            if (newDetail.SplitShipmentParts[u] != null)
                                            {
                                                if (newDetail.SplitShipmentParts[u].PieceCount != null)
                                                    oDbFedReturn.FieldputString("SPCOUNT" + u.ToString(), newDetail.SplitShipmentParts[u].PieceCount);
                                                if (newDetail.SplitShipmentParts[u].StatusCode != null)
                                                    oDbFedReturn.FieldputString("SPSTATC" + u.ToString(), newDetail.SplitShipmentParts[u].StatusCode);
                                                if (newDetail.SplitShipmentParts[u].StatusDescription != null)
                                                    oDbFedReturn.FieldputString("SPSTATD" + u.ToString(), newDetail.SplitShipmentParts[u].StatusDescription);
                                                if (newDetail.SplitShipmentParts[u].TimestampSpecified)
                                                {
                                                    // The timestamp is split into a date field and a
                                                    // short-time text formatted with the current
                                                    // culture, for example 14:05 under a German culture.
                                                    oDbFedReturn.FieldputDate("SPTIMED" + u.ToString(), newDetail.SplitShipmentParts[u].Timestamp);
                                                    oDbFedReturn.FieldputString("SPTIMET" + u.ToString(), newDetail.SplitShipmentParts[u].Timestamp.ToShortTimeString());
                                                }
                                            }
                                        }
                                    }

                                    if (newDetail.ServiceCommitMessage != null)
                                        oDbFedReturn.FieldputString("SERVCOMM", newDetail.ServiceCommitMessage);

                                    if (newDetail.OtherIdentifiers != null && newDetail.OtherIdentifiers.Length > 0)
                                    {
                                        // Only the first other identifier is recorded, as its
                                        // value and its type name.
                                        oDbFedReturn.FieldputString("OIDVALUE", newDetail.OtherIdentifiers[0].PackageIdentifier.Value);
                                        oDbFedReturn.FieldputString("OIDTYPE", newDetail.OtherIdentifiers[0].PackageIdentifier.Type.ToString());
                                    }

                                    if (newDetail.Service != null)
                                    {
                                        oDbFedReturn.FieldputString("SERVICEINF", newDetail.Service.Description);
                                        oDbFedReturn.FieldputString("SERVICETYP", newDetail.Service.Type.ToString());
                                    }

                                    // PackageCount must be numeric text when present; a detail
                                    // without it (a number that is not found) skips this block. Weights,
                                    // dimensions and packaging are written only when the count is
                                    // above zero.
                                    if (newDetail.PackageCount != null && int.Parse(newDetail.PackageCount) > 0)
                                    {
                                        // Weight values are value types, so each one is written
                                        // only when its Specified flag is set.
                                        if (newDetail.PackageWeight != null)
                                        {
                                            if (newDetail.PackageWeight.UnitsSpecified)
                                                oDbFedReturn.FieldputString("PACKWUNIT", newDetail.PackageWeight.Units.ToString());
                                            if (newDetail.PackageWeight.ValueSpecified)
                                                oDbFedReturn.FieldputDecimal("PACKWVALUE", newDetail.PackageWeight.Value);
                                        }

                                        if (newDetail.PackageDimensions != null)
                                        {
                                            // Dimensions arrive as texts in the reply and are
                                            // stored as they are.
                                            if (newDetail.PackageDimensions.Length != null)
                                                oDbFedReturn.FieldputString("PACKDLENGT", newDetail.PackageDimensions.Length);
                                            if (newDetail.PackageDimensions.Width != null)
                                                oDbFedReturn.FieldputString("PACKDWIDTH", newDetail.PackageDimensions.Width);
                                            if (newDetail.PackageDimensions.Height != null)
                                                oDbFedReturn.FieldputString("PACKDHEIGT", newDetail.PackageDimensions.Height);
                                            if (newDetail.PackageDimensions.UnitsSpecified)
                                                oDbFedReturn.FieldputString("PACKDUNITS", newDetail.PackageDimensions.Units.ToString());
                                        }

                                        if (newDetail.ShipmentWeight != null)
                                        {
                                            if (newDetail.ShipmentWeight.UnitsSpecified)
                                                oDbFedReturn.FieldputString("SHIPWUNITS", newDetail.ShipmentWeight.Units.ToString());
                                            if (newDetail.ShipmentWeight.ValueSpecified)
                                                oDbFedReturn.FieldputDecimal("SHIPWVALUE", newDetail.ShipmentWeight.Value);
                                        }

                                        if (newDetail.Packaging != null)
                                            oDbFedReturn.FieldputString("PACKAGING", newDetail.Packaging.Description);
                                    }

                                    // PACKSEQNO and PACKCOUNT are stored as the texts received,
                                    // whatever the count check above decided.
                                    if (newDetail.PackageSequenceNumber != null)
                                        oDbFedReturn.FieldputString("PACKSEQNO", newDetail.PackageSequenceNumber);
                                    if (newDetail.PackageCount != null)
                                        oDbFedReturn.FieldputString("PACKCOUNT", newDetail.PackageCount);

                                    // Each SHIP or ACTUAL_DELIVERY entry writes its fields, and a
                                    // later entry of the same type overwrites an earlier one.
                                    // DateTime.Parse reads the text with the current culture, and
                                    // text it cannot read throws and ends the run through the
                                    // constructor's catch.
                                    if ((newDetail.DatesOrTimes != null) && newDetail.DatesOrTimes.Length > 0)
                                    {
                                        foreach (TrackingDateOrTimestamp oTime in newDetail.DatesOrTimes)
                                        {
                                            if (oTime.TypeSpecified && oTime.Type == TrackingDateOrTimestampType.SHIP)
                                            {
                                                // The date goes into the date field and its short
                                                // time into the text field, the same way as for
                                                // split parts.
                                                oDbFedReturn.FieldputDate("SHIPTIMED", DateTime.Parse(oTime.DateOrTimestamp));
                                                oDbFedReturn.FieldputString("SHIPTIMET", DateTime.Parse(oTime.DateOrTimestamp).ToShortTimeString());
                                            }
                                            else if (oTime.TypeSpecified && oTime.Type == TrackingDateOrTimestampType.ACTUAL_DELIVERY)
                                            {
                                                oDbFedReturn.FieldputDate("DELTIMED", DateTime.Parse(oTime.DateOrTimestamp));
                                                oDbFedReturn.FieldputString("DELTIMET", DateTime.Parse(oTime.DateOrTimestamp).ToShortTimeString());
                                            }
                                        }
                                    }

                                    // Destination address fields go to the DA fields, and only the
                                    // first street line is kept.
                                    if (newDetail.DestinationAddress != null)
                                    {
                                        if (newDetail.DestinationAddress.City != null)
                                            oDbFedReturn.FieldputString("DACITY", newDetail.DestinationAddress.City);
                                        if (newDetail.DestinationAddress.StateOrProvinceCode != null)
                                            oDbFedReturn.FieldputString("DASTATE", newDetail.DestinationAddress.StateOrProvinceCode);
                                        if (newDetail.DestinationAddress.CountryCode != null)
                                            oDbFedReturn.FieldputString("DACOUNTRYC", newDetail.DestinationAddress.CountryCode);
                                        if ((newDetail.DestinationAddress.StreetLines != null) && newDetail.DestinationAddress.StreetLines.Length > 0)
                                            oDbFedReturn.FieldputString("DASTREET", newDetail.DestinationAddress.StreetLines[0]);
                                        if (newDetail.DestinationAddress.PostalCode != null)
                                            oDbFedReturn.FieldputString("DAPOSTALC", newDetail.DestinationAddress.PostalCode);
                                    }

                                    // The actual delivery address is written the same way into the
                                    // DV fields.
                                    if (newDetail.ActualDeliveryAddress != null)
                                    {
                                        if (newDetail.ActualDeliveryAddress.City != null)
                                            oDbFedReturn.FieldputString("DVCITY", newDetail.ActualDeliveryAddress.City);
                                        if (newDetail.ActualDeliveryAddress.StateOrProvinceCode != null)
                                            oDbFedReturn.FieldputString("DVSTATE", newDetail.ActualDeliveryAddress.StateOrProvinceCode);
                                        if (newDetail.ActualDeliveryAddress.CountryCode != null)
                                            oDbFedReturn.FieldputString("DVCOUNTRYC", newDetail.ActualDeliveryAddress.CountryCode);
                                        if ((newDetail.ActualDeliveryAddress.StreetLines != null) && newDetail.ActualDeliveryAddress.StreetLines.Length > 0)
                                            oDbFedReturn.FieldputString("DVSTREET", newDetail.ActualDeliveryAddress.StreetLines[0]);
                                        if (newDetail.ActualDeliveryAddress.PostalCode != null)
                                            oDbFedReturn.FieldputString("DVPOSTALC", newDetail.ActualDeliveryAddress.PostalCode);
                                    }

                                    // DeliveryLocationType is written as its enum name only when
                                    // flagged as present.
                                    if (newDetail.DeliveryLocationTypeSpecified)
                                        oDbFedReturn.FieldputString("DVLOCTYPE", newDetail.DeliveryLocationType.ToString());
                                    if (newDetail.DeliveryLocationDescription != null)
                                        oDbFedReturn.FieldputString("DVLOCDESC", newDetail.DeliveryLocationDescription);
                                    if (newDetail.DeliverySignatureName != null)
                                        oDbFedReturn.FieldputString("DVSIGNNAME", newDetail.DeliverySignatureName);

                                    // Only the first available notification event is recorded.
                                    if ((newDetail.NotificationEventsAvailable != null) && newDetail.NotificationEventsAvailable.Length > 0)
                                        oDbFedReturn.FieldputString("NOTIEVAV", newDetail.NotificationEventsAvailable[0].ToString());

                                    // das ist eine ziemliche schlampere :-)
                                    if ((newDetail.Events != null) && (newDetail.Events.Length > 0))
                                    {
                                        // Only the first event is written. Its timestamp is split
                                        // into date and short-time text like the others.
                                        if (newDetail.Events[0].TimestampSpecified)
                                        {
                                            oDbFedReturn.FieldputDate("EVTIMED", newDetail.Events[0].Timestamp);
                                            oDbFedReturn.FieldputString("EVTIMET", newDetail.Events[0].Timestamp.ToShortTimeString());
                                        }

                                        if (newDetail.Events[0].EventType != null)
                                            oDbFedReturn.FieldputString("EVTYPE", newDetail.Events[0].EventType);
                                        if (newDetail.Events[0].EventDescription != null)
                                            oDbFedReturn.FieldputString("EVDESC", newDetail.Events[0].EventDescription);

                                        if ((newDetail.Events[0].Address != null))
                                        {
                                            if (newDetail.Events[0].Address.City != null)
                                                oDbFedReturn.FieldputString("EVCITY", newDetail.Events[0].Address.City);
                                            if (newDetail.Events[0].Address.StateOrProvinceCode != null)
                                                oDbFedReturn.FieldputString("EVSTATE", newDetail.Events[0].Address.StateOrProvinceCode);
                                            if (newDetail.Events[0].Address.CountryCode != null)
                                                oDbFedReturn.FieldputString("EVCOUNTRYC", newDetail.Events[0].Address.CountryCode);
                                            if ((newDetail.Events[0].Address.StreetLines != null) && newDetail.Events[0].Address.StreetLines.Length > 0)
                                                oDbFedReturn.FieldputString("EVSTREET", newDetail.Events[0].Address.StreetLines[0]);
                                            if (newDetail.Events[0].Address.PostalCode != null)
                                                oDbFedReturn.FieldputString("EVPOSTALC", newDetail.Events[0].Address.PostalCode);
                                        }

                                        // ArrivalLocation is a value type and is written only when
                                        // flagged as present.
                                        if (newDetail.Events[0].ArrivalLocationSpecified)
                                            oDbFedReturn.FieldputString("EVARRIVLOC", newDetail.Events[0].ArrivalLocation.ToString());

                                        if (newDetail.Events[0].StatusExceptionCode != null)
                                            oDbFedReturn.FieldputString("EVSTATCO", newDetail.Events[0].StatusExceptionCode);
                                        if (newDetail.Events[0].StatusExceptionDescription != null)
                                            oDbFedReturn.FieldputString("EVSTATDE", newDetail.Events[0].StatusExceptionDescription);
                                    }
                                }
                                break;
                            }
                        }
                    }
                    else if ((reply.Notifications != null) && reply.Notifications.Length > 0)
                    {
                        //Ausgabe wenn ein Fehler vorkommt
                        oDbFedReturn.Append();

                        // Reached only for ERROR or FAILURE with at least one notification;
                        // without notifications no row is written. The line break is added only
                        // together with a message, so FAILURE with no message gives just FAILURE.
                        string wert = reply.HighestSeverity.ToString();
                        if (reply.Notifications[0].LocalizedMessage != null)
                            wert += " " + reply.Notifications[0].LocalizedMessage + Environment.NewLine;

                        oDbFedReturn.FieldputString("RETWERT1", wert);

                        if ((reply.TransactionDetail != null) && (reply.TransactionDetail.CustomerTransactionId != null))
                            oDbFedReturn.FieldputString("TRANSID", reply.TransactionDetail.CustomerTransactionId);

                    }
                }
            }
        }

        /// <summary>
        /// Builds the track request from the current row: credentials, client details with their
        /// own localization from TRLANGUACO and TRLOCALCO, transaction details, and one selection.
        /// The selection's identifier type and value, date range, destination and paging token come
        /// from the row's TR fields. An optional processing option asks for detailed scans.
        /// </summary>
        static TrackRequest CreateTrackRequest(AdsDbServer dbFedUeber)
        {
            TrackRequest request = new TrackRequest();

            #region WebAuthenticationDetail
            request.WebAuthenticationDetail = new WebAuthenticationDetail();
            request.WebAuthenticationDetail.UserCredential = getUserCredential(dbFedUeber);
            #endregion

            #region ClientDetail
            request.ClientDetail = getClientDetail(dbFedUeber);
            // This localization belongs to the client detail and is separate from the
            // transaction's, which getTransactionDetail fills from LANGUAGE.
            Localization clientLocolTransDetail = new Localization();
            clientLocolTransDetail.LanguageCode = dbFedUeber.FieldGetStringTrim("TRLANGUACO");
            clientLocolTransDetail.LocaleCode = dbFedUeber.FieldGetStringTrim("TRLOCALCO");
            request.ClientDetail.Localization = clientLocolTransDetail;
            #endregion

            #region TransactionDetail
            request.TransactionDetail = getTransactionDetail(dbFedUeber);
            #endregion

            #region Version
            request.Version = new VersionId();
            #endregion

            #region SelectionDetails
            TrackSelectionDetail selectionDetails = new TrackSelectionDetail();

            #region PackageIdentifier
            TrackPackageIdentifier packageIdentifier = new TrackPackageIdentifier();
            // TRPITYPE is matched case-sensitively against each TrackIdentifierType name, so
            // PURCHASE_ORDER selects that member. An empty or unmatched text leaves Type at the
            // value a new TrackPackageIdentifier starts with. The checks are independent, and
            // since the names differ at most one matches.
            if (!dbFedUeber.FieldGetStringTrim("TRPITYPE").Equals(string.Empty))
            {
                if (TrackIdentifierType.BILL_OF_LADING.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.BILL_OF_LADING;
                if (TrackIdentifierType.COD_RETURN_TRACKING_NUMBER.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.COD_RETURN_TRACKING_NUMBER;
                if (TrackIdentifierType.CUSTOMER_AUTHORIZATION_NUMBER.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.CUSTOMER_AUTHORIZATION_NUMBER;
                if (TrackIdentifierType.CUSTOMER_REFERENCE.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.CUSTOMER_REFERENCE;
                if (TrackIdentifierType.DEPARTMENT.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.DEPARTMENT;
                if (TrackIdentifierType.FREE_FORM_REFERENCE.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.FREE_FORM_REFERENCE;
                if (TrackIdentifierType.GROUND_INTERNATIONAL.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.GROUND_INTERNATIONAL;
                if (TrackIdentifierType.GROUND_SHIPMENT_ID.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.GROUND_SHIPMENT_ID;
                if (TrackIdentifierType.GROUP_MPS.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.GROUP_MPS;
                if (TrackIdentifierType.INVOICE.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.INVOICE;
                if (TrackIdentifierType.JOB_GLOBAL_TRACKING_NUMBER.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.JOB_GLOBAL_TRACKING_NUMBER;
                if (TrackIdentifierType.ORDER_GLOBAL_TRACKING_NUMBER.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.ORDER_GLOBAL_TRACKING_NUMBER;
                if (TrackIdentifierType.ORDER_TO_PAY_NUMBER.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.ORDER_TO_PAY_NUMBER;
                if (TrackIdentifierType.OUTBOUND_LINK_TO_RETURN.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.OUTBOUND_LINK_TO_RETURN;
                if (TrackIdentifierType.PARTNER_CARRIER_NUMBER.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.PARTNER_CARRIER_NUMBER;
                if (TrackIdentifierType.PART_NUMBER.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.PART_NUMBER;
                if (TrackIdentifierType.PURCHASE_ORDER.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.PURCHASE_ORDER;
                if (TrackIdentifierType.RETURNED_TO_SHIPPER_TRACKING_NUMBER.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.RETURNED_TO_SHIPPER_TRACKING_NUMBER;
                if (TrackIdentifierType.RETURN_MATERIALS_AUTHORIZATION.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.RETURN_MATERIALS_AUTHORIZATION;
                if (TrackIdentifierType.SHIPPER_REFERENCE.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.SHIPPER_REFERENCE;
                if (TrackIdentifierType.STANDARD_MPS.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.STANDARD_MPS;
                if (TrackIdentifierType.TRACKING_NUMBER_OR_DOORTAG.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.TRACKING_NUMBER_OR_DOORTAG;
                if (TrackIdentifierType.TRANSPORTATION_CONTROL_NUMBER.ToString().Equals(dbFedUeber.FieldGetStringTrim("TRPITYPE")))
                    packageIdentifier.Type = TrackIdentifierType.TRANSPORTATION_CONTROL_NUMBER;
            }

            // The value is set even when empty, and it comes from TRPIVALUE, not from TRACKNO as
            // in the document request.
            packageIdentifier.Value = dbFedUeber.FieldGetStringTrim("TRPIVALUE");
            selectionDetails.PackageIdentifier = packageIdentifier;
            #endregion

            #region ShipDateRangeBegin
            // Unlike the document request, begin and end come from separate fields, and each is
            // sent only when it is not DateTime.MinValue, so a range with only one end is
            // possible.
            if (!dbFedUeber.FieldGetDate("TRSDBEGIN").Equals(DateTime.MinValue))
            {
                selectionDetails.ShipDateRangeBegin = dbFedUeber.FieldGetDate("TRSDBEGIN");
                selectionDetails.ShipDateRangeBeginSpecified = true;
            }
            #endregion

            #region ShipDateRangeEnd
            if (!dbFedUeber.FieldGetDate("TRSDEND").Equals(DateTime.MinValue))
            {
                selectionDetails.ShipDateRangeEnd = dbFedUeber.FieldGetDate("TRSDEND");
                selectionDetails.ShipDateRangeEndSpecified = true;
            }
            #endregion

            selectionDetails.ShipmentAccountNumber = dbFedUeber.FieldGetStringTrim("A_ACCOUNT");

            #region Destination
            // The destination is built only when at least one of the six trimmed fields has text,
            // and then all six are assigned. With only TRDECOUNTR set to US, the address has that
            // country, empty city, postal and state codes, and one empty street line.
            if (!(dbFedUeber.FieldGetStringTrim("TRDECITY")
                + dbFedUeber.FieldGetStringTrim("TRDECOUNTR")
                + dbFedUeber.FieldGetStringTrim("TRDEPOSTC")
                + dbFedUeber.FieldGetStringTrim("TRDESTATEC")
                + dbFedUeber.FieldGetStringTrim("TRDESTREET")
                + dbFedUeber.FieldGetStringTrim("TRDEURBAC")).Equals(string.Empty))
            {
                Address destination = new Address();
                // ... Optional child properties ...
                destination.City = dbFedUeber.FieldGetStringTrim("TRDECITY");
                destination.CountryCode = dbFedUeber.FieldGetStringTrim("TRDECOUNTR");
                destination.PostalCode = dbFedUeber.FieldGetStringTrim("TRDEPOSTC");
                destination.StateOrProvinceCode = dbFedUeber.FieldGetStringTrim("TRDESTATEC");
                destination.StreetLines = new string[] { dbFedUeber.FieldGetStringTrim("TRDESTREET") };
                destination.UrbanizationCode = dbFedUeber.FieldGetStringTrim("TRDEURBAC");
                selectionDetails.Destination = destination;
            }
            #endregion

            #region PagingDetail
            // A non-empty TRPAGTOKEN is passed on in the selection's paging detail.
            if (!dbFedUeber.FieldGetStringTrim("TRPAGTOKEN").Equals(string.Empty))
            {
                PagingDetail pagingDetail = new PagingDetail();
                pagingDetail.PagingToken = dbFedUeber.FieldGetStringTrim("TRPAGTOKEN");
                selectionDetails.PagingDetail = pagingDetail;
            }
            #endregion

            // As in the document request, exactly one selection is sent for the row.
            request.SelectionDetails = new TrackSelectionDetail[] { selectionDetails };
            #endregion

            // When TRINCDETSC is true the request asks for detailed scans. Otherwise
            // ProcessingOptions stays unset.
            if (dbFedUeber.FieldGetBool("TRINCDETSC"))
                request.ProcessingOptions = new TrackRequestProcessingOptionType[] { TrackRequestProcessingOptionType.INCLUDE_DETAILED_SCANS };

            return request;
        }
        #endregion

    }
}
