/*
 * Runs a single pickup transaction from the command line. setArgs reads up to seven positional
 * arguments into the fields. The constructor then opens the local tables in the data path and
 * reads the first record of the handover table. Depending on the service type, it sends either a
 * create-pickup or a cancel-pickup SOAP request built from that record by the static get* helpers,
 * each of which maps named record fields onto one part of the request. Request and reply are
 * copied as XML into the PDF path. The reply's severity, notifications and identifiers are
 * appended to the return table, where exceptions are written as well.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using CyvavoLib;
using Advantage.Data.Provider;
using System.Web.Services.Protocols;
using System.Net;
using System.Xml;

namespace FedexPickupService
{
    /// <summary>
    /// All work happens inside the constructor, so creating an instance runs the whole transaction;
    /// the fields below must be filled by setArgs before anything else reads them.
    /// </summary>
    class FedexPickupService
    {
        /// <summary>
        /// Handover table name from argument 1. It is joined to cPath for the existence checks and
        /// passed as a table name to AdsDbServer.
        /// </summary>
        private string cUebergabeFile = string.Empty;

        /// <summary>
        /// Return table name from argument 2. It receives one result record per run, or one per
        /// notification when a create request fails.
        /// </summary>
        private string cReturnFile = string.Empty;

        /// <summary>
        /// Data directory from argument 3. It is both the ADS Data Source and a plain prefix in
        /// cPath + file name, so it needs a trailing separator for the existence checks to find the
        /// file.
        /// </summary>
        private string cPath = string.Empty;
        /// <summary>
        /// Directory from argument 4 for the XML copies. It is concatenated directly with the file
        /// names, so it also needs a trailing separator.
        /// </summary>
        private string cPathPDF = string.Empty;
        /// <summary>
        /// Service type from argument 5. Only COURIERSERVICE and COURIERCANCEL send anything; any
        /// other value opens and closes the handover table without a call.
        /// </summary>
        private string cDo = string.Empty;
        /// <summary>
        /// Endpoint address from argument 6, assigned to the service proxy instead of the address
        /// built into the proxy class.
        /// </summary>
        private string cUrl = string.Empty;
        /// <summary>
        /// Optional proxy address from argument 7. When it is empty, the system proxy is used.
        /// </summary>
        private string userProxyAdresse = string.Empty;

        /// <summary>
        /// Does the whole job in one pass: argument check, connection, request, reply handling. If
        /// setArgs reports a problem, the constructor returns without opening any table.
        /// </summary>
        public FedexPickupService(string[] args, string version)
        {
           // No message loop runs while the work proceeds on this thread, so every status change
           // is followed by an explicit Refresh to get it painted.
           ProgressDialog oWait = new ProgressDialog();
            // Shows the version text passed in from Main in labelUeber.
            oWait.labelUeber.Text = version;
            oWait.Show();
            oWait.textBox1.Text = "Beginn";
            oWait.Refresh();
            if (setArgs(args, version))
            {
                // The connection and oRet are declared outside the try so that both catch blocks
                // can append to the return table over the same connection.
                var oConn = new AdsConnection();
                AdsDbServer oUeb;
                AdsDbServer oRet;

                try
                {
                    var service = new PickupService();
                    service.Url = cUrl;
                    service.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    
                    // The second WebProxy argument is BypassOnLocal, so local addresses skip an
                    // explicitly given proxy.
                    service.Proxy = (!userProxyAdresse.Equals(string.Empty)) ? new System.Net.WebProxy(userProxyAdresse, true) : System.Net.WebRequest.GetSystemWebProxy(); 
                    // The current Windows credentials are set on whichever proxy was chosen, so an
                    // authenticating proxy sees the logged-on user.
                    service.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;

                    // ADS_LOCAL_SERVER opens the CDX tables in cPath directly, with no database
                    // server process, and compatible locking uses the same locking scheme as other
                    // programs working on those files.
                    oConn.ConnectionString = "Data Source =" + cPath +";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
                    oConn.Open();

                    // Existence is checked again here even though setArgs already did. If the file
                    // has gone missing by now, nothing is sent and no return record is written.
                    if (System.IO.File.Exists(cPath + cUebergabeFile))
                    {
                        oUeb = new AdsDbServer(cUebergabeFile, oConn);
                        // A request is sent only when the table reports IsUsed.
                        if (oUeb.IsUsed)
                        {
                            // Every get* helper reads fields of the current record, so the request
                            // always reflects this first record, however many records the table
                            // holds.
                            oUeb.GoTop();
                            // Makes TLS 1.2 the protocol for later HTTPS connections of the whole
                            // process. It has to be set before createPickup or cancelPickup opens
                            // the connection.
                            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                            if (cDo == "COURIERSERVICE")
                            {
                                oWait.textBox1.Text = "Anfrage zusammenstellen";
                                oWait.textBox1.Refresh();
                                // Builds the full request from the current record. A malformed
                                // time field throws inside getOriginDetail and ends up in the
                                // general catch below.
                                CreatePickupRequest oMyRequest = getCourierRequest(oUeb);

                                oWait.textBox1.Text = oWait.textBox1.Text + Environment.NewLine + "Anfrage senden und warten auf Antwort";
                                oWait.textBox1.Refresh();

                                // Each request type needs its own XmlSerializer. The settings
                                // indent the copy and put each attribute on its own line.
                                XmlSerializer oSerializer = new XmlSerializer(typeof(CreatePickupRequest));
                                CreatePickupReply oReply;
                                XmlWriterSettings oSettings = new XmlWriterSettings();
                                oSettings.Indent = true;
                                oSettings.NewLineHandling = NewLineHandling.Replace;
                                oSettings.NewLineOnAttributes = true;
                                // The request copy is written before sending, so sendCourier.xml
                                // exists even when the call itself fails.
                                var oWriter = XmlWriter.Create(cPathPDF + "sendCourier.xml", oSettings);
                                oSerializer.Serialize(oWriter, oMyRequest);
                                oWriter.Close();
                                // Blocks until the reply arrives. A SOAP fault surfaces as
                                // SoapException and skips every step below, including the reply
                                // copy.
                                oReply = service.createPickup(oMyRequest);

                                oWait.textBox1.Text = oWait.textBox1.Text + Environment.NewLine + "Antwort erhalten";
                                oWait.textBox1.Refresh();

                                XmlSerializer oSerializer2 = new XmlSerializer(typeof(CreatePickupReply));
                                oSettings = new XmlWriterSettings();
                                oSettings.Indent = true;
                                // Writes the reply copy to ReturnCourier.xml, replacing the file
                                // from any earlier run.
                                oWriter = XmlWriter.Create(cPathPDF + "ReturnCourier.xml");
                                oSerializer2.Serialize(oWriter, oReply);
                                oWriter.Close();

                                // The return table has to exist already; otherwise the reply is
                                // kept only as the XML copy.
                                if (System.IO.File.Exists(cPath + cReturnFile))
                                {
                                    oWait.textBox1.Text = oWait.textBox1.Text + Environment.NewLine + "Antwort auswerten";
                                    oWait.textBox1.Refresh();
                                    oRet = new AdsDbServer(cReturnFile, oConn);
                                    if (oRet.IsUsed)
                                    {
                                        // A reply that is neither ERROR nor FAILURE yields exactly
                                        // one return record. ERROR and FAILURE yield one record
                                        // per notification instead.
                                        if (oReply.HighestSeverity != NotificationSeverityType.ERROR && oReply.HighestSeverity != NotificationSeverityType.FAILURE)
                                        {
                                            oRet.Append();
                                            // A successful reply may carry no notifications; in
                                            // that case RETWERT1 stays as Append left it.
                                            if (oReply.Notifications != null && oReply.Notifications.Length > 0)
                                            {
                                                // Each notification becomes one line holding its
                                                // severity and, if present, its message. For
                                                // example, a NOTE with message X followed by a
                                                // WARNING without a message gives "NOTE X" and
                                                // "WARNING" on two lines.
                                                string cNotifications = string.Empty;
                                                for (int i = 0; i < oReply.Notifications.Length; i++)
                                                {
                                                    cNotifications = cNotifications + oReply.Notifications[i].Severity.ToString();
                                                    if (oReply.Notifications[i].Message != null)
                                                    {
                                                        cNotifications = cNotifications + " " + oReply.Notifications[i].Message;
                                                    }

                                                    cNotifications = cNotifications + Environment.NewLine;
                                                }

                                                oRet.FieldputString("RETWERT1", cNotifications);
                                            }

                                            // The transaction id is copied only when the reply
                                            // carries a TransactionDetail with a set id.
                                            if (oReply.TransactionDetail != null && oReply.TransactionDetail.CustomerTransactionId != null)
                                            {
                                                oRet.FieldputString("TRANSID", oReply.TransactionDetail.CustomerTransactionId);
                                            }

                                            // ERROR and FAILURE never reach this branch, so only
                                            // the letters N, W and S are written here, one per
                                            // matching severity.
                                            if (oReply.HighestSeverity == NotificationSeverityType.NOTE)
                                            {
                                                oRet.FieldputString("ERRORLEVEL", "N");
                                            }

                                            if (oReply.HighestSeverity == NotificationSeverityType.WARNING)
                                            {
                                                oRet.FieldputString("ERRORLEVEL", "W");
                                            }

                                            if (oReply.HighestSeverity == NotificationSeverityType.SUCCESS)
                                            {
                                                oRet.FieldputString("ERRORLEVEL", "S");
                                            }

                                            // Confirmation number, location and PRP number are
                                            // stored only when present. CONFNUMBER and LOCATION
                                            // are the values getCourierCancelRequest later reads
                                            // back to cancel this pickup.
                                            if (oReply.PickupConfirmationNumber != null)
                                            {
                                                oRet.FieldputString("CONFNUMBER", oReply.PickupConfirmationNumber);
                                            }

                                            if (oReply.Location != null)
                                            {
                                                oRet.FieldputString("LOCATION", oReply.Location);
                                            }

                                            if (oReply.PRPControlNumber != null)
                                            {
                                                oRet.FieldputString("PRPNUMBER", oReply.PRPControlNumber);
                                            }
                                        }
                                        else
                                        {
                                            // Writes one record per notification, holding its
                                            // message and code. ERRORLEVEL is not written in this
                                            // branch.
                                            for (int i = 0; i < oReply.Notifications.Length; i++)
                                            {
                                                oRet.Append();
                                                if (oReply.Notifications[i].Message != null)
                                                {
                                                    oRet.FieldputString("RETWERT1", oReply.Notifications[i].Message);
                                                }

                                                if (oReply.Notifications[i].Code != null)
                                                {
                                                    oRet.FieldputString("ERRORCODE", oReply.Notifications[i].Code);
                                                }
                                            }
                                        }

                                        oRet.Close();
                                    }
                                }
                            }
                            else if (this.cDo == "COURIERCANCEL")
                            {
                                // Cancel follows the create flow, but its request carries only
                                // identification fields, and the reply is checked for null first.
                                oWait.textBox1.Text = "Anfrage zusammenstellen";
                                oWait.textBox1.Refresh();
                                CancelPickupRequest oMyRequest = getCourierCancelRequest(oUeb);

                                oWait.textBox1.Text = oWait.textBox1.Text + Environment.NewLine + "Anfrage senden und warten auf Antwort";
                                oWait.textBox1.Refresh();

                                XmlSerializer oSerializer = new XmlSerializer(typeof(CancelPickupRequest));
                                CancelPickupReply oReply;
                                XmlWriterSettings oSettings = new XmlWriterSettings();
                                oSettings.Indent = true;
                                oSettings.NewLineHandling = NewLineHandling.Replace;
                                oSettings.NewLineOnAttributes = true;
                                // The cancel request copy uses the same name, sendCourier.xml, so
                                // it replaces a copy left by an earlier create run.
                                var oWriter = XmlWriter.Create(cPathPDF + "sendCourier.xml", oSettings);
                                oSerializer.Serialize(oWriter, oMyRequest);
                                oWriter.Close();
                                oReply = service.cancelPickup(oMyRequest);

                                oWait.textBox1.Text = oWait.textBox1.Text + Environment.NewLine + "Antwort erhalten";
                                oWait.textBox1.Refresh();

                                // A null reply skips both the XML copy and the return record.
                                if (oReply != null)
                                {
                                    XmlSerializer oSerializer2 = new XmlSerializer(typeof(CancelPickupReply));
                                    oSettings = new XmlWriterSettings();
                                    oSettings.Indent = true;
                                    oWriter = XmlWriter.Create(cPathPDF + "ReturnCourierCancel.xml");
                                    oSerializer2.Serialize(oWriter, oReply);
                                    oWriter.Close();

                                    if (System.IO.File.Exists(cPath + cReturnFile))
                                    {
                                        oWait.textBox1.Text = oWait.textBox1.Text + Environment.NewLine + "Antwort auswerten";
                                        oWait.textBox1.Refresh();
                                        oRet = new AdsDbServer(cReturnFile, oConn);
                                        if (oRet.IsUsed)
                                        {
                                            // Unlike the create path, exactly one record is
                                            // written whatever the severity, with all
                                            // notifications joined into RETWERT1 in the same
                                            // "SEVERITY message" line format.
                                            string cNotifications = string.Empty;
                                            for (int i = 0; i < oReply.Notifications.Length; i++)
                                            {
                                                cNotifications = cNotifications + oReply.Notifications[i].Severity.ToString();
                                                if (oReply.Notifications[i].Message != null)
                                                {
                                                    cNotifications = cNotifications + " " + oReply.Notifications[i].Message;
                                                }

                                                cNotifications = cNotifications + Environment.NewLine;
                                            }

                                            oRet.Append();
                                            oRet.FieldputString("RETWERT1", cNotifications);

                                            if (oReply.TransactionDetail != null && oReply.TransactionDetail.CustomerTransactionId != null)
                                            {
                                                oRet.FieldputString("TRANSID", oReply.TransactionDetail.CustomerTransactionId);
                                            }

                                            // The five checks test distinct values, so at most one
                                            // letter (E, F, N, S or W) is written.
                                            if (oReply.HighestSeverity == NotificationSeverityType.ERROR)
                                            {
                                                oRet.FieldputString("ERRORLEVEL", "E");
                                            }

                                            if (oReply.HighestSeverity == NotificationSeverityType.FAILURE)
                                            {
                                                oRet.FieldputString("ERRORLEVEL", "F");
                                            }

                                            if (oReply.HighestSeverity == NotificationSeverityType.NOTE)
                                            {
                                                oRet.FieldputString("ERRORLEVEL", "N");
                                            }

                                            if (oReply.HighestSeverity == NotificationSeverityType.SUCCESS)
                                            {
                                                oRet.FieldputString("ERRORLEVEL", "S");
                                            }

                                            if (oReply.HighestSeverity == NotificationSeverityType.WARNING)
                                            {
                                                oRet.FieldputString("ERRORLEVEL", "W");
                                            }
                                        }

                                        oRet.Close();
                                    }
                                }
                            }

                            // The handover table is closed only on the normal path; the catch
                            // blocks do not close it.
                            oUeb.Close();
                        }
                    }

                    // The dialog is hidden only when no exception occurred; the catch blocks leave
                    // it visible.
                    oWait.Hide();
                }
                catch (SoapException e)
                {
                    // The ErrorHandler instance is not kept; only its construction with the
                    // exception and the data path is used.
                    new ErrorHandler(e, cPath);
                    // Puts the fault detail text (the fault message when there is no detail) into
                    // RETWERT1, so the caller finds the failure in the same table as a normal reply.
                    oRet = new AdsDbServer(cReturnFile, oConn);
                    if (oRet.IsUsed)
                    {
                        oRet.Append();
                        oRet.FieldputString("RETWERT1", e.Detail != null ? e.Detail.InnerText : e.Message);
                        oRet.Close();
                    }
                }
                catch (System.Exception e)
                {
                    // Covers every non-SOAP exception, including format errors from the time
                    // fields.
                    new ErrorHandler(e, cPath);
                    oRet = new AdsDbServer(cReturnFile, oConn);
                    if (oRet.IsUsed)
                    {
                        oRet.Append();
                        // ToString puts the exception type, message and stack trace into RETWERT1,
                        // not just the message.
                        oRet.FieldputString("RETWERT1", e.ToString());
                        oRet.Close();
                    }
                }
                // Closed after both the normal path and the catch blocks.
                oConn.Close();
            }
        }

        /// <summary>
        /// Checks the positional arguments and fills the fields as it goes. It collects every
        /// problem instead of stopping at the first, so one message box lists all of them together
        /// with a summary of the values given. It returns true only when no problem was recorded.
        /// </summary>
        private bool setArgs(string[] args, string version)
        {
            string cTest = string.Empty;
            string cArgInfo = string.Empty;

            cArgInfo = cArgInfo + "1 - Übergabedatei = ";
            // The length test comes first and short-circuits, so a shorter argument list reports
            // each missing argument instead of throwing on the index.
            if (args.Length < 1 || args[0].Equals(string.Empty))
            {
                cTest = cTest + "- Übergabedatei nicht angegeben" + Environment.NewLine;
            }
            else
            {
                // A non-empty value is stored in its field and echoed into the summary; an empty
                // one only adds a problem line.
                cUebergabeFile = args[0];
                cArgInfo = cArgInfo + cUebergabeFile;
            }

            cArgInfo = cArgInfo + Environment.NewLine;
            cArgInfo = cArgInfo + "2 - Rückgabedatei = ";
            if (args.Length < 2 || args[1].Equals(string.Empty))
            {
                cTest = cTest + "- Rückgabedatei nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cReturnFile = args[1];
                cArgInfo = cArgInfo + cReturnFile;
            }

            cArgInfo = cArgInfo + Environment.NewLine;
            cArgInfo = cArgInfo + "3 - Datenpfad = ";
            if (args.Length < 3 || args[2].Equals(string.Empty))
            {
                cTest = cTest + "- Datenpfad nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cPath = args[2];
                cArgInfo = cArgInfo + cPath;
            }

            cArgInfo = cArgInfo + Environment.NewLine;
            cArgInfo = cArgInfo + "4 - Pdf Pfad = ";
            if (args.Length < 4 || args[3].Equals(string.Empty))
            {
                cTest = cTest + "- Pdf Datenpfad nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cPathPDF = args[3];
                cArgInfo = cArgInfo + cPathPDF;
            }

            cArgInfo = cArgInfo + Environment.NewLine;
            cArgInfo = cArgInfo + "5 - Servicetyp = ";
            if (args.Length < 5 || args[4].Equals(string.Empty))
            {
                cTest = cTest + "- Servicetyp nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cDo = args[4];
                cArgInfo = cArgInfo + cDo;
            }

            cArgInfo = cArgInfo + Environment.NewLine;
            cArgInfo = cArgInfo + "6 - Url = ";
            if (args.Length < 6 || args[5].Equals(string.Empty))
            {
                cTest = cTest + "- URL nicht angegeben" + Environment.NewLine;
            }
            else
            {
                cUrl = args[5];
                cArgInfo = cArgInfo + cUrl;
            }
            cArgInfo = cArgInfo + Environment.NewLine;
            cArgInfo = cArgInfo + "7 - Proxy = ";
            // The proxy is the only optional argument, so leaving it out adds no problem line.
            if (args.Length >= 7 && !args[6].Equals(string.Empty))
            {
                userProxyAdresse = args[6];
                cArgInfo = cArgInfo + userProxyAdresse;
            }

            cArgInfo = cArgInfo + Environment.NewLine;
            // The file test runs only when both path and name are present, so a missing one is
            // reported once rather than also as a missing file. For example, path "data\" and name
            // "REQ.DBF" test "data\REQ.DBF".
            if (!cPath.Equals(string.Empty) && !cUebergabeFile.Equals(string.Empty) && !System.IO.File.Exists(cPath + cUebergabeFile))
            {
                cTest = cTest + "Übergabedatei nicht vorhanden!" + Environment.NewLine;
            }

            if (!cTest.Equals(string.Empty))
            {
                // The message starts with the version text and ends with the summary. For example,
                // a call with five arguments reports "- URL nicht angegeben" and then lists items
                // 1 to 7, with 6 and 7 empty.
                cTest = version + Environment.NewLine + Environment.NewLine + cTest;
                cTest = cTest + Environment.NewLine + cArgInfo;
                System.Windows.Forms.MessageBox.Show(cTest, "Fehler");
            }

            return cTest.Equals(string.Empty);
        }
        /// <summary>
        /// Assembles a create request from the current record. Authentication, client, transaction,
        /// account and origin parts come from the helpers below; counts, weight, carrier and the
        /// optional freight detail are filled here.
        /// </summary>
        static CreatePickupRequest getCourierRequest(AdsDbServer oDb)
        {
            CreatePickupRequest oCreatePickupRequest = new CreatePickupRequest();
            oCreatePickupRequest.Version = new VersionId();
            oCreatePickupRequest.WebAuthenticationDetail = getWebAuthenticationDetail(oDb);
            oCreatePickupRequest.ClientDetail = getClientDetail(oDb);
            oCreatePickupRequest.TransactionDetail = getTransactionDetail(oDb);
            oCreatePickupRequest.AssociatedAccountNumber = getAssociatedAccount(oDb);
            oCreatePickupRequest.OriginDetail = getOriginDetail(oDb);
            // Counts are sent as text, so PACOUNT 3 becomes "3".
            oCreatePickupRequest.PackageCount = oDb.FieldGetInt("PACOUNT").ToString();
            oCreatePickupRequest.TotalWeight = new Weight();
            oCreatePickupRequest.TotalWeight.Value = oDb.FieldGetDecimal("PAWEIGHT");
            // The Specified flags tell XmlSerializer to emit value-type members; without them,
            // Value, Units and CarrierCode would be left out of the request.
            oCreatePickupRequest.TotalWeight.ValueSpecified = true;
            // A PAUNITS value other than KG or LB leaves Units at the enum default, and since
            // UnitsSpecified is still set, that default is sent.
            if (WeightUnits.KG.ToString() == oDb.FieldGetStringTrim("PAUNITS"))
                oCreatePickupRequest.TotalWeight.Units = WeightUnits.KG;
            else if (WeightUnits.LB.ToString() == oDb.FieldGetStringTrim("PAUNITS"))
                oCreatePickupRequest.TotalWeight.Units = WeightUnits.LB;
            oCreatePickupRequest.TotalWeight.UnitsSpecified = true;
            // The five checks are independent and match at most once because the names differ. An
            // unknown CARRIERCOD leaves the enum default, which CarrierCodeSpecified still sends.
            if (CarrierCodeType.FDXC.ToString() == oDb.FieldGetStringTrim("CARRIERCOD"))
            {
                oCreatePickupRequest.CarrierCode = CarrierCodeType.FDXC;
            }

            if (CarrierCodeType.FDXE.ToString() == oDb.FieldGetStringTrim("CARRIERCOD"))
            {
                oCreatePickupRequest.CarrierCode = CarrierCodeType.FDXE;
            }

            if (CarrierCodeType.FDXG.ToString() == oDb.FieldGetStringTrim("CARRIERCOD"))
            {
                oCreatePickupRequest.CarrierCode = CarrierCodeType.FDXG;
            }

            if (CarrierCodeType.FXCC.ToString() == oDb.FieldGetStringTrim("CARRIERCOD"))
            {
                oCreatePickupRequest.CarrierCode = CarrierCodeType.FXCC;
            }

            if (CarrierCodeType.FXFR.ToString() == oDb.FieldGetStringTrim("CARRIERCOD"))
            {
                oCreatePickupRequest.CarrierCode = CarrierCodeType.FXFR;
            }
            oCreatePickupRequest.CarrierCodeSpecified = true;
            // A zero or negative OVERPACKC leaves OversizePackageCount null.
            if (oDb.FieldGetInt("OVERPACKC") > 0)
            {
                oCreatePickupRequest.OversizePackageCount = oDb.FieldGetInt("OVERPACKC").ToString();
            }

            if (!oDb.FieldGetStringTrim("REMARKS").Equals(string.Empty))
            {
                oCreatePickupRequest.Remarks = oDb.FieldGetStringTrim("REMARKS");
            }

            // A non-empty FDBOOKNR alone decides whether the express freight detail is added.
            if (!oDb.FieldGetStringTrim("FDBOOKNR").Equals(string.Empty))
            {
                oCreatePickupRequest.ExpressFreightDetail = getFreightDetail(oDb);
            }

          
            return oCreatePickupRequest;
        }
        /// <summary>
        /// Builds a cancel request that identifies an earlier pickup by the CONFNUMBER, SCHEDULDAT
        /// and LOCATION fields of the current record, plus the same authentication, client and
        /// transaction parts as the create request.
        /// </summary>
        static CancelPickupRequest getCourierCancelRequest(AdsDbServer oDb)
        {
            CancelPickupRequest oCancelPickupRequest = new CancelPickupRequest();
            oCancelPickupRequest.Version = new VersionId();
            oCancelPickupRequest.WebAuthenticationDetail = getWebAuthenticationDetail(oDb);
            oCancelPickupRequest.ClientDetail = getClientDetail(oDb);
            oCancelPickupRequest.TransactionDetail = getTransactionDetail(oDb);

            oCancelPickupRequest.PickupConfirmationNumber = oDb.FieldGetStringTrim("CONFNUMBER");
            oCancelPickupRequest.ScheduledDate = oDb.FieldGetDate("SCHEDULDAT");
            // ScheduledDateSpecified is set unconditionally, so SCHEDULDAT is always sent.
            oCancelPickupRequest.ScheduledDateSpecified = true;
            oCancelPickupRequest.Location = oDb.FieldGetStringTrim("LOCATION");

            if (!oDb.FieldGetStringTrim("REMARKS").Equals(string.Empty))
            {
                oCancelPickupRequest.Remarks = oDb.FieldGetStringTrim("REMARKS");
            }

            // Uses the same carrier mapping as getCourierRequest; an unknown code again leaves the
            // enum default, which is still sent.
            if (CarrierCodeType.FDXC.ToString() == oDb.FieldGetStringTrim("CARRIERCOD"))
            {
                oCancelPickupRequest.CarrierCode = CarrierCodeType.FDXC;
            }

            if (CarrierCodeType.FDXE.ToString() == oDb.FieldGetStringTrim("CARRIERCOD"))
            {
                oCancelPickupRequest.CarrierCode = CarrierCodeType.FDXE;
            }

            if (CarrierCodeType.FDXG.ToString() == oDb.FieldGetStringTrim("CARRIERCOD"))
            {
                oCancelPickupRequest.CarrierCode = CarrierCodeType.FDXG;
            }

            if (CarrierCodeType.FXCC.ToString() == oDb.FieldGetStringTrim("CARRIERCOD"))
            {
                oCancelPickupRequest.CarrierCode = CarrierCodeType.FXCC;
            }

            if (CarrierCodeType.FXFR.ToString() == oDb.FieldGetStringTrim("CARRIERCOD"))
            {
                oCancelPickupRequest.CarrierCode = CarrierCodeType.FXFR;
            }

            oCancelPickupRequest.CarrierCodeSpecified = true;

            return oCancelPickupRequest;
        }

        /// <summary>
        /// Matches ASSACCTYPE against the enum names in turn. An unmatched value leaves Type at its
        /// default.
        /// </summary>
        static AssociatedAccount getAssociatedAccount(AdsDbServer oDb)
        {
            AssociatedAccount oAssociatedAccount = new AssociatedAccount();
            if (AssociatedAccountNumberType.FEDEX_EXPRESS.ToString().Equals(oDb.FieldGetStringTrim("ASSACCTYPE")))
            {
                oAssociatedAccount.Type = AssociatedAccountNumberType.FEDEX_EXPRESS;
            }
            else if (AssociatedAccountNumberType.FEDEX_FREIGHT.ToString().Equals(oDb.FieldGetStringTrim("ASSACCTYPE")))
            {
                oAssociatedAccount.Type = AssociatedAccountNumberType.FEDEX_FREIGHT;
            }
            else if (AssociatedAccountNumberType.FEDEX_GROUND.ToString().Equals(oDb.FieldGetStringTrim("ASSACCTYPE")))
            {
                oAssociatedAccount.Type = AssociatedAccountNumberType.FEDEX_GROUND;
            }
            else if (AssociatedAccountNumberType.FEDEX_OFFICE.ToString().Equals(oDb.FieldGetStringTrim("ASSACCTYPE")))
            {
                oAssociatedAccount.Type = AssociatedAccountNumberType.FEDEX_OFFICE;
            }
            if (!oDb.FieldGetStringTrim("CARRIERCOD").Equals(string.Empty))
            {
                oAssociatedAccount.TypeSpecified = true;
            }

            // The account number is copied whether or not it is empty.
            oAssociatedAccount.AccountNumber = oDb.FieldGetStringTrim("ASSACCNO");
            return oAssociatedAccount;
        }

        /// <summary>
        /// Fills the express freight detail from the FD* fields. Dimensions are integers turned
        /// into text, and units, truck type and trailer size are matched by enum name.
        /// </summary>
        static ExpressFreightPickupDetail getFreightDetail(AdsDbServer oDb)
        {
            ExpressFreightPickupDetail oDetail = new ExpressFreightPickupDetail();

            oDetail.Service = oDb.FieldGetStringTrim("FDSERVICE");
            oDetail.BookingNumber = oDb.FieldGetStringTrim("FDBOOKNR");
            Dimensions dimensions = new Dimensions();
            // Each dimension is sent as the integer's text, so a stored length of 120 becomes
            // "120".
            dimensions.Length = oDb.FieldGetInt("FD_DIML").ToString().Trim();
            dimensions.Width = oDb.FieldGetInt("FD_DIMW").ToString().Trim();
            dimensions.Height = oDb.FieldGetInt("FD_DIMH").ToString().Trim();
            // An empty or unknown FD_DIMU falls back to CM.
            LinearUnits units = LinearUnits.CM;

            if (LinearUnits.CM.ToString() == oDb.FieldGetStringTrim("FD_DIMU"))
                units = LinearUnits.CM;
            else if (LinearUnits.IN.ToString() == oDb.FieldGetStringTrim("FD_DIMU"))
                units = LinearUnits.IN;

            dimensions.Units = units;
            oDetail.Dimensions = dimensions;
            {
                // An empty FDTRUCKTYP leaves the truck type out. A non-empty but unknown value
                // falls back to DROP_TRAILER_AGREEMENT and is sent.
                string x = oDb.FieldGetStringTrim("FDTRUCKTYP");
                if (!x.Equals(string.Empty))
                {
                    TruckType oTruckType = TruckType.DROP_TRAILER_AGREEMENT;
                    if (TruckType.DROP_TRAILER_AGREEMENT.ToString() == x)
                        oTruckType = TruckType.DROP_TRAILER_AGREEMENT;
                    else if (TruckType.LIFTGATE.ToString() == x)
                        oTruckType = TruckType.LIFTGATE;
                    else if (TruckType.TRACTOR_TRAILER_ACCESS.ToString() == x)
                        oTruckType = TruckType.TRACTOR_TRAILER_ACCESS;

                    oDetail.TruckType = oTruckType;
                    oDetail.TruckTypeSpecified = true;
                }
                else
                {
                    oDetail.TruckTypeSpecified = false;
                }
            }
            {
                // Trailer size follows the same scheme, with TRAILER_28_FT as the fallback for
                // unknown non-empty values.
                string x = oDb.FieldGetStringTrim("FDTRAILSZ");
                if (!x.Equals(string.Empty))
                {
                    TrailerSizeType oTrailerSize = TrailerSizeType.TRAILER_28_FT;
                    if (TrailerSizeType.TRAILER_28_FT.ToString() == x)
                        oTrailerSize = TrailerSizeType.TRAILER_28_FT;
                    else if (TrailerSizeType.TRAILER_48_FT.ToString() == x)
                        oTrailerSize = TrailerSizeType.TRAILER_48_FT;
                    else if (TrailerSizeType.TRAILER_53_FT.ToString() == x)
                        oTrailerSize = TrailerSizeType.TRAILER_53_FT;

                    oDetail.TrailerSize = oTrailerSize;
                    oDetail.TrailerSizeSpecified = true;
                }else
                {
                    oDetail.TrailerSizeSpecified = false;
                }
            }
            return oDetail;
        }

        /// <summary>
        /// Only UserCredential is set on the authentication detail.
        /// </summary>
        static WebAuthenticationDetail getWebAuthenticationDetail(AdsDbServer oDb)
        {
            return new WebAuthenticationDetail()
            {
                UserCredential = getUserCredential(oDb)
            };
        }
        /// <summary>
        /// Reads the service key and password from A_KEY and A_PASSWORD of the current record.
        /// </summary>
        static WebAuthenticationCredential getUserCredential(AdsDbServer oDb)
        {
            WebAuthenticationCredential Credential = new WebAuthenticationCredential();
            Credential.Key = oDb.FieldGetStringTrim("A_KEY");
            Credential.Password = oDb.FieldGetStringTrim("A_PASSWORD");
            return Credential;
        }
        /// <summary>
        /// The account and meter numbers go into both create and cancel requests.
        /// </summary>
        static ClientDetail getClientDetail(AdsDbServer oDb)
        {
            ClientDetail ClientDetail = new ClientDetail();
            ClientDetail.AccountNumber = oDb.FieldGetStringTrim("A_ACCOUNT");
            ClientDetail.MeterNumber = oDb.FieldGetStringTrim("A_METER");
            return ClientDetail;
        }
        /// <summary>
        /// Sets TRANS_ID as the customer transaction id. The constructor stores the reply's
        /// CustomerTransactionId, when present, in TRANSID.
        /// </summary>
        static TransactionDetail getTransactionDetail(AdsDbServer oDb)
        {
            TransactionDetail transactionDetail = new TransactionDetail();
            transactionDetail.CustomerTransactionId = oDb.FieldGetStringTrim("TRANS_ID");
            return transactionDetail;
        }
        /// <summary>
        /// Builds the pickup origin: a contact and single-line address from the PL* fields, the
        /// package location from PALBLTYPE, and ready and close timestamps, each combined from a
        /// date field and an HH:MM text field.
        /// </summary>
        static PickupOriginDetail getOriginDetail(AdsDbServer oDb)
        {
            PickupOriginDetail oPickupOriginDetail = new PickupOriginDetail();

            //Contact
            ContactAndAddress oPickupLocation = new ContactAndAddress();
            {
                Contact oContact = new Contact();
                oContact.PersonName = oDb.FieldGetStringTrim("PLPNAME");
                oContact.CompanyName = oDb.FieldGetStringTrim("PLCNAME");
                oContact.PhoneNumber = oDb.FieldGetStringTrim("PLPHONE");
                oPickupLocation.Contact = oContact;
                Address oAddress = new Address();
                // Only one street line is sent, taken from PLSTREET.
                oAddress.StreetLines = new string[] { oDb.FieldGetStringTrim("PLSTREET") };
                oAddress.City = oDb.FieldGetStringTrim("PLCITY");
                oAddress.StateOrProvinceCode = oDb.FieldGetStringTrim("PLSTATE");
                oAddress.PostalCode = oDb.FieldGetStringTrim("PLPOSTALC");
                oAddress.CountryCode = oDb.FieldGetStringTrim("PLCOUNTRYC");
                oPickupLocation.Address = oAddress;

                oPickupOriginDetail.PickupLocation = oPickupLocation;
            }

            //Package Location
            if (PickupBuildingLocationType.FRONT.ToString() == oDb.FieldGetStringTrim("PALBLTYPE"))
            {
                oPickupOriginDetail.PackageLocation = PickupBuildingLocationType.FRONT;
            }
            if (PickupBuildingLocationType.NONE.ToString() == oDb.FieldGetStringTrim("PALBLTYPE"))
            {
                oPickupOriginDetail.PackageLocation = PickupBuildingLocationType.NONE;
            }
            if (PickupBuildingLocationType.REAR.ToString() == oDb.FieldGetStringTrim("PALBLTYPE"))
            {
                oPickupOriginDetail.PackageLocation = PickupBuildingLocationType.REAR;
            }
            if (PickupBuildingLocationType.SIDE.ToString() == oDb.FieldGetStringTrim("PALBLTYPE"))
            {
                oPickupOriginDetail.PackageLocation = PickupBuildingLocationType.SIDE;
            }
            // PackageLocationSpecified is set even when PALBLTYPE matches none of the four names,
            // in which case the enum default is sent.
            oPickupOriginDetail.PackageLocationSpecified = true;

            //Datum und Zeit
            DateTime oDatum;
            string cZeit;
            oDatum = oDb.FieldGetDate("READYDATE");
            cZeit = oDb.FieldGetStringTrim("READYTIME");
            {

                // READYTIME must hold the hour at positions 0-1 and the minute at positions 3-4,
                // so "09:30" gives 9:30 on the READYDATE day with zero seconds. The character at
                // position 2 is not checked. A shorter or non-numeric value throws and ends the
                // run in the general catch.
                DateTime oReadyTime = new DateTime(oDatum.Year, oDatum.Month, oDatum.Day, System.Int32.Parse(cZeit.Substring(0, 2)), System.Int32.Parse(cZeit.Substring(3, 2)), 0);

                oPickupOriginDetail.ReadyTimestamp = oReadyTime;
                oPickupOriginDetail.ReadyTimestampSpecified = true;
            }

            oDatum = oDb.FieldGetDate("CLOSETIMED");
            cZeit = oDb.FieldGetStringTrim("CLOSETIMET");
            {

                // CLOSETIMET is parsed the same way on the CLOSETIMED date. An hour above 23 or a
                // minute above 59 makes the DateTime constructor throw.
                DateTime oCloseTime = new DateTime(oDatum.Year, oDatum.Month, oDatum.Day, System.Int32.Parse(cZeit.Substring(0, 2)), System.Int32.Parse(cZeit.Substring(3, 2)), 0);

                oPickupOriginDetail.CompanyCloseTime = oCloseTime;
                oPickupOriginDetail.CompanyCloseTimeSpecified = true;
            }
            return oPickupOriginDetail;
        }
    }
}
