/*
 * Takes one request from ADS tables, calls one of three DHL Express SOAP services with it, and
 * writes the outcome into an export table. The constructor first checks eleven positional
 * command-line arguments in SetArgs. It then opens a local Advantage connection on the transfer
 * folder and picks a service by mode: POD, TRACK, or the rate-and-book service for RATE,
 * SHIPREQUEST and SHIPDELETE. The import, document-import and export tables are fields shared by
 * the request methods, so they are opened before the chosen method runs and closed after it
 * returns. Each method reads the import table, builds the typed request, writes request and/or
 * response XML into the transfer folder and appends export records. Exceptions raised inside each
 * method's try block become an export record with code -1.
 */
using Advantage.Data.Provider; // Import für Advantage Data Provider
using CyvavoLib; // Import für AdsDbServer und AdsSystem
using Microsoft.Web.Services3.Security.Tokens; // Import für UsernameToken
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms; // Import für MessageBox
using System.Xml;
using System.Xml.Serialization;
using static DHLWebService.shipmentDocumentRetrieveReqMSG;

namespace DHLWebService
{
    /// <summary>
    /// All work happens in the constructor, which is the only non-private member, so creating one
    /// instance runs one complete request from argument check to closing the connection.
    /// </summary>
    internal class CyvavoDHLWebService
    {
        /// <summary>
        /// Import table named by the sixth argument. The constructor opens it and calls GoTop on
        /// it, and every request method reads its fields; only GetTrackRequest walks past the first
        /// record.
        /// </summary>
        private AdsDbServer oDbImport;
        /// <summary>
        /// Export table named by the eighth argument. Request methods only call Append and then
        /// write fields into the newly appended record, so each outcome adds rows and never changes
        /// existing ones.
        /// </summary>
        private AdsDbServer oDbExport;
        /// <summary>
        /// Document table named by the seventh argument. It is opened only in the rate-and-book
        /// branch, and only when DOCSEND is true in the first import record; otherwise it stays
        /// null. ShipRequest reads it under the same DOCSEND condition.
        /// </summary>
        private AdsDbServer oDbDocImport;
        /// <summary>
        /// Endpoint address from the first argument, assigned to whichever service proxy the mode
        /// selects.
        /// </summary>
        private string url = string.Empty;
        /// <summary>
        /// Optional proxy address from the second argument; when it is empty, the system proxy
        /// settings are used instead.
        /// </summary>
        private string proxyAdresse = string.Empty;
        /// <summary>
        /// Optional proxy user from the third argument; when it is empty, the proxy gets the
        /// default credentials and the password is ignored.
        /// </summary>
        private string proxyUser = string.Empty;
        private string proxyPw = string.Empty;
        /// <summary>
        /// Transfer folder from the fifth argument. It is only kept if the directory exists. It is
        /// the Data Source of the ADS connection, and every XML, PDF and label file name is
        /// appended to it without a separator, so it is expected to end with one.
        /// </summary>
        private string uebergabePfad = string.Empty;
        private string importDatei = string.Empty;
        private string importDocDatei = string.Empty;
        /// <summary>
        /// Stays empty when the eighth argument is missing in TRACK mode, because SetArgs does not
        /// report that case as an error.
        /// </summary>
        private string exportDatei = string.Empty;
        /// <summary>
        /// DHL user and password from the ninth and tenth arguments, put into a WS-Security
        /// username token before each service call.
        /// </summary>
        private string dhlUser = string.Empty;
        private string dhlPasswort = string.Empty;
        /// <summary>
        /// Eleventh argument. Exact, case-sensitive comparison chooses POD, TRACK, RATE,
        /// SHIPREQUEST or SHIPDELETE.
        /// </summary>
        private string mode = string.Empty;

        /// <summary>
        /// Runs one complete job. It validates the arguments, shows a splash window, opens the ADS
        /// connection, configures the selected SOAP proxy, opens the tables, runs the request
        /// method and closes everything. If SetArgs fails, only its message box appears and nothing
        /// is opened.
        /// </summary>
        public CyvavoDHLWebService(string[] args, string version)
        {
            if (SetArgs(args, version))
            {
                // The splash window is shown without blocking. DoEvents lets it paint before the
                // long-running database and network work holds the UI thread.
                SplashFenster frm = new SplashFenster();
                frm.Text = "Cyvavo Informatik DHL WebService";
                frm.label1.Text = version;
                frm.Show();
                Application.DoEvents();
                string path = Directory.GetCurrentDirectory();

                AdsConnection conn = new AdsConnection();
                // Uses the transfer folder as the data source, so the table names from the
                // arguments are resolved inside it. The local server type and CDX table type must
                // match how the other program writes these files.
                conn.ConnectionString = "Data Source =" + uebergabePfad + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
                conn.Open();

                // Add TLS1.2 Support
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                // POD and TRACK each use their own generated service proxy. Any other mode value
                // falls through to the rate-and-book service in the last branch.
                if (mode.Equals("POD"))
                {
                    glDHLExpressePOD service = new glDHLExpressePOD();
                    service.Url = url;
                    // The service itself always gets the default Windows credentials; DHL
                    // authentication happens later through the SOAP username token.
                    service.Credentials = CredentialCache.DefaultCredentials;
                    // With no proxy address, the system proxy from the machine settings is used.
                    // Otherwise a WebProxy is built whose second argument bypasses the proxy for
                    // local addresses.
                    if (proxyAdresse.Equals(string.Empty))
                    {
                        service.Proxy = WebRequest.GetSystemWebProxy();
                    }
                    else
                    {
                        service.Proxy = new WebProxy(proxyAdresse, true);
                    }
                    // Proxy credentials are chosen separately from the proxy address, so a user
                    // and password can also be applied to the system proxy.
                    if (proxyUser.Equals(string.Empty))
                    {
                        service.Proxy.Credentials = CredentialCache.DefaultCredentials;
                    }
                    else
                    {
                        service.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPw);
                    }
                    oDbImport = new AdsDbServer(importDatei, conn);
                    // The import table is positioned before GetPodRequest reads the AWB fields of
                    // its current record.
                    oDbImport.GoTop();
                    // The export table is opened after the import table. It must be open before
                    // the request method runs, because every outcome, including errors, is
                    // appended to it.
                    oDbExport = new AdsDbServer(exportDatei, conn);
                    GetPodRequest(service);
                    oDbImport.Close();
                    oDbExport.Close();
                }
                else if (mode.Equals("TRACK"))
                {
                    gblDHLExpressTrack service = new gblDHLExpressTrack();
                    service.Url = url;
                    service.Credentials = CredentialCache.DefaultCredentials;
                    if (proxyAdresse.Equals(string.Empty))
                    {
                        service.Proxy = WebRequest.GetSystemWebProxy();
                    }
                    else
                    {
                        service.Proxy = new WebProxy(proxyAdresse, true);
                    }
                    if (proxyUser.Equals(string.Empty))
                    {
                        service.Proxy.Credentials = CredentialCache.DefaultCredentials;
                    }
                    else
                    {
                        service.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPw);
                    }
                    oDbImport = new AdsDbServer(importDatei, conn);
                    oDbImport.GoTop();
                    oDbExport = new AdsDbServer(exportDatei, conn);
                    // GetTrackRequest calls GoTop again itself and then walks every import record,
                    // unlike the other modes, which only read the current record.
                    GetTrackRequest(service);
                    oDbImport.Close();
                    oDbExport.Close();
                }
                else
                {
                    // This branch covers RATE, SHIPREQUEST and SHIPDELETE. A mode value other than
                    // these still opens and closes the tables here but sends no request and writes
                    // no export record.
                    gblExpressRateBook service = new gblExpressRateBook();
                    service.Url = url;
                    service.Credentials = CredentialCache.DefaultCredentials;
                    if (proxyAdresse.Equals(string.Empty))
                    {
                        service.Proxy = WebRequest.GetSystemWebProxy();
                    }
                    else
                    {
                        service.Proxy = new WebProxy(proxyAdresse, true);
                    }
                    if (proxyUser.Equals(string.Empty))
                    {
                        service.Proxy.Credentials = CredentialCache.DefaultCredentials;
                    }
                    else
                    {
                        service.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPw);
                    }
                    oDbImport = new AdsDbServer(importDatei, conn);
                    oDbImport.GoTop();

                    // The DOCSEND flag of the first import record decides whether the document
                    // table is opened. ShipRequest checks the same flag before it touches
                    // oDbDocImport, which keeps it from reading a null table.
                    if (oDbImport.FieldGetBool("DOCSEND"))
                        oDbDocImport = new AdsDbServer(importDocDatei, conn);

                    oDbExport = new AdsDbServer(exportDatei, conn);

                    // Mode strings are compared exactly, so a value such as "rate" in lower case
                    // matches none of these branches.
                    if (mode.Equals("RATE"))
                    {
                        GetRateRequest(service);
                    }
                    else if (mode.Equals("SHIPREQUEST"))
                    {
                        ShipRequest(service);
                    }
                    else if (mode.Equals("SHIPDELETE"))
                    {
                        DeleteShipRequest(service);
                    }
                    oDbImport.Close();
                    oDbExport.Close();

