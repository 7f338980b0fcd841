/*
 * Sends the files listed in one record of a local Advantage table to the document upload web
 * service, then writes the outcome into a second table. The constructor drives the whole run.
 * setArgs fills the path, table, URL and proxy fields from the command line. getDocumentRequest
 * and its small helpers turn the first record of the transfer table into a request. The reply is
 * mapped onto the return table's fields, and XML copies of the request and reply are written next
 * to the tables. Any exception after the arguments are accepted ends in an appended return-table
 * record holding the error text.
 */
using CyvavoLib;
using Advantage.Data.Provider;
using System;
using System.Data.Common;
using System.Web.Services.Protocols;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;
using System.Net;
using Microsoft.Win32;

namespace FedexDocumentUploadService
{
    /// <summary>
    /// All work happens during construction, so creating an instance runs one complete upload;
    /// there are no other public members.
    /// </summary>
    class FedexDocumentUploadService
    {
        // Uebergabe-Parameter
        string cUebergabeFile = string.Empty;
        /// <summary>
        /// These fields stay empty until setArgs assigns them. cPath is joined directly to file
        /// names, as in cPath + cUebergabeFile, so it has to end with a path separator for the
        /// joined names to resolve.
        /// </summary>
        string cReturnFile = string.Empty;
        string cPath = string.Empty;
        string cPathDocuments = string.Empty;
        string cUrl = string.Empty;
        /// <summary>
        /// An empty value means the system proxy is used; otherwise this address becomes an
        /// explicit proxy.
        /// </summary>
        string userProxyAdresse = string.Empty;

