/*
 * Builds one UPS paperless-document push request from the first row of an Advantage import table,
 * sends it through PaperlessDocumentAPIService and records the outcome in an export table in the
 * same directory. The constructor does all the work in a fixed order. It shows a splash window,
 * opens a local ADS connection on uebergabePfad and fills the request from named columns. It then
 * attaches the UPS security header and proxy settings and saves request and response as XML files
 * beside the tables. Finally it appends status or error fields to the export table and closes both
 * tables and the connection.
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
    class DocumentPushService
    {
        public DocumentPushService(string url, string uebergabePfad, string importDatei, string exportDatei, string accessLicenseNumber, string upsUsername, string upsPassword, string proxyAdresse, string proxyUser, string proxyPw)
        {
            SplashFenster t = new SplashFenster();
            t.Text = "Cyvavo Informatik UPS Document Push WebService";
            t.Show();
            // DoEvents lets the splash window paint before the blocking database and web-service
            // work starts on the UI thread.
            Application.DoEvents();
            // Data Source names the directory, not a file. The import and export tables are later
            // opened by full path on this same local, CDX-indexed connection.
            string sqlConnectionString = "Data Source =" + uebergabePfad + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";

            var connection = new AdsConnection();
            connection.ConnectionString = sqlConnectionString;
            connection.Open();
            AdsDbServer ssa = new CyvavoLib.AdsDbServer(uebergabePfad + importDatei, connection);
            // Only the row at the top is read, because nothing in this constructor moves ssa
            // further, so further import rows have no effect.
            ssa.GoTop();

            PaperlessDocumentAPIService paperlessdocument = new PaperlessDocumentReference.PaperlessDocumentAPIService();
            PaperlessDocumentReference.PushToImageRepositoryRequest pushtoimagerepositoryrequest;
            pushtoimagerepositoryrequest = new PaperlessDocumentReference.PushToImageRepositoryRequest();
            PaperlessDocumentReference.RequestType RequestWebService = new PaperlessDocumentReference.RequestType();
            RequestWebService.RequestOption = new String[] { " " };
            PaperlessDocumentReference.TransactionReferenceType transactionreference = new PaperlessDocumentReference.TransactionReferenceType();
            transactionreference.CustomerContext = ssa.FieldGetStringTrim("CustCont");
            RequestWebService.TransactionReference = transactionreference;
            pushtoimagerepositoryrequest.Request = RequestWebService;

            pushtoimagerepositoryrequest.ShipperNumber = ssa.FieldGetStringTrim("ShipperNr");
            pushtoimagerepositoryrequest.ShipmentType = ssa.FieldGetStringTrim("SHIPTYPE");

            //If request is for create shipment, set PRQ tracking number. You must set ‘2’ for PRQNumber to get tracking number from ERS.
            if (ssa.FieldGetStringTrim("SHIPTYPE") == "2")
            {
                pushtoimagerepositoryrequest.PRQConfirmationNumber = ssa.FieldGetStringTrim("PRQCONFNR");
            }

            List<String> documentids = new List<string>();
            // Columns DocId1 through DocId13 are checked (i runs 1 to 13) and empty ones are
            // skipped, so the array is compacted: DocId1="A", DocId2="", DocId3="B" gives
            // ["A","B"].
            for (int i = 1; i < 14; i++)
            {
                if (!String.IsNullOrEmpty(ssa.FieldGetStringTrim("DocId" + i)))
                {
                    documentids.Add(ssa.FieldGetStringTrim("DocId" + i));
                }
            }
            pushtoimagerepositoryrequest.FormsHistoryDocumentID = documentids.ToArray();

            pushtoimagerepositoryrequest.ShipmentIdentifier = ssa.FieldGetStringTrim("SHIPIDENT");
            // Type "1" adds the ship date and tracking numbers, while type "2" only got the PRQ
            // number above; any other value sends neither.
            if (ssa.FieldGetStringTrim("SHIPTYPE") == "1")
            {
                pushtoimagerepositoryrequest.ShipmentDateAndTime = ssa.FieldGetStringTrim("SHIPDATE");
                List<String> tracknrs = new List<string>();
                // Unlike the document IDs, TRACKNR1 to TRACKNR5 are added even when empty, so the
                // array always has exactly five entries.
                for (int i = 1; i < 6; i++)
                {
                    tracknrs.Add(ssa.FieldGetStringTrim("TRACKNR" + i));
                }
                pushtoimagerepositoryrequest.TrackingNumber = tracknrs.ToArray();
            }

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
            // With an address given, WebProxy's second argument true bypasses the proxy for local
            // addresses. The proxy credentials fall back to the default credentials when proxyUser
            // is empty.
            paperlessdocument.Proxy = proxyAdresse.Equals(string.Empty) ? WebRequest.GetSystemWebProxy() : (IWebProxy)new WebProxy(proxyAdresse, true);
            paperlessdocument.Proxy.Credentials = proxyUser.Equals(string.Empty) ? CredentialCache.DefaultCredentials : (ICredentials)new NetworkCredential(proxyUser, proxyPw);
            paperlessdocument.Url = url;
            AdsDbServer sda = new CyvavoLib.AdsDbServer(uebergabePfad + exportDatei, connection);
            try
            {
                System.Xml.Serialization.XmlSerializer writerReq = new System.Xml.Serialization.XmlSerializer(typeof(PaperlessDocumentReference.PushToImageRepositoryRequest));
                XmlWriterSettings settingsReq = new XmlWriterSettings();
                settingsReq.Indent = true;
                // The request is serialized to PushRequestSend.xml before the call and the
                // response to PushRequestReturn.xml after it, both inside uebergabePfad.
                XmlWriter WriteReq = XmlWriter.Create(uebergabePfad + "PushRequestSend.xml");
                writerReq.Serialize(WriteReq, pushtoimagerepositoryrequest);
                WriteReq.Close();

                PushToImageRepositoryResponse documentresponse = paperlessdocument.ProcessPushToImageRepository(pushtoimagerepositoryrequest);
                System.Xml.Serialization.XmlSerializer writerRes = new System.Xml.Serialization.XmlSerializer(typeof(PaperlessDocumentReference.PushToImageRepositoryResponse));
                WriteReq = XmlWriter.Create(uebergabePfad + "PushRequestReturn.xml");
                writerRes.Serialize(WriteReq, documentresponse);
                WriteReq.Close();
                //Return Code
                sda.Append();
                sda.FieldputString("StatusCode", documentresponse.Response.ResponseStatus.Code);
                // Return Description
                sda.FieldputString("StatusDesc", documentresponse.Response.ResponseStatus.Description);
                //Alert Code and Description
                if ((documentresponse.Response.Alert != null) && (documentresponse.Response.Alert.Length > 0))
                {
                    // Alerts go to numbered columns starting at 1 (AlterCode1/AlterDesc1,
                    // AlterCode2/AlterDesc2, and so on), all on the single row appended for the
                    // status.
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
                // A fresh export row is appended here. An exception raised after the status row
                // was appended therefore leaves a second row holding only ERRMESS. When the fault
                // has a Detail element its InnerText is stored, otherwise the exception message.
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
            // The tables and the connection are closed after the try/catch, whether the call
            // succeeded or one of the handlers ran.
            ssa.Close();
            sda.Close();
            connection.Close();
        }
    }
}
