/*
 * Uploads user-created document files to the UPS paperless-document service and records the result
 * in an Advantage export table. Each row of the import table names one file inside uebergabePfad.
 * That row becomes a UserCreatedForm carrying the file's bytes, one document type and a
 * three-character format. All forms go out in one UploadRequest whose customer context and shipper
 * number come from the first row. The response's status, alerts and returned document IDs are
 * written to the export table, and request and response are also saved as XML files. Any exception
 * during the call becomes an ERRMESS row instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using UPSClient.PaperlessDocumentReference;
using System.Net;
using Advantage.Data.Provider;
using CyvavoLib;
using System.Web.Services.Protocols;

namespace UPSClient.Document
{
    class DocumentService
    {
        /// <summary>
        /// uebergabePfad is prefixed directly to table and file names, so it must end with a path
        /// separator. An empty proxyAdresse or proxyUser falls back to the system proxy and default
        /// credentials.
        /// </summary>
        public DocumentService(string url, string uebergabePfad, string importDatei, string exportDatei, string accessLicenseNumber, string upsUsername, string upsPassword, string proxyAdresse, string proxyUser, string proxyPw)
        {
            SplashFenster t = new SplashFenster();
            t.Text = "Cyvavo Informatik UPS Document WebService";
            t.Show();
            Application.DoEvents();
            string sqlConnectionString = "Data Source =" + uebergabePfad + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";

            var connection = new AdsConnection();
            connection.ConnectionString = sqlConnectionString;
            connection.Open();
            AdsDbServer ssa = new CyvavoLib.AdsDbServer(uebergabePfad + importDatei, connection);
            // The header fields just below are read while the cursor is still on the first row,
            // before the loop moves it.
            ssa.GoTop();

            PaperlessDocumentAPIService paperlessdocument = new PaperlessDocumentAPIService();
            UploadRequest uploadrequest;
            uploadrequest = new UploadRequest();
            RequestType RequestWebService = new RequestType();
            RequestWebService.RequestOption = new String[] { " " };
            TransactionReferenceType transactionreference = new TransactionReferenceType();
            transactionreference.CustomerContext = ssa.FieldGetStringTrim("CustCont");
            RequestWebService.TransactionReference = transactionreference;
            uploadrequest.Request = RequestWebService;

            uploadrequest.ShipperNumber = ssa.FieldGetStringTrim("ShipperNr");

            //Für jede Datei neues UserCreatedForm Objekt erstellen
            List<UserCreatedForm> usercreateforms = new List<UserCreatedForm>();

            //Schleife, Daten einlesen, solang es Folgesätze gibt
            while (!ssa.Eof())
            {
                // Each import row yields one form. Its format is the last three characters of the
                // trimmed file name, so "invoice.pdf" gives "pdf". A name shorter than three
                // characters makes Substring throw, and because this runs before the try block the
                // exception is not caught in this constructor.
                UserCreatedForm usercreateform = new UserCreatedForm();
                //Dateinamen einlesen
                usercreateform.UserCreatedFormFileName = ssa.FieldGetStringTrim("FileName");
                //Format auslesen
                usercreateform.UserCreatedFormFileFormat = ssa.FieldGetStringTrim("FileName").Substring(ssa.FieldGetStringTrim("FileName").Length - 3, 3);
                // Each form carries exactly one document type, taken from the row's Doctype
                // column.
                List<string> doctypes = new List<string>();
                doctypes.Add(ssa.FieldGetStringTrim("Doctype"));
                usercreateform.UserCreatedFormDocumentType = doctypes.ToArray();
                // The whole file is read into memory from uebergabePfad plus the file name. A
                // missing file throws outside the try block, so no export row is written for it.
                usercreateform.UserCreatedFormFile = File.ReadAllBytes(uebergabePfad + ssa.FieldGetStringTrim("FileName"));
                usercreateforms.Add(usercreateform);
                // The loop ends at Eof() or when Skip() returns false. If Eof() is already true
                // after GoTop, no form is built and the request carries an empty array.
                if (ssa.Skip() == false)
                {
                    break;
                }
            }


            //Uploadrequest mit allen Userforms befüllen
            uploadrequest.UserCreatedForm = usercreateforms.ToArray();

            UPSSecurity upss = new UPSSecurity();
            UPSSecurityServiceAccessToken upssSvcAccessToken = new UPSSecurityServiceAccessToken();
            upssSvcAccessToken.AccessLicenseNumber = accessLicenseNumber;
            upss.ServiceAccessToken = upssSvcAccessToken;
            UPSSecurityUsernameToken upssUsrNameToken = new UPSSecurityUsernameToken();
            upssUsrNameToken.Username = upsUsername;
            upssUsrNameToken.Password = upsPassword;
            upss.UsernameToken = upssUsrNameToken;
            paperlessdocument.UPSSecurityValue = upss;
            paperlessdocument.Credentials = CredentialCache.DefaultCredentials;
            paperlessdocument.Proxy = proxyAdresse.Equals(string.Empty) ? WebRequest.GetSystemWebProxy() : (IWebProxy)new WebProxy(proxyAdresse, true);
            paperlessdocument.Proxy.Credentials = proxyUser.Equals(string.Empty) ? CredentialCache.DefaultCredentials : (ICredentials)new NetworkCredential(proxyUser, proxyPw);
            paperlessdocument.Url = url;
            AdsDbServer sda = new CyvavoLib.AdsDbServer(uebergabePfad + exportDatei, connection);
            try
            {
                System.Xml.Serialization.XmlSerializer writerReq = new System.Xml.Serialization.XmlSerializer(typeof(PaperlessDocumentReference.UploadRequest));
                XmlWriterSettings settingsReq = new XmlWriterSettings();
                settingsReq.Indent = true;
                // UploadRequestSend.xml is written before the call and includes every file's
                // content, which XmlSerializer encodes as base64.
                XmlWriter WriteReq = XmlWriter.Create(uebergabePfad + "UploadRequestSend.xml");
                writerReq.Serialize(WriteReq, uploadrequest);
                WriteReq.Close();

                UploadResponse documentresponse = paperlessdocument.ProcessUploading(uploadrequest);
                System.Xml.Serialization.XmlSerializer writerReq2 = new System.Xml.Serialization.XmlSerializer(typeof(PaperlessDocumentReference.UploadResponse));
                WriteReq = XmlWriter.Create(uebergabePfad + "UploadRequestReturn.xml");
                writerReq2.Serialize(WriteReq, documentresponse);
                WriteReq.Close();
                //Return Code
                sda.Append();
                sda.FieldputString("StatusCode", documentresponse.Response.ResponseStatus.Code);
                // Return Description
                sda.FieldputString("StatusDesc", documentresponse.Response.ResponseStatus.Description);
                //Alert Code and Description
                if ((documentresponse.Response.Alert != null) && (documentresponse.Response.Alert.Length > 0))
                {
                    // Alerts are numbered from 1 (AlterCode1/AlterDesc1, ...) and all go on the
                    // same row as the status code.
                    int i = 1;
                    foreach (CodeDescriptionType alert in documentresponse.Response.Alert)
                    {
                        sda.FieldputString("AlterCode" + i , alert.Code);
                        sda.FieldputString("AlterDesc" + i, alert.Description);

                        i++;
                    }
                }
                //Document Ids
                if ((documentresponse.FormsHistoryDocumentID != null) && (documentresponse.FormsHistoryDocumentID.Length > 0))
                {
                    // Each ID goes into DocumentId on the current row, and a new row is appended
                    // only while more IDs remain. The first ID therefore shares the status row.
                    // Three IDs give three rows, with the second and third holding only
                    // DocumentId.
                    int i = 0;
                    foreach (string documentid in documentresponse.FormsHistoryDocumentID)
                    {
                        i++;
                        sda.FieldputString("DocumentId", documentid);
                        if(i < documentresponse.FormsHistoryDocumentID.Length)
                        {
                            sda.Append();
                        }
                    }
                }



            }
            catch (SoapException se)
            {
                // A fresh row is appended for the error, so a failure after the status row was
                // written leaves two rows. The SOAP Detail text is preferred when present.
                ErrorHandler error = new ErrorHandler(se, uebergabePfad);
                sda.Append();
                sda.FieldputString("ERRMESS", se.Detail != null ? se.Detail.InnerText : se.Message);

            }
            catch (Exception e)
            {
                ErrorHandler error = new ErrorHandler(e, uebergabePfad);
                sda.Append();
                sda.FieldputString("ERRMESS", e.Message);
            }
            // The tables and the connection are closed after the try/catch on both the success and
            // the error path.
            ssa.Close();
            sda.Close();
            connection.Close();
        }
    }
}
