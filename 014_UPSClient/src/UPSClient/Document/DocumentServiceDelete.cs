/*
 * Deletes one document from the UPS paperless-document service and records the outcome in an
 * Advantage export table. The shipper number and document ID come from the first row of the import
 * table. The constructor opens a local ADS connection on uebergabePfad and builds the
 * DeleteRequest with the UPS security header and proxy settings. It saves request and response as
 * DeleteRequestSend.xml and DeleteRequestReturn.xml and writes status and alerts to one appended
 * export row. If an exception occurs, it appends an ERRMESS row instead.
 */
using System;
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
    class DocumentServiceDelete
    {
        /// <summary>
        /// uebergabePfad is concatenated directly with importDatei and exportDatei, so it must end
        /// with a path separator. An empty proxyAdresse or proxyUser selects the system proxy or
        /// default credentials.
        /// </summary>
        public DocumentServiceDelete(string url, string uebergabePfad, string importDatei, string exportDatei, string accessLicenseNumber, string upsUsername, string upsPassword, string proxyAdresse, string proxyUser, string proxyPw)
        {
            SplashFenster t = new SplashFenster();
            t.Text = "Cyvavo Informatik UPS Document Delete WebService";
            t.Show();
            // DoEvents lets the splash window paint before the blocking work on the UI thread
            // begins.
            Application.DoEvents();
            string sqlConnectionString = "Data Source =" + uebergabePfad + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";

            var connection = new AdsConnection();
            connection.ConnectionString = sqlConnectionString;
            connection.Open();
            AdsDbServer ssa = new CyvavoLib.AdsDbServer(uebergabePfad + importDatei, connection);
            // Only the first row is used, so each run deletes a single document.
            ssa.GoTop();

            PaperlessDocumentAPIService paperlessdocument = new PaperlessDocumentAPIService();
            DeleteRequest deleterequest;
            deleterequest = new DeleteRequest();
            RequestType RequestWebService = new RequestType();
            RequestWebService.RequestOption = new String[] { " " };
            TransactionReferenceType transactionreference = new TransactionReferenceType();
            transactionreference.CustomerContext = ssa.FieldGetStringTrim("CustCont");
            RequestWebService.TransactionReference = transactionreference;
            deleterequest.Request = RequestWebService;

            deleterequest.ShipperNumber = ssa.FieldGetStringTrim("ShipperNr");
            // A single DocId column is read here, unlike the numbered DocId1 to DocId13 columns
            // used by the push request.
            deleterequest.DocumentID = ssa.FieldGetStringTrim("DocId");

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
            // With an explicit address, WebProxy's second argument true bypasses the proxy for
            // local addresses.
            paperlessdocument.Proxy = proxyAdresse.Equals(string.Empty) ? WebRequest.GetSystemWebProxy() : (IWebProxy)new WebProxy(proxyAdresse, true);
            paperlessdocument.Proxy.Credentials = proxyUser.Equals(string.Empty) ? CredentialCache.DefaultCredentials : (ICredentials)new NetworkCredential(proxyUser, proxyPw);
            paperlessdocument.Url = url;
            AdsDbServer sda = new CyvavoLib.AdsDbServer(uebergabePfad + exportDatei, connection);
            try
            {
                System.Xml.Serialization.XmlSerializer writerReq = new System.Xml.Serialization.XmlSerializer(typeof(PaperlessDocumentReference.DeleteRequest));
                XmlWriterSettings settingsReq = new XmlWriterSettings();
                settingsReq.Indent = true;
                // The request is logged before the call, so it survives a failed delete.
                XmlWriter WriteReq = XmlWriter.Create(uebergabePfad + "DeleteRequestSend.xml");
                writerReq.Serialize(WriteReq, deleterequest);
                WriteReq.Close();
                DeleteResponse documentresponse = paperlessdocument.ProcessDeleting(deleterequest);
                System.Xml.Serialization.XmlSerializer writerRes = new System.Xml.Serialization.XmlSerializer(typeof(PaperlessDocumentReference.DeleteResponse));
                WriteReq = XmlWriter.Create(uebergabePfad + "DeleteRequestReturn.xml");
                writerRes.Serialize(WriteReq, documentresponse);
                WriteReq.Close();
                //Return Code
                sda.Append();
                // Response and ResponseStatus are dereferenced without checks. A response lacking
                // either throws after the row was appended, and the generic handler then adds a
                // second row with only ERRMESS.
                sda.FieldputString("StatusCode", documentresponse.Response.ResponseStatus.Code);
                // Return Description
                sda.FieldputString("StatusDesc", documentresponse.Response.ResponseStatus.Description);
                //Alert Code and Description
                if ((documentresponse.Response.Alert != null) && (documentresponse.Response.Alert.Length > 0))
                {
                    // Alert columns are numbered from 1 and filled on the same row as the status.
                    int i = 1;
                    foreach (CodeDescriptionType alert in documentresponse.Response.Alert)
                    {
                        sda.FieldputString("AlterCode" + i, alert.Code);
                        sda.FieldputString("AlterDesc" + i, alert.Description);

                        i++;
                    }
                }
            }
            catch (SoapException se)
            {
                ErrorHandler error = new ErrorHandler(se, uebergabePfad);
                sda.Append();
                // When the SOAP fault has a Detail element its InnerText is stored, otherwise the
                // exception message.
                sda.FieldputString("ERRMESS", se.Detail != null ? se.Detail.InnerText : se.Message);

            }
            catch (Exception e)
            {
                ErrorHandler error = new ErrorHandler(e, uebergabePfad);
                sda.Append();
                sda.FieldputString("ERRMESS", e.Message);
            }
            // The tables and the connection are closed after the try/catch, whichever path ran.
            ssa.Close();
            sda.Close();
            connection.Close();
        }
    }
}