                    // The document table exists only when DOCSEND was true, so it is closed only
                    // in that case.
                    if (oDbDocImport != null)
                        oDbDocImport.Close();
                }
                // The connection is closed last, after every table opened on it.
                conn.Close();
            }
        }

        /// <summary>
        /// Checks the eleven positional arguments and copies them into fields. Two texts are built
        /// on the way: mess collects one error line per problem, and mess2 echoes each argument
        /// with its number, showing both passwords as "XX". It returns true only when mess stays
        /// empty. Otherwise a message box shows the version, the errors and the echo. Required
        /// arguments are url, transfer path, import file, DHL user, DHL password and mode.
        /// </summary>
        private bool SetArgs(string[] args, string version)
        {
            string mess = string.Empty;
            string mess2 = string.Empty;
            mess2 += "1 - Url = ";
            // An argument counts as missing when the array is too short or the entry is an empty
            // string. Example: with only three arguments, url is taken, and the transfer path,
            // import file, user, password and mode are reported as missing.
            if (args.Length < 1 || args[0].Equals(string.Empty))
            {
                mess += "- Url nicht angegeben" + Environment.NewLine;
            }
            else
            {
                url = args[0];
                mess2 += url;
            }
            mess2 += Environment.NewLine;

            mess2 += "2 - Adresse = ";
            // Proxy address, proxy user and proxy password are optional. Empty or absent entries
            // leave the fields at string.Empty, which the constructor treats as "use system
            // defaults".
            if (args.Length > 1 && !args[1].Equals(string.Empty))
            {
                proxyAdresse = args[1];
                mess2 += proxyAdresse;
            }
            mess2 += Environment.NewLine;

            mess2 += "3 - Proxy User = ";
            if (args.Length > 2 && !args[2].Equals(string.Empty))
            {
                proxyUser = args[2];
                mess2 += proxyUser;
            }
            mess2 += Environment.NewLine;

            mess2 += "4 - Proxy Passwort = ";
            if (args.Length > 3 && !args[3].Equals(string.Empty))
            {
                proxyPw = args[3];
                mess2 += "XX";
            }
            mess2 += Environment.NewLine;

            mess2 += "5 - Übergabepfad = ";
            // The transfer path must exist as a directory. If it does not, it is echoed but not
            // stored, so uebergabePfad stays empty and the run is refused.
            if (args.Length < 5 || args[4].Equals(string.Empty))
            {
                mess += "- Übergabepfad fehlt" + Environment.NewLine;
            }
            else
            {
                if (!Directory.Exists(args[4]))
                {
                    mess += "- Übergabepfad existiert nicht" + Environment.NewLine;
                    mess2 += args[4];
                }
                else
                {
                    uebergabePfad = args[4];
                    mess2 += uebergabePfad;
                }
            }
            mess2 += Environment.NewLine;

            mess2 += "6 - Import Datei = ";
            if (args.Length < 6 || args[5].Equals(string.Empty))
            {
                mess += "- Import Datei fehlt" + Environment.NewLine;
            }
            else
            {
                importDatei = args[5];
                mess2 += importDatei;
            }
            mess2 += Environment.NewLine;

            mess2 += "7 - Import Document Datei = ";
            // Only the array length is checked here, so an empty seventh argument is accepted and
            // stored as an empty document file name.
            if (args.Length < 7)
            {
                mess += "- Import Datei fehlt" + Environment.NewLine;
            }
            else
            {
                importDocDatei = args[6];
                mess2 += importDocDatei;
            }
            mess2 += Environment.NewLine;

            //Export
            mess2 += "8 - Export Datei = ";
            // A missing export file is reported only when a mode argument is present and is not
            // TRACK. With fewer than eleven arguments, the separate missing-mode error already
            // stops the run.
            if (args.Length < 8 || args[7].Equals(string.Empty))
            {
                if (args.Length > 10 && !args[10].Equals("TRACK"))
                {
                    mess += "- Export Datei fehlt" + Environment.NewLine;
                }
            }
            else
            {
                exportDatei = args[7];
                mess2 += exportDatei;
            }
            mess2 += Environment.NewLine;

            mess2 += "9 - DHL User = ";
            if (args.Length < 9 || args[8].Equals(string.Empty))
            {
                mess += "- DHL-User fehlt" + Environment.NewLine;
            }
            else
            {
                dhlUser = args[8];
                mess2 += dhlUser;
            }
            mess2 += Environment.NewLine;

            mess2 += "10 - DHL Passwort = ";
            if (args.Length < 10 || args[9].Equals(string.Empty))
            {
                mess += "- DHL-Passwort fehlt" + Environment.NewLine;
            }
            else
            {
                dhlPasswort = args[9];
                mess2 += "XX";
            }
            mess2 += Environment.NewLine;

            mess2 += "11 - Modus = ";
            if (args.Length < 11 || args[10].Equals(string.Empty))
            {
                mess += "- Modus fehlt" + Environment.NewLine;
            }
            else
            {
                mode = args[10];
                mess2 += mode;
            }
            mess2 += Environment.NewLine;

            // mess is empty only when no check failed. When a check failed, the version line, the
            // error list and the argument echo are joined into one dialog, and the same condition
            // becomes the return value.
            if (!mess.Equals(string.Empty))
            {
                mess = version + Environment.NewLine + Environment.NewLine + mess;
                mess = mess + Environment.NewLine + mess2;
                MessageBox.Show(mess, "Fehler");
            }
            return mess.Equals(string.Empty);
        }

        /// <summary>
        /// Sends a delete request for one booked pickup, using pickup date, pickup country,
        /// confirmation number, requester name and reason from the current import record. It always
        /// appends exactly one export record. That record holds code 0 on success, or the
        /// notification code and message, the response header values, or -1 with a text. The
        /// client-detail object is sent empty.
        /// </summary>
        private void DeleteShipRequest(gblExpressRateBook service)
        {
            docTypeRef_ClientDetailType cdt = new docTypeRef_ClientDetailType();
            // These fields are read before the try block, so an error while reading them is not
            // turned into an export record.
            DateTime pickupDate = oDbImport.FieldGetDate("PICKUPDATE");
            string pickuncou = oDbImport.FieldGetStringTrim("PICKUPCOUN");
            string confNumber = oDbImport.FieldGetStringTrim("CONFNUMBER");
            string requname = oDbImport.FieldGetStringTrim("REQUNAME");
            string reason = oDbImport.FieldGetStringTrim("REASON");
            try
            {
                // The DHL user and password are added as a WS-Security username token on this
                // proxy's SOAP context, with the password sent as plain text.
                UsernameToken userToken = new UsernameToken(dhlUser, dhlPasswort, PasswordOption.SendPlainText);
                service.RequestSoapContext.Security.Tokens.Add(userToken);
                service.Timeout = 60000; //60 sec.
                RequestType1 request = new RequestType1();
                ServiceHeaderType4 serviceHeader = new ServiceHeaderType4();

                // The service header is sent with an empty message reference.
                serviceHeader.MessageReference = null;
                request.ServiceHeader = serviceHeader;

                docTypeRef_NotificationType notification;
                // The notification comes back as an out parameter besides the response. The
                // branches below look at it first, because it carries the result code.
                ResponseType resp = service.deleteShipmentRequest(cdt, request, pickupDate, pickuncou, confNumber, requname, reason, out notification);

                if (notification != null)
                {
                    // When a notification arrives, it is written to dhlShipDelReturn.xml in the
                    // transfer folder before its code is evaluated.
                    XmlSerializer s = new XmlSerializer(typeof(docTypeRef_NotificationType));
                    XmlWriter w = XmlWriter.Create(uebergabePfad + "dhlShipDelReturn.xml");
                    s.Serialize(w, notification);

                    // The code is parsed as an integer. A non-numeric code throws, which the catch
                    // turns into a -1 record. Example: code "0" writes FEHLERCODE "0" with no
                    // message, and code "101" writes "101" with the notification message.
                    if (int.Parse(notification.code) != 0)
                    {
                        oDbExport.Append();
                        oDbExport.FieldputString("FEHLERCODE", notification.code);
                        oDbExport.FieldputString("FEHLERMESS", notification.Message);
                    }
                    else
                    {
                        oDbExport.Append();
                        oDbExport.FieldputString("FEHLERCODE", "0");
                    }
                }
                else
                {
                    // Without a notification, the response header's invocation ID and message
                    // reference are stored in the code and message fields. If there is no header
                    // either, -1 with "Keine Rückgabe!" is stored.
                    oDbExport.Append();
                    if (resp != null && resp.ServiceHeader != null)
                    {
                        oDbExport.FieldputString("FEHLERCODE", resp.ServiceHeader.ServiceInvocationID);
                        oDbExport.FieldputString("FEHLERMESS", resp.ServiceHeader.MessageReference);
                    }
                    else
                    {
                        oDbExport.FieldputString("FEHLERCODE", "-1");
                        oDbExport.FieldputString("FEHLERMESS", "Keine Rückgabe!");
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message and its inner exception, separated by a blank line, become
                // the error text of a -1 record.
                oDbExport.Append();
                oDbExport.FieldputString("FEHLERCODE", "-1");
                oDbExport.FieldputString("FEHLERMESS", ex.Message + Environment.NewLine + Environment.NewLine + ex.InnerException);
            }
        }

        //POD
        private void GetPodRequest(glDHLExpressePOD service)
        {
            // Asks the proof-of-delivery document service for the AWB numbers AWBNR1 to AWBNR10 of
            // the current import record. It saves the request and response XML and stores the
            // first returned document image as a PDF file. Exactly one export record is appended,
            // holding ERRORLEVEL 1 with the file name on success, or the returned message code or
            // -1 with an error text otherwise.
            shipmentDocumentRetrieveReqMSG req = new shipmentDocumentRetrieveReqMSG();

            HDR hdr = new HDR();
            // A GUID without hyphens has 32 hex characters. Its first 20 become the header Id,
            // which also names the PDF file saved later.
            string randStr = System.Guid.NewGuid().ToString().Replace("-", ""); //minus Signs are not allowed in the session
            hdr.Id = randStr.Substring(0, Math.Min(20, randStr.Length));
            // Fixed header values for the message version and sender application are sent
            // unchanged on every call.
            hdr.Ver = "1.038";
            hdr.Dtm = DateTime.Now;
            PartIdentification partIdentification = new PartIdentification();
            partIdentification.AppCd = "EE";
            partIdentification.AppNm = "EEC";
            hdr.Sndr = partIdentification;
            req.Hdr = hdr; //fill Hdr

            shipmentDocumentRetrieveReqMSGBD BD = new shipmentDocumentRetrieveReqMSGBD();
            //sets shipment info
            int numOfAWB = 0;
            // AWBNR1 to AWBNR10 are counted, and the array is filled with the filled ones in their
            // order, so with AWBNR1 empty and AWBNR2 set, AWBNR2 is sent as the first Id.
            for (int i = 1; i < 11; i++)
            {
                if (!string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("AWBNR" + i.ToString())))
                    numOfAWB++;
            }
            CdmShipment_Shipment[] Shp = new CdmShipment_Shipment[numOfAWB];
            int awbSlot = 0;
            for (int i = 0; i < numOfAWB; i++)
            {
                // The do-while always moves at least one slot forward, then skips empty AWBNR
                // fields. Example: AWBNR1 "111", AWBNR2 and AWBNR3 empty, AWBNR4 "444" gives
                // numOfAWB 2. For i=0 awbSlot stops at 1, and for i=1 it moves on through 2 and 3
                // and stops at 4.
                do awbSlot++; while (string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("AWBNR" + awbSlot.ToString())));
                Shp[i] = new CdmShipment_Shipment();
                Shp[i].Id = oDbImport.FieldGetStringTrim("AWBNR" + awbSlot.ToString());
                CdmShipment_CustomsDocuments_ShipmentDocumentation[] shipmentDocs = new CdmShipment_CustomsDocuments_ShipmentDocumentation[1];
                shipmentDocs[0] = new CdmShipment_CustomsDocuments_ShipmentDocumentation();
                shipmentDocs[0].DocTyCd = "POD";
                // Each shipment gets a one-element documentation array asking for document type
                // POD, stored in the first slot of its ShpInDoc.
                Shp[i].ShpInDoc[0] = shipmentDocs;
            }
            BD.Shp = Shp;

            //fill GenrcRq
            CdmGenericRequest_GenericRequestCriteria[] genericRequests = new CdmGenericRequest_GenericRequestCriteria[7];
            genericRequests[0] = new CdmGenericRequest_GenericRequestCriteria();
            genericRequests[0].TyCd = "IMG_CONTENT";
            genericRequests[0].Val = "epod-table-summary";
            genericRequests[1] = new CdmGenericRequest_GenericRequestCriteria();
            genericRequests[1].TyCd = "IMG_FORMAT";
            genericRequests[1].Val = "PDF";
            genericRequests[2] = new CdmGenericRequest_GenericRequestCriteria();
            genericRequests[2].TyCd = "DOC_RND_REQ";
            genericRequests[2].Val = "true";
            genericRequests[3] = new CdmGenericRequest_GenericRequestCriteria();
            genericRequests[3].TyCd = "EXT_REQ";
            genericRequests[3].Val = "true";
            genericRequests[4] = new CdmGenericRequest_GenericRequestCriteria();
            genericRequests[4].TyCd = "DUPL_HANDL";
            genericRequests[4].Val = "CORE_WB_NO";
            genericRequests[5] = new CdmGenericRequest_GenericRequestCriteria();
            genericRequests[5].TyCd = "SORT_BY";
            genericRequests[5].Val = "$INGEST_DATE,D";
            genericRequests[6] = new CdmGenericRequest_GenericRequestCriteria();
            genericRequests[6].TyCd = "LANGUAGE";
            genericRequests[6].Val = "en";
            BD.GenrcRq = genericRequests;
            req.Bd = BD;


            UsernameToken userToken = new UsernameToken(dhlUser, dhlPasswort, PasswordOption.SendPlainText);
            service.RequestSoapContext.Security.Tokens.Add(userToken);
            // Unlike the delete and ship requests, this call uses a 20-second timeout.
            service.Timeout = 20000; //20 sec.

            //save Request xml
            XmlSerializer s = new XmlSerializer(typeof(shipmentDocumentRetrieveReqMSG));
            // The request XML is written before the try block, so a failure while writing
            // dhlPodSend.xml is not turned into an export record.
            XmlWriter w = XmlWriter.Create(uebergabePfad + "dhlPodSend.xml");
            s.Serialize(w, req);

            try
            {
                // Everything from the call onward sits inside the try, so a timeout, a SOAP fault
                // or a missing array element in the response all end in a -1 record.
                shipmentDocumentRetrieveRespMSG response = service.ShipmentDocumentRetrieve(req);
                if (response != null)
                {
                    //save Return xml
                    XmlSerializer sr = new XmlSerializer(typeof(shipmentDocumentRetrieveRespMSG));
                    XmlWriter wr = XmlWriter.Create(uebergabePfad + "dhlPodReturn.xml");
                    sr.Serialize(wr, response);
                    wr.Close();

                    DataTransferErrorMessage errMsg0 = new DataTransferErrorMessage();
                    // The error block is always taken from the first item of the first DatTrErr
                    // entry. It is read for success and for failure alike, because success is also
                    // judged from its message code.
                    DataTransferErrorMessageDatErrMsg errMsg = (DataTransferErrorMessageDatErrMsg)response.DatTrErr[0].Items[0];

                    // Success requires message code "100000" together with a non-empty first
                    // document image. Each part of the chain is checked in order, so an empty body
                    // or document list falls into the error branch instead of throwing.
                    if (errMsg.ErrMsgDtl.MsgCIgd == "100000" && response.Bd.Length != 0 && response.Bd[0].ShpInDoc.Length != 0 && response.Bd[0].ShpInDoc[0].Length != 0 && response.Bd[0].ShpInDoc[0][0].Img != null
                        && response.Bd[0].ShpInDoc[0][0].Img.Length != 0)
                    {//write the file and set export dbf
                        // The file name is the transfer path, the response header Id and this
                        // index 1. Example: Id "a1b2" gives "<path>a1b21.pdf". FileMode.Create
                        // overwrites an existing file of that name.
                        int imgidx = 1;
                        //only 1 file is allowed
                        CdmShipment_CustomsDocuments_ShipmentDocumentation doc = response.Bd[0].ShpInDoc[0][0];
                        string filename = uebergabePfad + response.Hdr.Id + imgidx.ToString() + ".pdf";
                        using (FileStream fs = new FileStream(filename, FileMode.Create))
                        {
                            fs.Write(doc.Img[0].Img, 0, doc.Img[0].Img.Length);
                        }

                        //set export dbf
                        oDbExport.Append();
                        // On success, ERRORLEVEL is "1" rather than the returned message code.
                        // RETWERT1 gets the description, followed by the detail description on a
                        // new line when there is one.
                        oDbExport.FieldputString("ERRORLEVEL", "1");
                        string errorString = errMsg.ErrMsgDtl.Dsc;
                        if (errMsg.ErrMsgDtl.DtlDsc != null && !string.IsNullOrEmpty(errMsg.ErrMsgDtl.DtlDsc))
                            errorString += Environment.NewLine + errMsg.ErrMsgDtl.DtlDsc;
                        oDbExport.FieldputString("RETWERT1", errorString);
                        oDbExport.FieldputString("FILE", filename);
                    }
                    else
                    {//write error
                        oDbExport.Append();
                        // On failure, the returned message code goes into ERRORLEVEL. When field
                        // errors are present, the XPath and description of only the first one are
                        // added to the text.
                        oDbExport.FieldputString("ERRORLEVEL", errMsg.ErrMsgDtl.MsgCIgd);
                        string errorString = errMsg.ErrMsgDtl.Dsc;
                        if (errMsg.ErrMsgDtl.DtlDsc != null && !string.IsNullOrEmpty(errMsg.ErrMsgDtl.DtlDsc))
                            errorString += Environment.NewLine + errMsg.ErrMsgDtl.DtlDsc;
                        if (errMsg.BOErr != null && errMsg.BOErr.FldErr != null)
                            errorString += Environment.NewLine + errMsg.BOErr.FldErr[0].FldId.FldXPth + "; " + errMsg.BOErr.FldErr[0].ErrMsgDtl.Dsc;

                        oDbExport.FieldputString("RETWERT1", errorString);
                    }
                }
            }
            catch (Exception ex)
            {
                oDbExport.Append();
                oDbExport.FieldputString("ERRORLEVEL", "-1");
                // Exceptions are prefixed with "C# Service Fehler" and use the ERRORLEVEL and
                // RETWERT1 fields, not the FEHLERCODE fields the other modes use.
                oDbExport.FieldputString("RETWERT1", "C# Service Fehler" + ex.Message + Environment.NewLine + Environment.NewLine + ex.InnerException);
            }
        }

        // RATE-Request
        private void GetRateRequest(gblExpressRateBook service)
        {
            // Builds a rate quote request from the current import record with shipper and
            // recipient address, packages, terms, billing and special services, then sends it. The
            // export table gets either one error record or one record per quoted service. The
            // client-detail object is sent empty.
            docTypeRef_ClientDetailType3 cdt = new docTypeRef_ClientDetailType3();
            docTypeRef_RequestedShipmentType2 request = new docTypeRef_RequestedShipmentType2();

            // Drop-off defaults to regular pickup. Only DROPOFFTYP equal to REQUEST_COURIER,
            // compared without regard to case, switches it.
            request.DropOffType = DropOffType2.REGULAR_PICKUP;
            if (oDbImport.FieldGetStringTrim("DROPOFFTYP").ToUpper().Equals("REQUEST_COURIER"))
            {
                request.DropOffType = DropOffType2.REQUEST_COURIER;
            }
            if (oDbImport.FieldGetBool("NEXTDAY"))
            {
                request.NextBusinessDay = NextBusinessDay2.Y;
            }
            else
            {
                request.NextBusinessDay = NextBusinessDay2.N;
            }
            // The next-business-day flag is always sent, as Y or N, taken from the NEXTDAY logical
            // field.
            request.NextBusinessDaySpecified = true;

            //Ship
            docTypeRef_ShipType2 ship = new docTypeRef_ShipType2();
            docTypeRef_AddressType21 addr = new docTypeRef_AddressType21();
            // City, postal code and country are always assigned. The remaining shipper address
            // parts are assigned only when non-empty, so empty fields stay null and do not appear
            // as elements.
            addr.City = oDbImport.FieldGetStringTrim("SHCITY");
            if (!oDbImport.FieldGetStringTrim("SHSTATEC").Equals(string.Empty))
            {
                addr.StateOrProvinceCode = oDbImport.FieldGetStringTrim("SHSTATEC");
            }
            addr.PostalCode = oDbImport.FieldGetStringTrim("SHPOSTALC");
            addr.CountryCode = oDbImport.FieldGetStringTrim("SHCOUNTRYC");
            if (!oDbImport.FieldGetStringTrim("SHSTREETL").Equals(string.Empty))
            {
                addr.StreetLines = oDbImport.FieldGetStringTrim("SHSTREETL");
            }
            if (!oDbImport.FieldGetStringTrim("SHSTREETL2").Equals(string.Empty))
            {
                addr.StreetLines2 = oDbImport.FieldGetStringTrim("SHSTREETL2");
            }
            if (!oDbImport.FieldGetStringTrim("SHSTREETL3").Equals(string.Empty))
            {
                addr.StreetLines3 = oDbImport.FieldGetStringTrim("SHSTREETL3");
            }
            if (!oDbImport.FieldGetStringTrim("SHSTREETNA").Equals(string.Empty))
            {
                addr.StreetName = oDbImport.FieldGetStringTrim("SHSTREETNA");
            }
            if (!oDbImport.FieldGetStringTrim("SHSTREETNO").Equals(string.Empty))
            {
                addr.StreetNumber = oDbImport.FieldGetStringTrim("SHSTREETNO");
            }
            ship.Shipper = addr;

            //Recipient
            addr = new docTypeRef_AddressType21();
            // Unlike the shipper, the recipient's state code and first street line are assigned
            // even when empty. Only the further street lines, street name and number are skipped
            // when empty.
            addr.StateOrProvinceCode = oDbImport.FieldGetStringTrim("RESTATEC");
            addr.PostalCode = oDbImport.FieldGetStringTrim("REPOSTALC");
            addr.CountryCode = oDbImport.FieldGetStringTrim("RECOUNTRYC");
            addr.StreetLines = oDbImport.FieldGetStringTrim("RESTREETL");
            if (!oDbImport.FieldGetStringTrim("RESTREETL2").Equals(string.Empty))
            {
                addr.StreetLines2 = oDbImport.FieldGetStringTrim("RESTREETL2");
            }
            if (!oDbImport.FieldGetStringTrim("RESTREETL3").Equals(string.Empty))
            {
                addr.StreetLines3 = oDbImport.FieldGetStringTrim("RESTREETL3");
            }
            addr.City = oDbImport.FieldGetStringTrim("RECITY");
            if (!oDbImport.FieldGetStringTrim("RESTREETNA").Equals(string.Empty))
            {
                addr.StreetName = oDbImport.FieldGetStringTrim("RESTREETNA");
            }
            if (!oDbImport.FieldGetStringTrim("RESTREETNO").Equals(string.Empty))
            {
                addr.StreetNumber = oDbImport.FieldGetStringTrim("RESTREETNO");
            }
            ship.Recipient = addr;
            request.Ship = ship;

            //Package
            int numOfPackages = 0;
            // Packages are counted from RPWEIGHT1 upward and counting stops at the first weight of
            // zero or less, up to 50. Example: weights 2.5, 1.0, 0, 4.0 give two packages, and the
            // fourth is ignored.
            for (int k = 1; k <= 50; k++)
            {
                if (oDbImport.FieldGetDecimal("RPWEIGHT" + k.ToString()) <= 0)
                    break;
                numOfPackages++;
            }
            docTypeRef_PackagesType2 package = new docTypeRef_PackagesType2();
            docTypeRef_RequestedPackagesType2[] reqpackage = new docTypeRef_RequestedPackagesType2[numOfPackages];
            for (int k = 1; k <= numOfPackages; k++)
            {
                docTypeRef_RequestedPackagesType2 reqp = new docTypeRef_RequestedPackagesType2();
                // The package number is sent only when positive. Weight and all three dimensions
                // are always sent, even when they are zero.
                if (oDbImport.FieldGetInt("RPNUMMER" + k.ToString()) > 0)
                {
                    reqp.number = oDbImport.FieldGetInt("RPNUMMER" + k.ToString());
                    reqp.numberSpecified = true;
                }
                docTypeRef_WeightType weight = new docTypeRef_WeightType();
                weight.Value = oDbImport.FieldGetDecimal("RPWEIGHT" + k.ToString());
                reqp.Weight = weight;
                docTypeRef_DimensionsType2 dim = new docTypeRef_DimensionsType2();
                dim.Length = oDbImport.FieldGetDecimal("RPLENGTH" + k.ToString());
                dim.Width = oDbImport.FieldGetDecimal("RPWIDTH" + k.ToString());
                dim.Height = oDbImport.FieldGetDecimal("RPHEIGHT" + k.ToString());

                reqp.Dimensions = dim;
                reqpackage[k - 1] = reqp;
            }
            package.RequestedPackages = reqpackage;
            request.Packages = package;

            request.ShipTimestamp = oDbImport.FieldGetStringTrim("TIMESTAMP");
            // Unit of measurement is set only for exact SI or SU; any other value leaves it
            // unassigned.
            if (oDbImport.FieldGetStringTrim("UNITMES").Equals("SI"))
            {
                request.UnitOfMeasurement = UnitOfMeasurement2.SI;
            }
            else if (oDbImport.FieldGetStringTrim("UNITMES").Equals("SU"))
            {
                request.UnitOfMeasurement = UnitOfMeasurement2.SU;
            }

            if (oDbImport.FieldGetStringTrim("CONTENT").Equals("DOCUMENTS"))
            {
                request.Content = Content2.DOCUMENTS;
            }
            else if (oDbImport.FieldGetStringTrim("CONTENT").Equals("NON_DOCUMENTS"))
            {
                request.Content = Content2.NON_DOCUMENTS;
            }
            // ContentSpecified is set whether or not CONTENT matched one of the two values.
            request.ContentSpecified = true;
            // PAYMINFO is compared exactly against fourteen three-letter codes, and each maps to
            // the enum member of the same name. PaymentInfoSpecified below is set regardless of
            // whether a code matched.
            if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("CFR"))
            {
                request.PaymentInfo = PaymentInfo2.CFR;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("CIF"))
            {
                request.PaymentInfo = PaymentInfo2.CIF;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("CIP"))
            {
                request.PaymentInfo = PaymentInfo2.CIP;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("CPT"))
            {
                request.PaymentInfo = PaymentInfo2.CPT;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("DAF"))
            {
                request.PaymentInfo = PaymentInfo2.DAF;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("DAP"))
            {
                request.PaymentInfo = PaymentInfo2.DAP;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("DDP"))
            {
                request.PaymentInfo = PaymentInfo2.DDP;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("DDU"))
            {
                request.PaymentInfo = PaymentInfo2.DDU;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("DEQ"))
            {
                request.PaymentInfo = PaymentInfo2.DEQ;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("DES"))
            {
                request.PaymentInfo = PaymentInfo2.DES;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("EXW"))
            {
                request.PaymentInfo = PaymentInfo2.EXW;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("FAS"))
            {
                request.PaymentInfo = PaymentInfo2.FAS;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("FCA"))
            {
                request.PaymentInfo = PaymentInfo2.FCA;
            }
            else if (oDbImport.FieldGetStringTrim("PAYMINFO").Equals("FOB"))
            {
                request.PaymentInfo = PaymentInfo2.FOB;
            }
            request.PaymentInfoSpecified = true;

            // The DHL account is sent only when DHLACC is filled.
            if (!string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("DHLACC")))
            {
                request.Account = oDbImport.FieldGetStringTrim("DHLACC");
            }

            // A billing block is built only when a shipper account is present. Payment type S, R
            // or T is taken when it matches, and the billing account number is added when filled.
            if (!oDbImport.FieldGetStringTrim("BSHACC").Equals(string.Empty))
            {
                Billing2 bill = new Billing2();
                bill.ShipperAccountNumber = oDbImport.FieldGetStringTrim("BSHACC");

                if (oDbImport.FieldGetStringTrim("BSHPAYT").Equals("S"))
                {
                    bill.ShippingPaymentType = ShipmentPaymentType2.S;
                }
                else if (oDbImport.FieldGetStringTrim("BSHPAYT").Equals("R"))
                {
                    bill.ShippingPaymentType = ShipmentPaymentType2.R;
                }
                else if (oDbImport.FieldGetStringTrim("BSHPAYT").Equals("T"))
                {
                    bill.ShippingPaymentType = ShipmentPaymentType2.T;
                }

                if (!oDbImport.FieldGetStringTrim("BBIACC").Equals(string.Empty))
                {
                    bill.BillingAccountNumber = oDbImport.FieldGetStringTrim("BBIACC");
                }
                request.Billing = bill;
            }

            //Service
            List<Service2> srvcs = new List<Service2>();
            // Slots SSERVICET1 to SSERVICET6 are scanned, and each non-empty type becomes one
            // special service. Its value is always flagged as specified, so an empty value field
            // is sent as 0. The currency is added only when given.
            for (int j = 1; j < 7; j++)
            {
                if (!string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("SSERVICET" + j.ToString())))
                {
                    Service2 srvc = new Service2();
                    srvc.ServiceType = oDbImport.FieldGetStringTrim("SSERVICET" + j.ToString());
                    srvc.ServiceValue = oDbImport.FieldGetDecimal("SSERVICEV" + j.ToString());
                    srvc.ServiceValueSpecified = true;
                    if (!oDbImport.FieldGetStringTrim("SCURRCODE" + j.ToString()).Equals(string.Empty))
                    {
                        srvc.CurrencyCode = oDbImport.FieldGetStringTrim("SCURRCODE" + j.ToString());
                    }
                    srvcs.Add(srvc);
                }
            }
            // SpecialServices stays null when no slot was filled, so no empty element is sent.
            if (srvcs.Count > 0)
            {
                request.SpecialServices = srvcs.ToArray();
            }


            UsernameToken userToken = new UsernameToken(dhlUser, dhlPasswort, PasswordOption.SendPlainText);
            service.RequestSoapContext.Security.Tokens.Add(userToken);
            service.Timeout = 20000; //20 sec.

            //save Request xml
            XmlSerializer s = new XmlSerializer(typeof(docTypeRef_RequestedShipmentType2));
            // The request is written to dhlSend.xml before the call and outside the try, so it
            // exists even when the call fails.
            XmlWriter w = XmlWriter.Create(uebergabePfad + "dhlSend.xml");
            s.Serialize(w, request);

            try
            {
                RequestType req = new RequestType();
                // The request header and client details are sent as freshly created, empty
                // objects.
                docTypeRef_ProviderType response = service.getRateRequest(cdt, req, request);

                //save Return xml
                XmlSerializer sr = new XmlSerializer(typeof(docTypeRef_ProviderType));
                // The response is written to dhlReturn.xml before any field of it is evaluated.
                XmlWriter wr = XmlWriter.Create(uebergabePfad + "dhlReturn.xml");
                sr.Serialize(wr, response);

                // Only the first notification decides between error and success. Its code is
                // parsed as an integer, and a non-numeric code throws into the catch.
                if (int.Parse(response.Notification[0].code) != 0)
                {
                    oDbExport.Append();
                    oDbExport.FieldputString("FEHLERCODE", response.Notification[0].code);
                    oDbExport.FieldputString("FEHLERMESS", response.Notification[0].Message);
                }
                else
                {
                    // On success, one export record is appended per returned service, each with
                    // FEHLERCODE "0". Example: three quoted products produce three records in
                    // response order.
                    int numOfservices = response.Service.Length;
                    //Service
                    for (int j = 1; j <= numOfservices; j++)
                    {
                        oDbExport.Append();
                        oDbExport.FieldputString("FEHLERCODE", "0");
                        string fieldname = "STYPE"; oDbExport.FieldputString(fieldname, response.Service[j - 1].type);
                        if (response.Service[j - 1].DeliveryTimeSpecified)
                        {
                            // Delivery and cutoff times are stored through ToString, so their text
                            // follows the current culture's date format.
                            fieldname = "DELIVERYT"; oDbExport.FieldputString(fieldname, response.Service[j - 1].DeliveryTime.ToString());
                        }
                        if (response.Service[j - 1].CutoffTimeSpecified)
                        {
                            fieldname = "CUTOFFT"; oDbExport.FieldputString(fieldname, response.Service[j - 1].CutoffTime.ToString());
                        }
                        if (response.Service[j - 1].NextBusinessDayIndSpecified)
                        {
                            fieldname = "NEXTDAY"; oDbExport.FieldputBool(fieldname, response.Service[j - 1].NextBusinessDayInd.Equals(NextBusinessDayInd2.Y));
                        }
                        if (response.Service[j - 1].TotalNet != null && response.Service[j - 1].TotalNet.Length != 0)
                        {
                            fieldname = "TOTALCURR"; oDbExport.FieldputString(fieldname, response.Service[j - 1].TotalNet[0].Currency);
                            // Only the first TotalNet entry is used. Its amount text is parsed
                            // with the invariant culture, so "12.50" becomes 12.50 on a German
                            // system too.
                            fieldname = "TOTALAM"; oDbExport.FieldputDecimal(fieldname, decimal.Parse(response.Service[j - 1].TotalNet[0].Amount, CultureInfo.InvariantCulture));
                        }
                        if (response.Service[j - 1].Charges != null && response.Service[j - 1].Charges.Length != 0)
                        {
                            fieldname = "CHARGECUR"; oDbExport.FieldputString(fieldname, response.Service[j - 1].Charges[0].Currency);
                            //Es werden mehr Zeilen zurück gegeben als spezifiziert. Bis jetzt 6. Deshalb wegen des möglichen Indexes auf 10 begrenzt.
                            for (int k = 1; k <= Math.Min(response.Service[j - 1].Charges[0].Charge.Length, 10); k++)
                            {
                                fieldname = "CHARGET" + k.ToString(); oDbExport.FieldputString(fieldname, response.Service[j - 1].Charges[0].Charge[k - 1].ChargeType);
                                fieldname = "CHARGEAM" + k.ToString();
                                // An empty charge amount leaves CHARGEAMk unwritten instead of
                                // failing the parse.
                                if (!string.IsNullOrEmpty(response.Service[j - 1].Charges[0].Charge[k - 1].ChargeAmount))
                                    oDbExport.FieldputDecimal(fieldname, decimal.Parse(response.Service[j - 1].Charges[0].Charge[k - 1].ChargeAmount, CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                oDbExport.Append();
                oDbExport.FieldputString("FEHLERCODE", "-1");
                oDbExport.FieldputString("FEHLERMESS", ex.Message + Environment.NewLine + Environment.NewLine + ex.InnerException);
            }
        }


        // Ship-Request
        private void ShipRequest(gblExpressRateBook service)
        {
            // Builds a full shipment booking from the current import record: terms, shipment info,
            // optional paperless documents, services, labels, international detail, addresses,
            // packages, dangerous goods and export declaration. It then sends the booking, records
            // tracking numbers and writes label files. The whole method sits in one try, so a
            // missing document file or a failed call ends in a single -1 export record.
            try
            {
                docTypeRef_ClientDetailType2 cdt = new docTypeRef_ClientDetailType2();
                docTypeRef_RequestedShipmentType request = new docTypeRef_RequestedShipmentType();

                // The ship timestamp is always sent. Pickup close time and special pickup
                // instruction are added only when filled.
                request.ShipTimestamp = oDbImport.FieldGetStringTrim("SITIMEST");
                if (!string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("SICLOSETIM")))
                {
                    request.PickupLocationCloseTime = oDbImport.FieldGetStringTrim("SICLOSETIM");
                }
                if (!string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("SIREMARK"))) //optional but not in loadpacker
                {
                    request.SpecialPickupInstruction = oDbImport.FieldGetStringTrim("SIREMARK");
                }
                // SIPAYINFO uses the same fourteen exact codes as the rate request, but maps them
                // to this service's own PaymentInfo enum. No match leaves the property unassigned.
                if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("CFR"))
                {
                    request.PaymentInfo = PaymentInfo.CFR;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("CIF"))
                {
                    request.PaymentInfo = PaymentInfo.CIF;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("CIP"))
                {
                    request.PaymentInfo = PaymentInfo.CIP;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("CPT"))
                {
                    request.PaymentInfo = PaymentInfo.CPT;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("DAF"))
                {
                    request.PaymentInfo = PaymentInfo.DAF;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("DAP"))
                {
                    request.PaymentInfo = PaymentInfo.DAP;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("DDP"))
                {
                    request.PaymentInfo = PaymentInfo.DDP;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("DDU"))
                {
                    request.PaymentInfo = PaymentInfo.DDU;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("DEQ"))
                {
                    request.PaymentInfo = PaymentInfo.DEQ;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("DES"))
                {
                    request.PaymentInfo = PaymentInfo.DES;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("EXW"))
                {
                    request.PaymentInfo = PaymentInfo.EXW;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("FAS"))
                {
                    request.PaymentInfo = PaymentInfo.FAS;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("FCA"))
                {
                    request.PaymentInfo = PaymentInfo.FCA;
                }
                else if (oDbImport.FieldGetStringTrim("SIPAYINFO").Equals("FOB"))
                {
                    request.PaymentInfo = PaymentInfo.FOB;
                }

                docTypeRef_ShipmentInfoType shipInfo = new docTypeRef_ShipmentInfoType();
                // Drop-off type is set only for an exact REGULAR_PICKUP or REQUEST_COURIER.
                if (oDbImport.FieldGetStringTrim("SIDROPOFFT").Equals("REGULAR_PICKUP"))
                {
                    shipInfo.DropOffType = DropOffType.REGULAR_PICKUP;
                }
                else if (oDbImport.FieldGetStringTrim("SIDROPOFFT").Equals("REQUEST_COURIER"))
                {
                    shipInfo.DropOffType = DropOffType.REQUEST_COURIER;
                }

                if (!oDbImport.FieldGetStringTrim("SISERVICET").Equals(string.Empty))
                {
                    shipInfo.ServiceType = oDbImport.FieldGetStringTrim("SISERVICET");
                }
                if (!oDbImport.FieldGetStringTrim("SIACCOUNT").Equals(string.Empty))
                {
                    shipInfo.Account = oDbImport.FieldGetStringTrim("SIACCOUNT");
                }
                // Currency and shipment identification number are always assigned, even when
                // empty. Service type and account are assigned only when filled.
                shipInfo.Currency = oDbImport.FieldGetStringTrim("SICURRENCY");

                if (oDbImport.FieldGetStringTrim("SIUNITOFM").Equals("SI"))
                {
                    shipInfo.UnitOfMeasurement = UnitOfMeasurement.SI;
                }
                else if (oDbImport.FieldGetStringTrim("SIUNITOFM").Equals("SU"))
                {
                    shipInfo.UnitOfMeasurement = UnitOfMeasurement.SU;
                }
                shipInfo.ShipmentIdentificationNumber = oDbImport.FieldGetStringTrim("SISHIPID");

                // Billing is added only with a shipper account. Payment type, billing account and
                // duty-and-tax payer account are filled from their fields when present.
                if (!oDbImport.FieldGetStringTrim("SIBISHACC").Equals(string.Empty))
                {
                    Billing bill = new Billing();
                    bill.ShipperAccountNumber = oDbImport.FieldGetStringTrim("SIBISHACC");

                    if (oDbImport.FieldGetStringTrim("SIBIPAYT").Equals("S"))
                    {
                        bill.ShippingPaymentType = ShipmentPaymentType.S;
                    }
                    else if (oDbImport.FieldGetStringTrim("SIBIPAYT").Equals("R"))
                    {
                        bill.ShippingPaymentType = ShipmentPaymentType.R;
                    }
                    if (oDbImport.FieldGetStringTrim("SIBIPAYT").Equals("T"))
                    {
                        bill.ShippingPaymentType = ShipmentPaymentType.T;
                    }
                    if (!oDbImport.FieldGetStringTrim("SIBIBIACC").Equals(string.Empty))
                    {
                        bill.BillingAccountNumber = oDbImport.FieldGetStringTrim("SIBIBIACC");
                    }

                    if (!oDbImport.FieldGetStringTrim("SIDUPAACC").Equals(string.Empty))
                    {
                        bill.DutyAndTaxPayerAccountNumber = oDbImport.FieldGetStringTrim("SIDUPAACC");
                    }

                    shipInfo.Billing = bill;
                }
                bool paperlessTradeEnabled = false;
                // Documents are attached only when DOCSEND is true; the constructor opened the
                // document table under the same condition.
                if (oDbImport.FieldGetBool("DOCSEND"))
                {
                    oDbDocImport.GoTop();
                    if (!oDbDocImport.Eof())
                    {
                        List<DocumentImagesDocumentImage> documents = new List<DocumentImagesDocumentImage>();
                        bool firstRecord = true;
                        // Walks all document records until Eof, or until Skip returns false.
                        // Example: records A, B and C with existing files send A as the paperless
                        // trade image and B and C as DocumentImages. For A, DOCTYPE and DOCFORM
                        // are not read.
                        while (!oDbDocImport.Eof())
                        {
                            if (File.Exists(oDbDocImport.FieldGetStringTrim("DOCFILE")))
                            {
                                // The first existing file also sets the local flag that later adds
                                // the WY special service.
                                if (firstRecord)
                                {
                                    shipInfo.PaperlessTradeEnabled = true;
                                    shipInfo.PaperlessTradeEnabledSpecified = true;
                                    shipInfo.PaperlessTradeImage = File.ReadAllBytes(oDbDocImport.FieldGetStringTrim("DOCFILE"));
                                    firstRecord = false;
                                    paperlessTradeEnabled = true;
                                }
                                else
                                {
                                    DocumentImagesDocumentImage document = new DocumentImagesDocumentImage();
                                    // The document type is matched exactly against seven codes,
                                    // and an unknown code is sent as INV.
                                    switch (oDbDocImport.FieldGetStringTrim("DOCTYPE"))
                                    {
                                        case "INV": document.DocumentImageType = DocumentImageType.INV; break;
                                        case "PNV": document.DocumentImageType = DocumentImageType.PNV; break;
                                        case "COO": document.DocumentImageType = DocumentImageType.COO; break;
                                        case "NAF": document.DocumentImageType = DocumentImageType.NAF; break;
                                        case "CIN": document.DocumentImageType = DocumentImageType.CIN; break;
                                        case "DCL": document.DocumentImageType = DocumentImageType.DCL; break;
                                        case "AWB": document.DocumentImageType = DocumentImageType.AWB; break;
                                        default: document.DocumentImageType = DocumentImageType.INV; break;
                                    }
                                    document.DocumentImageTypeSpecified = true;
                                    document.DocumentImage = File.ReadAllBytes(oDbDocImport.FieldGetStringTrim("DOCFILE"));
                                    // The image format is matched exactly against five names, and
                                    // an unknown name is sent as PDF.
                                    switch (oDbDocImport.FieldGetStringTrim("DOCFORM"))
                                    {
                                        case "PDF": document.DocumentImageFormat = DocumentImageFormat.PDF; break;
                                        case "PNG": document.DocumentImageFormat = DocumentImageFormat.PNG; break;
                                        case "TIFF": document.DocumentImageFormat = DocumentImageFormat.TIFF; break;
                                        case "GIF": document.DocumentImageFormat = DocumentImageFormat.GIF; break;
                                        case "JPEG": document.DocumentImageFormat = DocumentImageFormat.JPEG; break;
                                        default: document.DocumentImageFormat = DocumentImageFormat.PDF; break;
                                    }
                                    document.DocumentImageFormatSpecified = true;
                                    documents.Add(document);
                                }
                            }
                            else
                            {
                                // A document file that does not exist aborts the whole booking
                                // before anything is sent. The outer catch records it as -1 with
                                // "File not found: " and the path.
                                throw new Exception("File not found: " + oDbDocImport.FieldGetStringTrim("DOCFILE"));
                            }
                            if (!oDbDocImport.Skip())
                                break;
                        }

                        // DocumentImages is set only when at least one document beyond the first
                        // was added; with a single document, only PaperlessTradeImage is sent.
                        if (documents.Count > 0)
                        {
                            shipInfo.DocumentImages = new DocumentImages();
                            shipInfo.DocumentImages.DocumentImage = documents.ToArray();
                            shipInfo.PaperlessTradeEnabled = true;
                            shipInfo.PaperlessTradeEnabledSpecified = true;
                        }
                    }
                }

                //Service
                List<Service> srvcs = new List<Service>();
                // SISESERVT1 to SISESERVT6 are scanned like the rate request's services. The value
                // is always flagged as specified, and the currency is added only when filled.
                for (int l = 1; l < 7; l++)
                {
                    if (!string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("SISESERVT" + l.ToString())))
                    {
                        Service srvc = new Service();
                        srvc.ServiceType = oDbImport.FieldGetStringTrim("SISESERVT" + l.ToString());
                        srvc.ServiceValue = oDbImport.FieldGetDecimal("SISESERVV" + l.ToString());
                        srvc.ServiceValueSpecified = true;

                        if (!oDbImport.FieldGetStringTrim("SISECURR" + l.ToString()).Equals(string.Empty))
                        {
                            srvc.CurrencyCode = oDbImport.FieldGetStringTrim("SISECURR" + l.ToString());
                        }
                        srvcs.Add(srvc);
                    }
                }
                // With paperless trade in use, a WY service without a value is appended after the
                // numbered services.
                if (paperlessTradeEnabled)
                {
                    Service wyService = new Service();
                    wyService.ServiceType = "WY";
                    srvcs.Add(wyService);
                }

                if (srvcs.Count > 0)
                {
                    shipInfo.SpecialServices = srvcs.ToArray();
                }

                // When SILABLETYP is filled, EPL, LP2, PDF and ZPL are matched exactly and any
                // other value falls back to PDF. When it is empty, no label type is sent.
                if (!oDbImport.FieldGetStringTrim("SILABLETYP").Equals(string.Empty))
                {
                    LabelType lt = LabelType.PDF;
                    if (oDbImport.FieldGetStringTrim("SILABLETYP").Equals("EPL"))
                    {
                        lt = LabelType.EPL;
                    }
                    if (oDbImport.FieldGetStringTrim("SILABLETYP").Equals("LP2"))
                    {
                        lt = LabelType.LP2;
                    }
                    if (oDbImport.FieldGetStringTrim("SILABLETYP").Equals("PDF"))
                    {
                        lt = LabelType.PDF;
                    }
                    if (oDbImport.FieldGetStringTrim("SILABLETYP").Equals("ZPL"))
                    {
                        lt = LabelType.ZPL;
                    }
                    shipInfo.LabelType = lt;
                    shipInfo.LabelTypeSpecified = true;
                }
                //Waybilldocument
                if (oDbImport.FieldGetBool("REQWAYBILL"))
                {
                    LabelOptions lo = new LabelOptions();
                    lo.RequestWaybillDocument = LabelOptionsRequestWaybillDocument.Y;
                    // Copy counts below 2, including 0, choose Item1, and 2 or more choose Item2.
                    // Example: NUMWAYBILL 1 gives Item1, and NUMWAYBILL 5 gives Item2.
                    lo.NumberOfWaybillDocumentCopies = oDbImport.FieldGetInt("NUMWAYBILL") < 2 ? LabelOptionsNumberOfWaybillDocumentCopies.Item1 : LabelOptionsNumberOfWaybillDocumentCopies.Item2;
                    lo.NumberOfWaybillDocumentCopiesSpecified = true;
                    shipInfo.LabelOptions = lo;
                }

                if (!oDbImport.FieldGetStringTrim("SILABLETMP").Equals(string.Empty))
                {
                    shipInfo.LabelTemplate = oDbImport.FieldGetStringTrim("SILABLETMP");
                }

                // One shipment reference with its type is sent, and only when SRREF is filled.
                if (!string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("SRREF")))
                {
                    ShipmentReferences shipmentReferences = new ShipmentReferences();
                    ShipmentReferenceType[] srt = new ShipmentReferenceType[1];
                    ShipmentReferenceType shRef = new ShipmentReferenceType();
                    shRef.ShipmentReference = oDbImport.FieldGetStringTrim("SRREF");
                    shRef.ShipmentReferenceType1 = oDbImport.FieldGetStringTrim("SRREFTYP");
                    srt[0] = shRef;
                    shipmentReferences.ShipmentReference = srt;
                    shipInfo.ShipmentReferences = shipmentReferences;
                }
                request.ShipmentInfo = shipInfo;

                //International part
                //Fill International element
                docTypeRef_InternationDetailType internat = new docTypeRef_InternationDetailType();
                docTypeRef_CommoditiesType commo = new docTypeRef_CommoditiesType();

                if (!oDbImport.FieldGetStringTrim("IDDESCRIPT").Equals(string.Empty))
                {
                    commo.Description = oDbImport.FieldGetStringTrim("IDDESCRIPT");
                }
                // Customs value is sent only when positive; the description only when filled.
                if (oDbImport.FieldGetDecimal("IDCUSTVAL") > 0)
                {
                    commo.CustomsValue = oDbImport.FieldGetDecimal("IDCUSTVAL");
                    commo.CustomsValueSpecified = true;
                }

                internat.Commodities = commo;

                // Content is flagged as specified only when one of the two values matched exactly,
                // so otherwise no content element is sent.
                if (oDbImport.FieldGetStringTrim("IDCONTENT").Trim().Equals("DOCUMENTS"))
                {
                    internat.Content = Content.DOCUMENTS;
                    internat.ContentSpecified = true;
                }
                else if (oDbImport.FieldGetStringTrim("IDCONTENT").Equals("NON_DOCUMENTS"))
                {
                    internat.Content = Content.NON_DOCUMENTS;
                    internat.ContentSpecified = true;
                }
                if (!oDbImport.FieldGetStringTrim("IDEXREF").Equals(string.Empty))
                {
                    internat.ExportReference = oDbImport.FieldGetStringTrim("IDEXREF");
                }




                request.InternationalDetail = internat;

                //Fill Ship element
                docTypeRef_ShipType ship = new docTypeRef_ShipType();

                //Shipper ship
                docTypeRef_ContactInfoType ci = new docTypeRef_ContactInfoType();
                docTypeRef_ContactType ct = new docTypeRef_ContactType();
                // Shipper contact fields, first street line, city, postal code and country are
                // always assigned. Street name, number, extra lines and state code only when
                // filled.
                ct.PersonName = oDbImport.FieldGetStringTrim("SHCOPNAME");
                ct.CompanyName = oDbImport.FieldGetStringTrim("SHCOCONAME");
                ct.PhoneNumber = oDbImport.FieldGetStringTrim("SHCOPHNUM");
                ct.EmailAddress = oDbImport.FieldGetStringTrim("SHCOEMAIL");
                ci.Contact = ct;
                docTypeRef_AddressType addr = new docTypeRef_AddressType();
                addr.StreetLines = oDbImport.FieldGetStringTrim("SHADSLINE");
                if (!oDbImport.FieldGetStringTrim("SHADSNAME").Equals(string.Empty))
                {
                    addr.StreetName = oDbImport.FieldGetStringTrim("SHADSNAME");
                }
                if (!oDbImport.FieldGetStringTrim("SHADSNUM").Equals(string.Empty))
                {
                    addr.StreetNumber = oDbImport.FieldGetStringTrim("SHADSNUM");
                }
                if (!oDbImport.FieldGetStringTrim("SHADSLINE2").Equals(string.Empty))
                {
                    addr.StreetLines2 = oDbImport.FieldGetStringTrim("SHADSLINE2");
                }
                if (!oDbImport.FieldGetStringTrim("SHADSLINE3").Equals(string.Empty))
                {
                    addr.StreetLines3 = oDbImport.FieldGetStringTrim("SHADSLINE3");
                }
                addr.City = oDbImport.FieldGetStringTrim("SHADCITY");
                if (!oDbImport.FieldGetStringTrim("SHADSOPC").Equals(string.Empty))
                {
                    addr.StateOrProvinceCode = oDbImport.FieldGetStringTrim("SHADSOPC");
                }
                addr.PostalCode = oDbImport.FieldGetStringTrim("SHADPCODE");
                addr.CountryCode = oDbImport.FieldGetStringTrim("SHADCCODE");
                ci.Address = addr;
                ship.Shipper = ci;

                //Pickup
                if (!oDbImport.FieldGetStringTrim("PICOPNAME").Equals(string.Empty))
                {
                    docTypeRef_ContactInfoType cip = new docTypeRef_ContactInfoType();
                    docTypeRef_ContactType ctp = new docTypeRef_ContactType();
                    if (!oDbImport.FieldGetStringTrim("PICOPNAME").Equals(string.Empty))
                    {
                        ctp.PersonName = oDbImport.FieldGetStringTrim("PICOPNAME");
                    }
                    ctp.CompanyName = oDbImport.FieldGetStringTrim("PICOCNAME");
                    ctp.PhoneNumber = oDbImport.FieldGetStringTrim("PICOPNUM");
                    ctp.EmailAddress = oDbImport.FieldGetStringTrim("PICOEMAIL");
                    cip.Contact = ctp;
                    docTypeRef_AddressType addrp = new docTypeRef_AddressType();
                    addrp.StreetLines = oDbImport.FieldGetStringTrim("PIADSLINE");
                    if (!oDbImport.FieldGetStringTrim("PIADSNAME").Equals(string.Empty))
                    {
                        addrp.StreetName = oDbImport.FieldGetStringTrim("PIADSNAME");
                    }
                    if (!oDbImport.FieldGetStringTrim("PIADSNUM").Equals(string.Empty))
                    {
                        addrp.StreetNumber = oDbImport.FieldGetStringTrim("PIADSNUM");
                    }
                    if (!oDbImport.FieldGetStringTrim("PIADSLINE2").Equals(string.Empty))
                    {
                        addrp.StreetLines2 = oDbImport.FieldGetStringTrim("PIADSLINE2");
                    }
                    if (!oDbImport.FieldGetStringTrim("PIADSLINE3").Equals(string.Empty))
                    {
                        addrp.StreetLines3 = oDbImport.FieldGetStringTrim("PIADSLINE3");
                    }
                    addrp.City = oDbImport.FieldGetStringTrim("PIADCITY");
                    if (!oDbImport.FieldGetStringTrim("PIADSOPC").Equals(string.Empty))
                    {
                        addrp.StateOrProvinceCode = oDbImport.FieldGetStringTrim("PIADSOPC");
                    }
                    addrp.PostalCode = oDbImport.FieldGetStringTrim("PIADPCODE");
                    addrp.CountryCode = oDbImport.FieldGetStringTrim("PIADCCODE");
                    cip.Address = addrp;
                    ship.Pickup = cip;
                }

                //Recipient
                docTypeRef_ContactInfoType cir = new docTypeRef_ContactInfoType();
                docTypeRef_ContactType ctr = new docTypeRef_ContactType();
                // Recipient person name and e-mail are assigned only when filled. Company name and
                // phone are always assigned.
                if (!oDbImport.FieldGetStringTrim("RECOPNAME").Equals(string.Empty))
                {
                    ctr.PersonName = oDbImport.FieldGetStringTrim("RECOPNAME");
                }
                ctr.CompanyName = oDbImport.FieldGetStringTrim("RECOCNAME");
                ctr.PhoneNumber = oDbImport.FieldGetStringTrim("RECOPNUM");
                if (!oDbImport.FieldGetStringTrim("RECOEMAIL").Equals(string.Empty))
                {
                    ctr.EmailAddress = oDbImport.FieldGetStringTrim("RECOEMAIL");
                }
                cir.Contact = ctr;
                docTypeRef_AddressType addrr = new docTypeRef_AddressType();
                addrr.StreetLines = oDbImport.FieldGetStringTrim("READSLINE");
                if (!oDbImport.FieldGetStringTrim("READSNAME").Equals(string.Empty))
                {
                    addrr.StreetName = oDbImport.FieldGetStringTrim("READSNAME");
                }
                if (!oDbImport.FieldGetStringTrim("READSNUM").Equals(string.Empty))
                {
                    addrr.StreetNumber = oDbImport.FieldGetStringTrim("READSNUM");
                }
                if (!oDbImport.FieldGetStringTrim("READSLINE2").Equals(string.Empty))
                {
                    addrr.StreetLines2 = oDbImport.FieldGetStringTrim("READSLINE2");
                }
                if (!oDbImport.FieldGetStringTrim("READSLINE3").Equals(string.Empty))
                {
                    addrr.StreetLines3 = oDbImport.FieldGetStringTrim("READSLINE3");
                }
                addrr.City = oDbImport.FieldGetStringTrim("READCITY");
                if (!oDbImport.FieldGetStringTrim("READSOPC").Equals(string.Empty))
                {
                    addrr.StateOrProvinceCode = oDbImport.FieldGetStringTrim("READSOPC");
                }
                addrr.PostalCode = oDbImport.FieldGetStringTrim("READPCODE");
                addrr.CountryCode = oDbImport.FieldGetStringTrim("READCCODE");
                cir.Address = addrr;
                ship.Recipient = cir;
                request.Ship = ship;

                //Fill Package element
                docTypeRef_PackagesType package = new docTypeRef_PackagesType();
                int numOfPackages = 0;
                // Here packages are counted by RPNUMMER, not by weight as in the rate request, up
                // to 50. Counting stops at the first number of zero or less. Example: numbers 1,
                // 2, 0 give two packages.
                for (int k = 1; k <= 50; k++)
                {
                    if (oDbImport.FieldGetInt("RPNUMMER" + k.ToString()) <= 0)
                        break;
                    numOfPackages++;
                }
                docTypeRef_RequestedPackagesType[] reqpackage = new docTypeRef_RequestedPackagesType[numOfPackages];
                for (int k = 1; k <= numOfPackages; k++)
                {
                    docTypeRef_RequestedPackagesType reqp = new docTypeRef_RequestedPackagesType();
                    // The package number is sent as text. The insured value is always assigned but
                    // flagged as specified only when positive.
                    reqp.number = oDbImport.FieldGetInt("RPNUMMER" + k.ToString()).ToString();
                    reqp.InsuredValue = oDbImport.FieldGetDecimal("RPINSVAL" + k.ToString());
                    reqp.InsuredValueSpecified = oDbImport.FieldGetDecimal("RPINSVAL" + k.ToString()) > 0;
                    reqp.Weight = oDbImport.FieldGetDecimal("RPWEIGHT" + k.ToString());
                    docTypeRef_DimensionsType dim = new docTypeRef_DimensionsType();
                    dim.Length = oDbImport.FieldGetDecimal("RPLENGTH" + k.ToString());
                    dim.Width = oDbImport.FieldGetDecimal("RPWIDTH" + k.ToString());
                    dim.Height = oDbImport.FieldGetDecimal("RPHEIGHT" + k.ToString());
                    reqp.Dimensions = dim;
                    if (!oDbImport.FieldGetStringTrim("RPCUSTRF" + k.ToString()).Equals(string.Empty))
                    {
                        reqp.CustomerReferences = oDbImport.FieldGetStringTrim("RPCUSTRF" + k.ToString());
                    }
                    reqpackage[k - 1] = reqp;
                }
                package.RequestedPackages = reqpackage;
                request.Packages = package;

                //DangerousGoods
                int goodsCount = 0;
                // Up to three dangerous goods slots, ContId1 to ContId3, are counted first so the
                // array has no gaps.
                if (!string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("ContId1")))
                    goodsCount++;
                if (!string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("ContId2")))
                    goodsCount++;
                if (!string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("ContId3")))
                    goodsCount++;
                if (goodsCount > 0)
                {
                    docTypeRef_DangerousGoods goods = new docTypeRef_DangerousGoods();
                    docTypeRef_Content[] contents = new docTypeRef_Content[goodsCount];
                    int n = 0;
                    // n advances only for filled slots. Example: ContId1 empty, ContId2 and
                    // ContId3 filled puts slot 2 at index 0 and slot 3 at index 1.
                    for (int k = 1; k <= 3; k++)
                    {
                        if (string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("ContId" + k.ToString())))
                            continue;
                        docTypeRef_Content content = new docTypeRef_Content();
                        content.ContentID = oDbImport.FieldGetStringTrim("ContId" + k.ToString());
                        // A positive dry-ice weight takes precedence over the UN code, and is
                        // written with the invariant culture, so 2.5 is sent as "2.5". The UN code
                        // is used only when ContEQ is true and UnCode is filled. Otherwise no item
                        // is set.
                        if (oDbImport.FieldGetDecimal("ContDIW" + k.ToString()) > 0)
                        {
                            content.Item = oDbImport.FieldGetDecimal("ContDIW" + k.ToString()).ToString(CultureInfo.InvariantCulture);
                            content.ItemElementName = ItemChoiceType.DryIceTotalNetWeight;
                        }
                        else if (oDbImport.FieldGetBool("ContEQ" + k.ToString()) && !string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("UnCode" + k.ToString())))
                        {
                            content.Item = oDbImport.FieldGetStringTrim("UnCode" + k.ToString());
                            content.ItemElementName = ItemChoiceType.UNCode;
                        }
                        contents[n] = content;
                        n++;
                    }
                    goods.Content = contents;
                    request.DangerousGoods = goods;
                }

                //ExportDeclaration
                ExportDeclaration ed = new ExportDeclaration();
                // The export declaration is built only when FieldNumber returns a value above zero
                // for EDFAKDATUM.
                if (oDbImport.FieldNumber("EDFAKDATUM") > 0)
                {
                    DateTime val = oDbImport.FieldGetDate("EDFAKDATUM");
                    // An empty date read as DateTime.MinValue leaves InvoiceDateSpecified false,
                    // so no invoice date is sent.
                    if (val != DateTime.MinValue)
                        ed.InvoiceDateSpecified = true;
                    else
                        ed.InvoiceDateSpecified = false;
                    ed.InvoiceDate = val;
                    ed.InvoiceNumber = oDbImport.FieldGetStringTrim("EDFAKNR");

                    List<int> linenumvalids = new List<int>();
                    int linenum = 100;
                    // Slots ELCOMMCO1 to ELCOMMCO99 are all scanned without stopping at gaps. Each
                    // filled slot keeps its own number as the item number. Example: slots 1 and 3
                    // filled give items "1" and "3".
                    for (int k = 1; k < linenum; k++)
                    {
                        if (!string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("ELCOMMCO" + k.ToString())))
                        {
                            linenumvalids.Add(k);
                        }
                    }
                    ExportLineItems items = new ExportLineItems();
                    ExportLineItemType[] its = new ExportLineItemType[linenumvalids.Count];
                    int i = 0;
                    foreach (int linev in linenumvalids)
                    {
                        ExportLineItemType it = new ExportLineItemType();
                        it.ItemNumber = linev.ToString();
                        it.CommodityCode = oDbImport.FieldGetStringTrim("ELCOMMCO" + linev.ToString());
                        // Written with the invariant culture, so 2.5 is sent as "2.5" on a German
                        // system too, like the dry-ice weight above.
                        it.Quantity = oDbImport.FieldGetDecimal("ELQUANT" + linev.ToString()).ToString(CultureInfo.InvariantCulture);
                        // Every line item is sent with pieces as the quantity unit. TaxesPaid
                        // follows the ELTAX logical field.
                        it.QuantityUnitOfMeasurement = QuantityUnitOfMeasurement.PCS;
                        it.ItemDescription = oDbImport.FieldGetStringTrim("ELDESC" + linev.ToString());
                        it.UnitPrice = oDbImport.FieldGetDecimal("ELPRICE" + linev.ToString());
                        it.NetWeight = oDbImport.FieldGetDecimal("ELNET" + linev.ToString());
                        it.GrossWeight = oDbImport.FieldGetDecimal("ELBRT" + linev.ToString());
                        it.ManufacturingCountryCode = oDbImport.FieldGetStringTrim("ELURLAND" + linev.ToString());
                        bool taxPaid = oDbImport.FieldGetBool("ELTAX" + linev.ToString());
                        it.TaxesPaid = taxPaid ? ExportLineItemTypeTaxesPaid.PAID : ExportLineItemTypeTaxesPaid.NOTPAID;
                        its[i] = it;
                        i++;
                    }
                    items.ExportLineItem = its;
                    ed.ExportLineItems = items;
                    // When no commodity code was found, no export declaration is sent, even though
                    // the invoice date and number were read.
                    if (linenumvalids.Count == 0)
                    {
                        request.InternationalDetail.ExportDeclaration = null;
                    }
                    else
                    {
                        request.InternationalDetail.ExportDeclaration = ed;
                    }
                }


                //create Xml file and send
                XmlSerializer s = new XmlSerializer(typeof(docTypeRef_RequestedShipmentType));
                // The booking request is written to dhlShipSend.xml before the call, inside the
                // try.
                XmlWriter w = XmlWriter.Create(uebergabePfad + "dhlShipSend.xml");
                s.Serialize(w, request);


                UsernameToken userToken = new UsernameToken(dhlUser, dhlPasswort, PasswordOption.SendPlainText);
                service.RequestSoapContext.Security.Tokens.Add(userToken);
                // The booking call gets a 30-second timeout, between the 20 seconds of rate, POD
                // and track and the 60 seconds of delete.
                service.Timeout = 30000; //30 sec.

                // These empty arrays are replaced, because the call must assign every out
                // parameter.
                docTypeRef_PackageResultType[] prt = new docTypeRef_PackageResultType[] { };
                docTypeRef_LabelImageType[] lit = new docTypeRef_LabelImageType[] { };
                docTypeRef_WarningType[] wit = new docTypeRef_WarningType[] { };
                docTypeRef_Document[] dcmt = new docTypeRef_Document[] { };
                docTypeRef_TotalNet[] ttlNet = new docTypeRef_TotalNet[] { };
                AdditionalInformation ai = new AdditionalInformation();
                docTypeRef_NotificationType2[] noti = new docTypeRef_NotificationType2[] { };
                Request req = new Request();
                // All results come back as out parameters: notifications, warnings, package
                // results, label images, documents, identification number, dispatch confirmation,
                // further IDs, totals and additional information.
                service.createShipmentRequest("x3", req, cdt, request, out noti, out wit, out prt, out lit, out dcmt, out string ic, out string did, out string rrdi, out ttlNet, out ai);

                XmlSerializer sr = new XmlSerializer(typeof(docTypeRef_NotificationType2));
                XmlWriter wr = XmlWriter.Create(uebergabePfad + "dhlShipReturn.xml");
                // Only the first notification is saved to dhlShipReturn.xml and used for the
                // result code. A non-numeric code throws into the catch.
                sr.Serialize(wr, noti[0]);

                if (int.Parse(noti[0].code) != 0)
                {
                    oDbExport.Append();
                    oDbExport.FieldputString("FEHLERCODE", noti[0].code);
                    oDbExport.FieldputString("FEHLERMESS", noti[0].Message);
                }
                else
                {
                    // On success, a single export record receives everything: code "0", the
                    // package numbers and tracking numbers, the shipment identification and the
                    // label file names.
                    oDbExport.Append();
                    oDbExport.FieldputString("FEHLERCODE", "0");

                    int i = 0;
                    // Results are numbered from 1 in response order, so the first package writes
                    // PNUMMER1 and PTRACKNO1. PNUMMERi is written only when the number is flagged
                    // as specified.
                    foreach (docTypeRef_PackageResultType resptype in prt)
                    {
                        i++;
                        if (resptype.numberSpecified)
                            oDbExport.FieldputDecimal("PNUMMER" + i.ToString(), (decimal)resptype.number);
                        oDbExport.FieldputString("PTRACKNO" + i.ToString(), resptype.TrackingNumber);
                    }
                    oDbExport.FieldputString("SIDNUMBER", ic);
                    // The dispatch confirmation number is written only when the service returned
                    // one.
                    if (did != null)
                        oDbExport.FieldputString("DCONFNUM", did);

                    i = 0;
                    foreach (docTypeRef_LabelImageType label in lit) //Ergibt mehrere Labels
                    {
                        i++;
                        Stream stream = new MemoryStream(label.GraphicImage);
                        // Labels are named DhlShipLabel1.pdf, DhlShipLabel2.pdf and so on with a
                        // .pdf extension regardless of the label type requested. FileMode.Create
                        // overwrites label files from an earlier run.
                        string file = uebergabePfad + "DhlShipLabel" + i.ToString() + ".pdf";
                        oDbExport.FieldputString("FILENAME" + i.ToString(), file);
                        using (Stream outstream = new FileStream(file, FileMode.Create))
                        {
                            // The label bytes are copied from the in-memory stream in 32 KB chunks
                            // until Read returns 0.
                            byte[] buffer = new byte[32768];
                            int read;
                            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                outstream.Write(buffer, 0, read);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure anywhere in building, sending or storing the booking ends here as
                // one -1 record with the exception and inner exception text.
                oDbExport.Append();
                oDbExport.FieldputString("FEHLERCODE", "-1");
                oDbExport.FieldputString("FEHLERMESS", ex.Message + Environment.NewLine + Environment.NewLine + ex.InnerException);
            }
        }


        //Track-Request
        private void GetTrackRequest(gblDHLExpressTrack service)
        {
            // Sends one tracking request for the AWB numbers of all import records. Detail level
            // and piece mode come from the first record, and each record supplies one AWBNR. One
            // export record is appended per AWBInfo returned, carrying status, shipment date and
            // the latest event. A -1 record is appended when the call fails or returns nothing.
            pubTrackingRequest req = new pubTrackingRequest();
            TrackingRequest tracreq = new TrackingRequest();
            req.TrackingRequest = tracreq;

            List<string> awbnrs = new List<string>();
            // Moves to the top again even though the constructor already did, because the loop
            // below must start from the first record.
            oDbImport.GoTop();
            // LEVELDET equal to ALL asks for all checkpoints; any other value, including empty,
            // asks for the last checkpoint only.
            tracreq.LevelOfDetails = oDbImport.FieldGetStringTrim("LEVELDET").Equals("ALL") ? LevelOfDetails.ALL_CHECKPOINTS : LevelOfDetails.LAST_CHECKPOINT;

            if (!string.IsNullOrEmpty(oDbImport.FieldGetStringTrim("PieceEn")))
            {
                // Piece mode is set only for exact B, P or S. Empty or unknown values leave it
                // unassigned.
                if (oDbImport.FieldGetStringTrim("PieceEn") == "B")
                    tracreq.PiecesEnabled = PiecesEnabled.B;
                else if (oDbImport.FieldGetStringTrim("PieceEn") == "P")
                    tracreq.PiecesEnabled = PiecesEnabled.P;
                else if (oDbImport.FieldGetStringTrim("PieceEn") == "S")
                    tracreq.PiecesEnabled = PiecesEnabled.S;
            }

            // Every record up to Eof contributes its AWBNR, including empty ones. Skip returning
            // false also ends the loop. Example: three records give a three-element AWBNumber
            // array.
            while (!oDbImport.Eof())
            {
                awbnrs.Add(oDbImport.FieldGetStringTrim("AWBNR"));

                if (!oDbImport.Skip())
                    break;
            }
            Thread.Sleep(500);//Das wird gebraucht, so lange die selbe Verbindung verwendet wird.

            tracreq.AWBNumber = awbnrs.ToArray();

            Request r = new Request();
            ServiceHeader sh = new ServiceHeader();
            // Converting today to a short date string and parsing it back yields today's date at
            // midnight in the current culture.
            sh.MessageTime = DateTime.Parse(DateTime.Now.ToShortDateString());
            var randStr = System.Guid.NewGuid().ToString().Replace("-", "");
            // The first 30 of the 32 hex characters of a hyphen-free GUID serve as the message
            // reference.
            sh.MessageReference = randStr.Substring(0, Math.Min(30, randStr.Length));
            r.ServiceHeader = sh;
            tracreq.Request = r;

            UsernameToken userToken = new UsernameToken(dhlUser, dhlPasswort, PasswordOption.SendPlainText);
            service.RequestSoapContext.Security.Tokens.Add(userToken);
            service.Timeout = 20000; //20 sec.

            //create Xml file and send
            XmlSerializer s = new XmlSerializer(typeof(pubTrackingRequest));
            // The request is written to dhlTrackSend.xml before the call and outside the try.
            XmlWriter w = XmlWriter.Create(uebergabePfad + "dhlTrackSend.xml");
            s.Serialize(w, req);
            try {
                // The call and all response handling sit in the try, so a missing AWBInfo array or
                // event element ends in a -1 record.
                pubTrackingResponse response = service.trackShipmentRequest(req);

                if (response != null)
                {
                    //save Return xml
                    XmlSerializer sr = new XmlSerializer(typeof(pubTrackingResponse));
                    XmlWriter wr = XmlWriter.Create(uebergabePfad + "dhlTrackReturn.xml");
                    sr.Serialize(wr, response);
                    wr.Close();

                    foreach (AWBInfo info in response.TrackingResponse.AWBInfo)
                    {
                        oDbExport.Append();
                        // Each record starts with code "1". It stays that way only when the AWB
                        // has no status. Example: an unknown AWB without status keeps code "1" and
                        // only its number.
                        oDbExport.FieldputString("FEHLERCODE", "1");
                        oDbExport.FieldputString("AWBNUMBER", info.AWBNumber);
                        if (info.Status != null)
                        {
                            oDbExport.FieldputString("STATUS", info.Status.ActionStatus);
                            if (info.Status.Condition != null)
                            {
                                // A returned condition takes precedence: its first code and data
                                // overwrite FEHLERCODE and FEHLERMESS, and shipment data is
                                // skipped.
                                oDbExport.FieldputString("FEHLERCODE", info.Status.Condition[0].ConditionCode);
                                oDbExport.FieldputString("FEHLERMESS", info.Status.Condition[0].ConditionData);
                            }
                            else if (info.ShipmentInfo != null)
                            {
                                oDbExport.FieldputString("FEHLERCODE", "0");
                                // Ship date and time are stored separately with the current
                                // culture's short date and time formats.
                                oDbExport.FieldputString("SHIPTIMED", info.ShipmentInfo.ShipmentDate.ToShortDateString());
                                oDbExport.FieldputString("SHIPTIMET", info.ShipmentInfo.ShipmentDate.ToShortTimeString());

                                // The first event of the first piece is written first, and only
                                // when all levels of the chain are present.
                                if (info.Pieces != null && info.Pieces.PieceInfo != null &&
                                    info.Pieces.PieceInfo.Length != 0 &&
                                    info.Pieces.PieceInfo[0].PieceEvent != null &&
                                    info.Pieces.PieceInfo[0].PieceEvent.Length != 0)
                                {
                                    oDbExport.FieldputString("FEHLERCODE", "0");
                                    oDbExport.FieldputString("EVTYPE", info.Pieces.PieceInfo[0].PieceEvent[0].ServiceEvent.EventCode);
                                    oDbExport.FieldputString("EVDESC", info.Pieces.PieceInfo[0].PieceEvent[0].ServiceEvent.Description);
                                    oDbExport.FieldputString("DELTIMED", info.Pieces.PieceInfo[0].PieceEvent[0].Date.ToShortDateString());
                                    oDbExport.FieldputString("DELTIMET", info.Pieces.PieceInfo[0].PieceEvent[0].Time.ToShortTimeString());
                                    oDbExport.FieldputString("DVSIGNNAME", info.Pieces.PieceInfo[0].PieceEvent[0].Signatory);
                                    if (info.Pieces.PieceInfo[0].PieceEvent[0].ServiceArea != null)
                                    {
                                        oDbExport.FieldputString("SAC_CODE", info.Pieces.PieceInfo[0].PieceEvent[0].ServiceArea.ServiceAreaCode);
                                        oDbExport.FieldputString("SAC_DESC", info.Pieces.PieceInfo[0].PieceEvent[0].ServiceArea.Description);
                                    }
                                }

                                //set possible second event
                                if (info.ShipmentInfo.ShipmentEvent != null && info.ShipmentInfo.ShipmentEvent.Length != 0)
                                {
                                    oDbExport.FieldputString("FEHLERCODE", "0");
                                    oDbExport.FieldputString("EVTYPE", info.ShipmentInfo.ShipmentEvent[0].ServiceEvent.EventCode);
                                    oDbExport.FieldputString("EVDESC", info.ShipmentInfo.ShipmentEvent[0].ServiceEvent.Description);
                                    oDbExport.FieldputString("DELTIMED", info.ShipmentInfo.ShipmentEvent[0].Date.ToShortDateString());
                                    oDbExport.FieldputString("DELTIMET", info.ShipmentInfo.ShipmentEvent[0].Time.ToShortTimeString());
                                    oDbExport.FieldputString("DVSIGNNAME", info.ShipmentInfo.ShipmentEvent[0].Signatory);
                                    if (info.ShipmentInfo.ShipmentEvent[0].ServiceArea != null)
                                    {
                                        oDbExport.FieldputString("SAC_CODE", info.ShipmentInfo.ShipmentEvent[0].ServiceArea.ServiceAreaCode);
                                        oDbExport.FieldputString("SAC_DESC", info.ShipmentInfo.ShipmentEvent[0].ServiceArea.Description);
                                    }
                                    if (info.ShipmentInfo.ShipmentEvent[0].EventRemarks != null)
                                    {
                                        // Further details and next steps are stored only when the
                                        // service supplied them.
                                        if (info.ShipmentInfo.ShipmentEvent[0].EventRemarks.FurtherDetails != null)
                                            oDbExport.FieldputString("FUR_DETAIL", info.ShipmentInfo.ShipmentEvent[0].EventRemarks.FurtherDetails);
                                        if (info.ShipmentInfo.ShipmentEvent[0].EventRemarks.NextSteps != null)
                                            oDbExport.FieldputString("NEXTSTEPS", info.ShipmentInfo.ShipmentEvent[0].EventRemarks.NextSteps);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A null response becomes a -1 record with "Keine Rückgabe!" instead of a
                    // record per AWB.
                    oDbExport.Append();
                    oDbExport.FieldputString("FEHLERCODE", "-1");
                    oDbExport.FieldputString("FEHLERMESS", "Keine Rückgabe!");
                }
            }
            catch (Exception ex)
            {
                oDbExport.Append();
                oDbExport.FieldputString("FEHLERCODE", "-1");
                // Errors go into one -1 record in total, not one per AWB number, carrying the
                // exception and inner exception text.
                oDbExport.FieldputString("FEHLERMESS", ex.Message + Environment.NewLine + Environment.NewLine + ex.InnerException);
            }
        }
    }
}
