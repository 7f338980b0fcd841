/*
 * Queries the pending pickups for an account. The constructor reads the transaction context,
 * pickup type and account number from the first record of the import table and sends them as a
 * PickupPendingStatusRequest through the SOAP proxy. It then appends one export record with the
 * status, up to eight alerts, the transaction reference and up to four pending pickups. The
 * request and the response are also written as XML files into the exchange folder. If any
 * exception occurs, an ErrorHandler is created and a record holding only ERRMESS is appended
 * instead.
 */
using Advantage.Data.Provider;
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml.Serialization;
using CyvavoLib;
using UPSClient.PickupWebReference;

namespace UPSClient.Pickup
{
    class PickupPendingStatus
    {
        /// <summary>
        /// uebergabePfad must end with a path separator for the file concatenations to work;
        /// proxyAdresse and proxyUser must not be null, because Equals is called on them.
        /// </summary>
        public PickupPendingStatus(String url, String uebergabePfad, String importDatei, String exportDatei, String accessLicenseNumber, String upsUsername, String upsPassword, String proxyAdresse, String proxyUser, String proxyPw)
        {
            // Statusfenster anzeigen
            SplashFenster fSplash = new SplashFenster();
            fSplash.Text = "Cyvavo Informatik UPS WebService";
            fSplash.Show();
            // DoEvents lets the splash window paint before the blocking database and network work
            // starts.
            Application.DoEvents();
            
            //Input-Datei Pfad setzen
            AdsConnection oAdsConnection = new AdsConnection();
            // The folder itself is the data source, and the tables are opened from it by a local
            // server.
            oAdsConnection.ConnectionString = "Data Source =" + uebergabePfad
            + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
            oAdsConnection.Open();
            AdsDbServer oAdsDbServerSendung = new AdsDbServer(uebergabePfad + importDatei, oAdsConnection);
            // Every field below is read from this first record.
            oAdsDbServerSendung.GoTop();

            UPSClient.PickupWebReference.PickupService UPSWebService = new UPSClient.PickupWebReference.PickupService();

            //Request aufbauen
            UPSClient.PickupWebReference.PickupPendingStatusRequest MyWSRequest = new UPSClient.PickupWebReference.PickupPendingStatusRequest();
            UPSClient.PickupWebReference.RequestType MyRequest = new UPSClient.PickupWebReference.RequestType();
            // A single-space RequestOption keeps the element present without a real option value.
            MyRequest.RequestOption = new String[] { " " };
            UPSClient.PickupWebReference.TransactionReferenceType MyTransactionReference = new UPSClient.PickupWebReference.TransactionReferenceType();
            MyTransactionReference.CustomerContext = oAdsDbServerSendung.FieldGetStringTrim("RETRCC");
            MyRequest.TransactionReference = MyTransactionReference;
            MyWSRequest.Request = MyRequest;
            // Besides the transaction context, only the pickup type from REPT and the account
            // number from REAN go into the query.
            MyWSRequest.PickupType = oAdsDbServerSendung.FieldGetStringTrim("REPT");
            MyWSRequest.AccountNumber = oAdsDbServerSendung.FieldGetStringTrim("REAN");

            //WS- Setzen URL und Zugangsisdaten
            UPSWebService.UPSSecurityValue = new UPSClient.PickupWebReference.UPSSecurity();
            UPSWebService.UPSSecurityValue.ServiceAccessToken = new UPSClient.PickupWebReference.UPSSecurityServiceAccessToken();
            UPSWebService.UPSSecurityValue.ServiceAccessToken.AccessLicenseNumber = accessLicenseNumber;
            UPSWebService.UPSSecurityValue.UsernameToken = new UPSClient.PickupWebReference.UPSSecurityUsernameToken();
            UPSWebService.UPSSecurityValue.UsernameToken.Username = upsUsername;
            UPSWebService.UPSSecurityValue.UsernameToken.Password = upsPassword;
            UPSWebService.Credentials = CredentialCache.DefaultCredentials;
            // An empty proxy address selects the system proxy; an empty proxy user selects the
            // default credentials of the process.
            UPSWebService.Proxy = (proxyAdresse.Equals("") ? WebRequest.GetSystemWebProxy() : new WebProxy(proxyAdresse, true));
            UPSWebService.Proxy.Credentials = (proxyUser.Equals("") ? CredentialCache.DefaultCredentials : new NetworkCredential(proxyUser, proxyPw));
            UPSWebService.Url = url;

            //Input Datei für Access
            AdsDbServer oAdsDbServer = new AdsDbServer(uebergabePfad + exportDatei, oAdsConnection);
            try
            {
                //NOTE- for debugging purposes only
                //Request serialisieren
                XmlSerializer serializerRequest = new XmlSerializer(typeof(UPSClient.PickupWebReference.PickupPendingStatusRequest));

                System.Xml.XmlWriterSettings xmlSettings = new System.Xml.XmlWriterSettings();
                xmlSettings.Indent = true;

                System.Xml.XmlWriter xmlWriter;
                // The file name is fixed, so each run overwrites the previous request file.
                xmlWriter = System.Xml.XmlWriter.Create(uebergabePfad + "PickupPendingStatusRequestSend.xml");

                serializerRequest.Serialize(xmlWriter, MyWSRequest);
                xmlWriter.Close();

                // This is a blocking SOAP call; a service fault arrives as SoapException, while
                // other failures reach the general catch.
                UPSClient.PickupWebReference.PickupPendingStatusResponse MyWSResponse = UPSWebService.ProcessPickupPendingStatus(MyWSRequest);

                //Response serialisieren
                XmlSerializer serializer = new XmlSerializer(typeof(UPSClient.PickupWebReference.PickupPendingStatusResponse));

                xmlWriter = System.Xml.XmlWriter.Create(uebergabePfad + "PickupPendingStatusRequestReturn.xml");

                serializer.Serialize(xmlWriter, MyWSResponse);
                xmlWriter.Close();

                if (MyWSResponse != null)
                {
                    // Append adds an empty record, and each field below is written only when its
                    // response value is not null.
                    oAdsDbServer.Append();
                    //Response-Status
                    if (MyWSResponse.Response != null)
                    {
                        if (MyWSResponse.Response.ResponseStatus != null)
                        {
                            if (MyWSResponse.Response.ResponseStatus.Code != null) oAdsDbServer.FieldputString("RERSC", MyWSResponse.Response.ResponseStatus.Code);
                            if (MyWSResponse.Response.ResponseStatus.Description != null) oAdsDbServer.FieldputString("RERSD", MyWSResponse.Response.ResponseStatus.Description);
                        }
                        //Response-Alert
                        if ((MyWSResponse.Response.Alert != null) && (MyWSResponse.Response.Alert.Length > 0))
                        {
                            // At most eight alerts are stored, with suffixes 1 to 8.
                            for (int i = 0; i < Math.Min(MyWSResponse.Response.Alert.Length, 8); i++)
                            {
                                if (MyWSResponse.Response.Alert[i].Code != null) oAdsDbServer.FieldputString("REALCO" + (i + 1), MyWSResponse.Response.Alert[i].Code);
                                if (MyWSResponse.Response.Alert[i].Description != null) oAdsDbServer.FieldputString("REALDE" + (i + 1), MyWSResponse.Response.Alert[i].Description);
                            }
                        }
                        //Response-TransactionReference
                        if ((MyWSResponse.Response.TransactionReference != null) && ((MyWSResponse.Response.TransactionReference.CustomerContext != null)))
                            oAdsDbServer.FieldputString("RETRCC", MyWSResponse.Response.TransactionReference.CustomerContext);
                    }
                    //Response-PendigStatus
                    if ((MyWSResponse.PendingStatus != null) && (MyWSResponse.PendingStatus.Length > 0))
                    {
                        // Only the first four pending pickups are kept, each in nine fields with
                        // the suffix i+1 (PSPT1..PSPT4, PSSD1..PSSD4 and so on); with six pickups
                        // returned, entries 5 and 6 are dropped, and with one, only suffix 1 is
                        // filled.
                        for (int i = 0; i < Math.Min(MyWSResponse.PendingStatus.Length, 4); i++)
                        {
                            if (MyWSResponse.PendingStatus[i].PickupType != null) oAdsDbServer.FieldputString("PSPT" + (i + 1), MyWSResponse.PendingStatus[i].PickupType);
                            if (MyWSResponse.PendingStatus[i].ServiceDate != null) oAdsDbServer.FieldputString("PSSD" + (i + 1), MyWSResponse.PendingStatus[i].ServiceDate);
                            if (MyWSResponse.PendingStatus[i].PRN != null) oAdsDbServer.FieldputString("PSPRN" + (i + 1), MyWSResponse.PendingStatus[i].PRN);
                            if (MyWSResponse.PendingStatus[i].GWNStatusCode != null) oAdsDbServer.FieldputString("PSGSC" + (i + 1), MyWSResponse.PendingStatus[i].GWNStatusCode);
                            if (MyWSResponse.PendingStatus[i].OnCallStatusCode != null) oAdsDbServer.FieldputString("PSOCSC" + (i + 1), MyWSResponse.PendingStatus[i].OnCallStatusCode);
                            if (MyWSResponse.PendingStatus[i].PickupStatusMessage != null) oAdsDbServer.FieldputString("PSPSM" + (i + 1), MyWSResponse.PendingStatus[i].PickupStatusMessage);
                            if (MyWSResponse.PendingStatus[i].BillingCode != null) oAdsDbServer.FieldputString("PSBC" + (i + 1), MyWSResponse.PendingStatus[i].BillingCode);
                            if (MyWSResponse.PendingStatus[i].ContactName != null) oAdsDbServer.FieldputString("PSCN" + (i + 1), MyWSResponse.PendingStatus[i].ContactName);
                            if (MyWSResponse.PendingStatus[i].ReferenceNumber != null) oAdsDbServer.FieldputString("PSRN" + (i + 1), MyWSResponse.PendingStatus[i].ReferenceNumber);
                        }
                    }
                    //Ende
                    oAdsDbServer.Close();
                }
            }
            catch (System.Web.Services.Protocols.SoapException e)
            {
                new ErrorHandler(e, uebergabePfad);
                oAdsDbServer.Append();
                // When the fault has a detail element, its inner text is stored; otherwise the
                // exception message is stored.
                oAdsDbServer.FieldputString("ERRMESS", e.Detail != null ? e.Detail.InnerText : e.Message);
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex, uebergabePfad);
                // Any other exception, such as a file or network error, also appends an error
                // record with its message.
                oAdsDbServer.Append();
                oAdsDbServer.FieldputString("ERRMESS", ex.Message);
            }
            oAdsDbServer.Close();

            // The tables are closed before the connection they were opened on.
            oAdsDbServerSendung.Close();
            oAdsConnection.Close();
        }
    }
}