        /// <summary>
        /// The version string is shown in the dialog and put in front of argument errors. When
        /// setArgs reports a problem, no connection is opened and nothing is sent; the constructor
        /// returns after the message box.
        /// </summary>
        public FedexDocumentUploadService(string[] args, string version)
        {
            // The dialog only gives progress feedback. Each stage replaces or appends text and
            // calls Refresh, so the dialog repaints while the thread is busy with blocking work.
            ProgressDialog Dialog = new ProgressDialog();
            Dialog.labelUeber.Text = version;

            Dialog.Show();
            Dialog.textBox1.Text = "Beginn";
            Dialog.Refresh();

            if (setArgs(args, version) == true)
            {
                AdsDbServer oDb;
                AdsConnection ADSconnection = new AdsConnection();
                try
                {
                    var uploadDocumentService = new UploadDocumentService();
                    uploadDocumentService.Url = cUrl;
                    // The service call and, two lines below, the proxy both authenticate with the
                    // default credentials of the current Windows user.
                    uploadDocumentService.Credentials = CredentialCache.DefaultCredentials;

                    // The second WebProxy argument, true, makes requests to local addresses bypass
                    // the proxy.
                    uploadDocumentService.Proxy = userProxyAdresse.Equals(string.Empty) ? WebRequest.GetSystemWebProxy() : new WebProxy(userProxyAdresse, true);
                    uploadDocumentService.Proxy.Credentials = CredentialCache.DefaultCredentials;

                    //Connection starten
                    ADSconnection.ConnectionString = "Data Source =" + cPath + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
                    // This is a local (not client/server) Advantage connection on the folder cPath
                    // with CDX tables. It is opened before either table object is created, and the
                    // transfer and return tables share it, including in both catch blocks.
                    ADSconnection.Open();

                    // This repeats the existence check from setArgs; if the file is gone by now,
                    // the run ends without any return record.
                    if (File.Exists(cPath + cUebergabeFile))
                    {
                        oDb = new CyvavoLib.AdsDbServer(cUebergabeFile, ADSconnection);
                        // The record is read only when IsUsed is true; otherwise the run ends
                        // without writing anything.
                        if (oDb.IsUsed)
                        {
                            // Positioning at the top makes the request come from the first record;
                            // no other record of this table is read.
                            oDb.GoTop();
                            Dialog.textBox1.Text = "Anfrage zusammenstellen";
                            Dialog.textBox1.Refresh();

                            // The protocol is set process-wide on ServicePointManager before the
                            // first call, so the service connection negotiates TLS 1.2.
                            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                            UploadDocumentsRequest request = getDocumentRequest(oDb, cPathDocuments);

                            // getDocumentRequest leaves Documents null when no slot had both an
                            // existing file and a document type. That case takes the else branch,
                            // whose exception is caught below and written to the return table.
                            if ((request.Documents != null) && (request.Documents.Length > 0))
                            {
                                Dialog.textBox1.Text += Environment.NewLine + "Anfrage senden und warten auf Antwort";
                                Dialog.textBox1.Refresh();

                                XmlSerializer swRequest = new XmlSerializer(typeof(UploadDocumentsRequest));
                                XmlWriterSettings settings = new XmlWriterSettings();
                                settings.Indent = true;
                                settings.NewLineHandling = NewLineHandling.Replace;
                                settings.NewLineOnAttributes = true;
                                // sendDocument.xml in the data folder is overwritten on each run.
                                XmlWriter xwRequest = XmlWriter.Create(cPath + "sendDocument.xml", settings);
                                // The credential is detached only while serializing, so the file
                                // on disk holds no key or password. It is restored before the call
                                // because the request is sent with it.
                                WebAuthenticationCredential userCredential = request.WebAuthenticationDetail.UserCredential;
                                request.WebAuthenticationDetail.UserCredential = null;
                                swRequest.Serialize(xwRequest, request);
                                xwRequest.Close();
                                request.WebAuthenticationDetail.UserCredential = userCredential;

                                // This call blocks until the reply arrives; a SOAP fault returned
                                // by the service reaches the first catch block as a SoapException.
                                var responseDocument = uploadDocumentService.uploadDocuments(request);

                                Dialog.textBox1.Text += Environment.NewLine + "Antwort erhalten";
                                Dialog.textBox1.Refresh();

                                XmlSerializer swReturn = new XmlSerializer(typeof(UploadDocumentsReply));
                                settings = new XmlWriterSettings();
                                settings.Indent = true;
                                // The reply is stored in ReturnDocument.xml before it is
                                // evaluated, so the file exists even if mapping the reply into the
                                // table fails later.
                                xwRequest = XmlWriter.Create(cPath + "ReturnDocument.xml");
                                swReturn.Serialize(xwRequest, responseDocument);
                                xwRequest.Close();

                                // If the return table does not exist, the reply is kept only in
                                // the XML file.
                                if (File.Exists(cPath + cReturnFile))
                                {
                                    Dialog.textBox1.Text += Environment.NewLine + "Antwort auswerten";
                                    Dialog.textBox1.Refresh();

                                    var oDbReturn = new AdsDbServer(cReturnFile, ADSconnection);
                                    if (oDbReturn.IsUsed == true)
                                    {
                                        // NOTE, WARNING and SUCCESS count as accepted and produce
                                        // exactly one appended record. Any other severity goes to
                                        // the else branch, which appends one record per
                                        // notification.
                                        if ((responseDocument.HighestSeverity == NotificationSeverityType.NOTE) ||
                                            (responseDocument.HighestSeverity == NotificationSeverityType.WARNING) ||
                                            (responseDocument.HighestSeverity == NotificationSeverityType.SUCCESS))
                                        {
                                            oDbReturn.Append();

                                            // All notifications are folded into one RETWERT value,
                                            // one line each: the severity, then a space and the
                                            // message. A WARNING with message "Some text" gives
                                            // "WARNING Some text" plus a newline; a notification
                                            // without a message contributes just its severity.
                                            if ((responseDocument.Notifications != null) && (responseDocument.Notifications.Length > 0))
                                            {
                                                string cRetWert = string.Empty;
                                                for (int i = 0; i < responseDocument.Notifications.Length; i++)
                                                {
                                                    cRetWert += responseDocument.Notifications[i].Severity.ToString();
                                                    if (responseDocument.Notifications[i].Message != null)
                                                    {
                                                        cRetWert += " " + responseDocument.Notifications[i].Message;
                                                    }
                                                    cRetWert += Environment.NewLine;
                                                }
                                                oDbReturn.FieldputString("RETWERT", cRetWert);
                                            }

                                            // TRANSID is taken from the reply's transaction
                                            // detail, not from the TRANS_ID column that was sent.
                                            oDbReturn.FieldputString("TRANSID", responseDocument.TransactionDetail.CustomerTransactionId);

                                            // ERRORLEVEL stores the accepted severity as a single
                                            // letter, N, W or S; the three checks exclude each
                                            // other, so at most one is written.
                                            if (responseDocument.HighestSeverity == NotificationSeverityType.NOTE)
                                                oDbReturn.FieldputString("ERRORLEVEL", "N");
                                            if (responseDocument.HighestSeverity == NotificationSeverityType.WARNING)
                                                oDbReturn.FieldputString("ERRORLEVEL", "W");
                                            if (responseDocument.HighestSeverity == NotificationSeverityType.SUCCESS)
                                                oDbReturn.FieldputString("ERRORLEVEL", "S");

                                            // Status columns are numbered by position in the
                                            // reply, starting at 1, and not by the request slot.
                                            // The second status fills LINENR2, DOCCUREF2, DOCID2
                                            // and so on, and LINENR carries the line number that
                                            // ties the status back to its document.
                                            int i2 = 1;
                                            foreach (var docStatus in responseDocument.DocumentStatuses)
                                            {
                                                oDbReturn.FieldputString("LINENR" + i2.ToString(), docStatus.LineNumber);
                                                oDbReturn.FieldputString("DOCCUREF" + i2.ToString(), docStatus.CustomerReference);
                                                oDbReturn.FieldputString("DOCID" + i2.ToString(), docStatus.DocumentId);
                                                oDbReturn.FieldputString("DOCNAME" + i2.ToString(), docStatus.FileName);
                                                oDbReturn.FieldputString("MESSAGE" + i2.ToString(), docStatus.Message);
                                                // Optional enum values are written as their member
                                                // names, and only when the reply marked them as
                                                // present; otherwise those columns are not written.
                                                if (docStatus.DocumentTypeSpecified == true)
                                                    oDbReturn.FieldputString("DOCTYP" + i2.ToString(), docStatus.DocumentType.ToString());
                                                if (docStatus.StatusSpecified == true)
                                                    oDbReturn.FieldputString("DOCSTAT" + i2.ToString(), docStatus.Status.ToString());
                                                if (docStatus.StatusInfoSpecified == true)
                                                    oDbReturn.FieldputString("DOCSTATI" + i2.ToString(), docStatus.StatusInfo.ToString());
                                                i2++;
                                            }
                                        }
                                        else
                                        {
                                            // Each notification gets its own appended record.
                                            // RETWERT holds the message and ERRORCODE the code,
                                            // and a null value leaves that column unwritten.
                                            if (responseDocument.Notifications.Length > 0)
                                            {
                                                for (int i = 0; i < responseDocument.Notifications.Length; i++)
                                                {
                                                    oDbReturn.Append();

                                                    if (responseDocument.Notifications[i].Message != null)
                                                    {
                                                        oDbReturn.FieldputString("RETWERT", responseDocument.Notifications[i].Message);
                                                    }

                                                    if (responseDocument.Notifications[i].Code != null)
                                                    {
                                                        oDbReturn.FieldputString("ERRORCODE", responseDocument.Notifications[i].Code);
                                                    }
                                                }
                                            }
                                        }

                                        oDbReturn.Close();
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception("Dateien nicht gefunden!");
                            }

                            oDb.Close();
                        }
                    }

                    Dialog.Hide();
                }
                catch (System.Web.Services.Protocols.SoapException e)
                {
                    // A SOAP fault still writes to the return table. RETWERT receives the fault
                    // detail text (the fault message when there is no detail) rather than the full
                    // exception.
                    new ErrorHandler(e, cPath);
                    // oDb is assigned anew here because the exception may come before it was ever
                    // set.
                    oDb = new CyvavoLib.AdsDbServer(cReturnFile, ADSconnection);
                    if (oDb.IsUsed == true)
                    {
                        oDb.Append();
                        oDb.FieldputString("RETWERT", e.Detail != null ? e.Detail.InnerText : e.Message);
                        oDb.Close();
                    }
                }
                catch (System.Exception e)
                {
                    // For any other failure, ToString is stored in RETWERT, so the record holds
                    // the exception type, message and stack trace. This includes the "Dateien
                    // nicht gefunden!" exception raised when no document qualified.
                    new ErrorHandler(e, cPath);
                    oDb = new CyvavoLib.AdsDbServer(cReturnFile, ADSconnection);
                    if (oDb.IsUsed == true)
                    {
                        oDb.Append();
                        oDb.FieldputString("RETWERT", e.ToString());
                        oDb.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Expects up to six positional arguments: transfer table, return table, data path,
        /// document path, service URL and an optional proxy. Each missing or empty one among the
        /// first five adds a line to cTestArgs, while cUebergabeParameter echoes what was given.
        /// Returns true only when no line was collected. With three arguments, for example, the
        /// document path and URL lines are added and false is returned.
        /// </summary>
        private bool setArgs(string[] args, string version)
        {
            string cTestArgs = string.Empty;
            string cUebergabeParameter = string.Empty;

            #region Eingabe-Parameter

            // 1. Parameter = Übergabedatei
            cUebergabeParameter += "1 - Übergabedatei = ";
            if ((args.Length < 1) || (args[0].Equals(string.Empty)))
            {
                cTestArgs += "- Übergabedatei nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cUebergabeFile = args[0];
                cUebergabeParameter += cUebergabeFile;
            }
            cUebergabeParameter += Environment.NewLine;

            // 2. Parameter = Antwortdatei
            cUebergabeParameter += "2 - Rückgabedatei = ";
            if ((args.Length < 2) || (args[1].Equals(string.Empty)))
            {
                cTestArgs += "- Rückgabedatei nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cReturnFile = args[1];
                cUebergabeParameter += cReturnFile;
            }
            cUebergabeParameter += Environment.NewLine;

            // 3. Parameter = Datenpfad
            cUebergabeParameter += "3 - Datenpfad = ";
            if ((args.Length < 3) || (args[2].Equals(string.Empty)))
            {
                cTestArgs += "- Datenpfad nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cPath = args[2];
                cUebergabeParameter += cPath;
            }
            cUebergabeParameter += Environment.NewLine;

            // 4. Parameter = Ausgabepfad der Dokumente
            cUebergabeParameter += "4 - Dokumenten-Pfad = ";
            if ((args.Length < 4) || (args[3].Equals(string.Empty)))
            {
                cTestArgs += "- Dokumenten-Pfad nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cPathDocuments = args[3];
                cUebergabeParameter += cPathDocuments;
            }
            cUebergabeParameter += Environment.NewLine;

            // 5. Parameter = FedEx-Url
            cUebergabeParameter += "5 - Url = ";
            if ((args.Length < 5) || (args[4].Equals(string.Empty)))
            {
                cTestArgs += "- URL nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cUrl = args[4];
                cUebergabeParameter += cUrl;
            }
            cUebergabeParameter += Environment.NewLine;

            cUebergabeParameter += "6 - Proxy = ";
            // The proxy is optional, so leaving it out adds no error line; userProxyAdresse then
            // stays empty and the system proxy is used.
            if (args.Length >= 6 && !args[5].Equals(string.Empty))
            {
                userProxyAdresse = args[5];
                cUebergabeParameter += userProxyAdresse;
            }
            cUebergabeParameter += Environment.NewLine;
            
            #endregion

            #region DB-Test

            // The existence check runs only when both the path and the file name were given, so a
            // missing argument is not reported a second time as a missing file.
            if ((!cPath.Equals(string.Empty)) &&
                (!cUebergabeFile.Equals(string.Empty)) &&
                (!File.Exists(cPath + cUebergabeFile)))
            {
                cTestArgs += "Übergabedatei nicht vorhanden!" + Environment.NewLine;
            }

            #endregion

            // Problems are shown in a modal message box with the version first, then the collected
            // problems, then the echoed parameters. The box blocks until it is closed.
            if (!cTestArgs.Equals(string.Empty))
            {
                cTestArgs = version + Environment.NewLine + Environment.NewLine + cTestArgs;
                cTestArgs += Environment.NewLine + cUebergabeParameter;
                System.Windows.Forms.MessageBox.Show(cTestArgs, "Fehler");
            }

            return cTestArgs.Equals(string.Empty);
        }

        /// <summary>
        /// Builds the request from the current record of oDb. Header parts come from the helper
        /// methods below, and the country codes and optional usage from DESTCOUNTC, ORGCOUNTC and
        /// USAGE. Documents come from up to ten numbered column sets, DOCNAME1 to DOCNAME10, with
        /// matching DOCTYP, DOCCUREF and LINENR. Version is a new VersionId whose values are not
        /// set here.
        /// </summary>
        static UploadDocumentsRequest getDocumentRequest(CyvavoLib.AdsDbServer oDb, string docPath)
        {
            UploadDocumentsRequest request = new UploadDocumentsRequest();
            request.Version = new VersionId();
            request.WebAuthenticationDetail = getWebAuthenticationDetail(oDb);
            request.ClientDetail = getClientDetail(oDb);
            request.TransactionDetail = getTransactionDetail(oDb);
            // A usage is selected only when trimmed USAGE equals an enum member name exactly.
            // UsageSpecified is set only when USAGE is non-empty.
            if (!string.IsNullOrEmpty(oDb.FieldGetStringTrim("USAGE")))
            {
                if (DocumentUsageType.ELECTRONIC_TRADE_DOCUMENTS.ToString() == oDb.FieldGetStringTrim("USAGE"))
                {
                    request.Usage = DocumentUsageType.ELECTRONIC_TRADE_DOCUMENTS;
                }
                else if (DocumentUsageType.CUSTOMER_INFORMATION.ToString() == oDb.FieldGetStringTrim("USAGE"))
                {
                    request.Usage = DocumentUsageType.CUSTOMER_INFORMATION;
                }
                request.UsageSpecified = true;
            }
            request.DestinationCountryCode = oDb.FieldGetStringTrim("DESTCOUNTC");
            request.OriginCountryCode = oDb.FieldGetStringTrim("ORGCOUNTC");

            List<UploadDocumentDetail> managedDocuments = new List<UploadDocumentDetail>();

            string cFileName = string.Empty;
            
            // The ten slots are fixed. A slot is skipped when its file does not exist or its
            // DOCTYP is empty, so if only slots 2 and 5 qualify, the request carries two documents
            // in that order. Forward slashes in docPath become backslashes, and the name is
            // appended directly, so docPath must end with a separator. An empty DOCNAME yields the
            // folder itself, which File.Exists reports as false.
            for (int i = 1; i <= 10; i++)
            {
                cFileName = docPath.Replace("/", @"\") + oDb.FieldGetStringTrim("DOCNAME" + i.ToString());

                if (File.Exists(cFileName))
                {
                    if (!string.IsNullOrEmpty(oDb.FieldGetStringTrim("DOCTYP" + i.ToString())))
                    {
                        UploadDocumentDetail document = new UploadDocumentDetail();
                        document.LineNumber = i.ToString();
                        document.CustomerReference = oDb.FieldGetStringTrim("DOCCUREF" + i.ToString());
                        // DOCTYP is compared with enum member names; any value that matches none
                        // of the five listed types is sent as OTHER.
                        if (UploadDocumentType.ETD_LABEL.ToString() == oDb.FieldGetStringTrim("DOCTYP" + i.ToString()))
                        {
                            document.DocumentType = UploadDocumentType.ETD_LABEL;
                        }
                        else if (UploadDocumentType.CERTIFICATE_OF_ORIGIN.ToString() == oDb.FieldGetStringTrim("DOCTYP" + i.ToString()))
                        {
                            document.DocumentType = UploadDocumentType.CERTIFICATE_OF_ORIGIN;
                        }
                        else if (UploadDocumentType.COMMERCIAL_INVOICE.ToString() == oDb.FieldGetStringTrim("DOCTYP" + i.ToString()))
                        {
                            document.DocumentType = UploadDocumentType.COMMERCIAL_INVOICE;
                        }
                        else if (UploadDocumentType.NAFTA_CERTIFICATE_OF_ORIGIN.ToString() == oDb.FieldGetStringTrim("DOCTYP" + i.ToString()))
                        {
                            document.DocumentType = UploadDocumentType.NAFTA_CERTIFICATE_OF_ORIGIN;
                        }
                        else if (UploadDocumentType.PRO_FORMA_INVOICE.ToString() == oDb.FieldGetStringTrim("DOCTYP" + i.ToString()))
                        {
                            document.DocumentType = UploadDocumentType.PRO_FORMA_INVOICE;
                        }
                        else
                        {
                            document.DocumentType = UploadDocumentType.OTHER;
                        }
                        document.DocumentTypeSpecified = true;
                        // Expiration is ten days after today's local date, at midnight.
                        document.ExpirationDate = DateTime.Today.AddDays(10);
                        document.ExpirationDateSpecified = true;
                        document.FileName = oDb.FieldGetStringTrim("DOCNAME" + i.ToString());
                        document.LineNumber = oDb.FieldGetStringTrim("LINENR" + i.ToString());
                        // ReadAllBytes loads the whole file into memory. A file that cannot be
                        // read throws, which ends the run through the constructor's general catch.
                        document.DocumentContent = File.ReadAllBytes(cFileName);
                        managedDocuments.Add(document);
                    }
                }
            }

            // Documents stays null when nothing qualified, which is the condition the constructor
            // tests; otherwise the list is copied in order into an array of the same length.
            if (managedDocuments.Count > 0)
            {
                UploadDocumentDetail[] Documents = new UploadDocumentDetail[managedDocuments.Count];
                int iCounter = 0;
                foreach (UploadDocumentDetail item in managedDocuments)
                {
                    Documents[iCounter] = item;
                    iCounter++;
                }
                request.Documents = Documents;
            }

            return request;
        }


        /// <summary>
        /// The key and password come trimmed from A_KEY and A_PASSWORD of the current record.
        /// </summary>
        static WebAuthenticationDetail getWebAuthenticationDetail(CyvavoLib.AdsDbServer oDb)
        {
            WebAuthenticationDetail wad = new WebAuthenticationDetail();
            wad.UserCredential = getUserCredential(oDb);
            return wad;
        }

        static WebAuthenticationCredential getUserCredential(CyvavoLib.AdsDbServer oDb)
        {
            WebAuthenticationCredential cres = new WebAuthenticationCredential();
            cres.Key = oDb.FieldGetStringTrim("A_KEY");
            cres.Password = oDb.FieldGetStringTrim("A_PASSWORD");
            return cres;
        }

        /// <summary>
        /// Account and meter numbers come trimmed from A_ACCOUNT and A_METER; IntegratorId and
        /// Localization are left unset.
        /// </summary>
        static ClientDetail getClientDetail(CyvavoLib.AdsDbServer oDb)
        {
            ClientDetail cd = new ClientDetail();
            cd.AccountNumber = oDb.FieldGetStringTrim("A_ACCOUNT");
            cd.MeterNumber = oDb.FieldGetStringTrim("A_METER");
            return cd;
        }

        /// <summary>
        /// The trimmed TRANS_ID value becomes the customer transaction id of the request.
        /// </summary>
        static TransactionDetail getTransactionDetail(CyvavoLib.AdsDbServer oDb)
        {
            TransactionDetail td = new TransactionDetail();
            td.CustomerTransactionId = oDb.FieldGetStringTrim("TRANS_ID");
            return td;
        }
    }
}
