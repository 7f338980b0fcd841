/*
 * Cancels a pickup. The constructor opens the Advantage tables in the exchange folder and reads
 * the transaction context, cancel-by value and PRN from the first record of the import table. It
 * sends these as a PickupCancelRequest through the generated SOAP proxy and appends one record to
 * the export table with the response status, up to eight alerts, the transaction reference, the
 * pickup type and the GWN status. The request and the response are also written as XML files into
 * the same folder. If any exception occurs, an ErrorHandler is created with the folder path and a
 * record holding only ERRMESS is appended instead.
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
    class PickupCancel
    {
        /// <summary>
        /// uebergabePfad serves as the ADS data source, as the prefix for importDatei and
        /// exportDatei, and as the folder for the XML files, so it must end with a path separator
        /// for these concatenations to work; proxyAdresse and proxyUser must not be null, because
        /// Equals is called on them.
        /// </summary>
        public PickupCancel(String url, String uebergabePfad, String importDatei, String exportDatei, String accessLicenseNumber, String upsUsername, String upsPassword, String proxyAdresse, String proxyUser, String proxyPw)
        {
            // Statusfenster anzeigen
            SplashFenster fSplash = new SplashFenster();
            fSplash.Text = "Cyvavo Informatik UPS WebService";
            fSplash.Show();
            // DoEvents lets the splash window paint before the blocking database and network work
            // below starts on the same thread.
            Application.DoEvents();
            
            //Input-Datei Pfad setzen
            AdsConnection oAdsConnection = new AdsConnection();
            // ADS_LOCAL_SERVER opens the CDX tables directly from the folder without a separate
            // server process.
            oAdsConnection.ConnectionString = "Data Source =" + uebergabePfad
            + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
            oAdsConnection.Open();
            AdsDbServer oAdsDbServerSendung = new AdsDbServer(uebergabePfad + importDatei, oAdsConnection);
            // GoTop moves to the first record, and every field read below comes from that record
            // only; any further records in the import table are not used.
            oAdsDbServerSendung.GoTop();

            UPSClient.PickupWebReference.PickupService UPSWebService = new UPSClient.PickupWebReference.PickupService();

            //Request aufbauen
            UPSClient.PickupWebReference.PickupCancelRequest MyWSRequest = new UPSClient.PickupWebReference.PickupCancelRequest();
            UPSClient.PickupWebReference.RequestType MyRequest = new UPSClient.PickupWebReference.RequestType();
            // A single-space RequestOption is sent, so the element is present but carries no real
            // option value.
            MyRequest.RequestOption = new String[] { " " };
            UPSClient.PickupWebReference.TransactionReferenceType MyTransactionReference = new UPSClient.PickupWebReference.TransactionReferenceType();
            MyTransactionReference.CustomerContext = oAdsDbServerSendung.FieldGetStringTrim("RETRCC");
            MyRequest.TransactionReference = MyTransactionReference;
            MyWSRequest.Request = MyRequest;
            MyWSRequest.CancelBy = oAdsDbServerSendung.FieldGetStringTrim("RECB");
            MyWSRequest.PRN = oAdsDbServerSendung.FieldGetStringTrim("REPRN");

            //WS- Setzen URL und Zugangsisdaten
            UPSWebService.UPSSecurityValue = new UPSClient.PickupWebReference.UPSSecurity();
            UPSWebService.UPSSecurityValue.ServiceAccessToken = new UPSClient.PickupWebReference.UPSSecurityServiceAccessToken();
            UPSWebService.UPSSecurityValue.ServiceAccessToken.AccessLicenseNumber = accessLicenseNumber;
            UPSWebService.UPSSecurityValue.UsernameToken = new UPSClient.PickupWebReference.UPSSecurityUsernameToken();
            UPSWebService.UPSSecurityValue.UsernameToken.Username = upsUsername;
            UPSWebService.UPSSecurityValue.UsernameToken.Password = upsPassword;
            UPSWebService.Credentials = CredentialCache.DefaultCredentials;
            // An empty proxy address selects the system proxy, otherwise a WebProxy that bypasses
            // local addresses is used; an empty proxy user likewise selects the default
            // credentials of the running process.
            UPSWebService.Proxy = (proxyAdresse.Equals("") ? WebRequest.GetSystemWebProxy() : new WebProxy(proxyAdresse, true));
            UPSWebService.Proxy.Credentials = (proxyUser.Equals("") ? CredentialCache.DefaultCredentials : new NetworkCredential(proxyUser, proxyPw));
            UPSWebService.Url = url;

            //Input Datei für Access
            AdsDbServer oAdsDbServer = new AdsDbServer(uebergabePfad + exportDatei, oAdsConnection);
            try
            {
                //NOTE- for debugging purposes only

                //Request serialisieren
                XmlSerializer serializerRequest = new XmlSerializer(typeof(UPSClient.PickupWebReference.PickupCancelRequest));

                System.Xml.XmlWriterSettings xmlSettings = new System.Xml.XmlWriterSettings();
                xmlSettings.Indent = true;

                System.Xml.XmlWriter xmlWriter;
                // The file name is fixed, so each run overwrites the request file left by the
                // previous run in the same folder.
                xmlWriter = System.Xml.XmlWriter.Create(uebergabePfad + "PickupCancelRequestSend.xml");

                serializerRequest.Serialize(xmlWriter, MyWSRequest);
                xmlWriter.Close();

                // This is a blocking SOAP call; a fault returned by the service arrives as
                // SoapException and reaches the first catch, while network and file errors reach
                // the second.
                UPSClient.PickupWebReference.PickupCancelResponse MyWSResponse = UPSWebService.ProcessPickupCancel(MyWSRequest);

                //Response serialisieren
                XmlSerializer serializer = new XmlSerializer(typeof(UPSClient.PickupWebReference.PickupCancelResponse));

                xmlWriter = System.Xml.XmlWriter.Create(uebergabePfad + "PickupCancelRequestReturn.xml");

                serializer.Serialize(xmlWriter, MyWSResponse);
                xmlWriter.Close();

                if (MyWSResponse != null)
                {
                    // Append adds a new empty record, and the FieldputString calls below fill it;
                    // any response value that is null leaves its field empty.
                    oAdsDbServer.Append();
                    //Response-Status
                    if (MyWSResponse.Response.ResponseStatus != null)
                    {
                        if (MyWSResponse.Response.ResponseStatus.Code != null) oAdsDbServer.FieldputString("RERSC", MyWSResponse.Response.ResponseStatus.Code);
                        if (MyWSResponse.Response.ResponseStatus.Description != null) oAdsDbServer.FieldputString("RERSD", MyWSResponse.Response.ResponseStatus.Description);
                    }
                    //Response-Alert
                    if ((MyWSResponse.Response.Alert != null) && (MyWSResponse.Response.Alert.Length > 0))
                    {
                        // At most eight alerts are stored, in the numbered fields REALCO1..REALCO8
                        // and REALDE1..REALDE8; with three alerts, i runs from 0 to 2 and fills
                        // suffixes 1 to 3.
                        for (int i = 0; i < Math.Min(MyWSResponse.Response.Alert.Length, 8); i++)
                        {
                            oAdsDbServer.FieldputString("REALCO" + (i + 1), MyWSResponse.Response.Alert[i].Code);
                            oAdsDbServer.FieldputString("REALDE" + (i + 1), MyWSResponse.Response.Alert[i].Description);
                        }
                    }
                    //Response-TransactionReference
                    if ((MyWSResponse.Response.TransactionReference != null) && ((MyWSResponse.Response.TransactionReference.CustomerContext != null)))
                        oAdsDbServer.FieldputString("RETRCC", MyWSResponse.Response.TransactionReference.CustomerContext);
                    //Response-PickupType
                    if (MyWSResponse.PickupType != null) oAdsDbServer.FieldputString("REPT", MyWSResponse.PickupType);
                    //Response-GWNStatus
                    if (MyWSResponse.GWNStatus != null)
                    {
                        if (MyWSResponse.GWNStatus.Code != null) oAdsDbServer.FieldputString("REGWSC", MyWSResponse.GWNStatus.Code);
                        if (MyWSResponse.GWNStatus.Description != null) oAdsDbServer.FieldputString("REGWSD", MyWSResponse.GWNStatus.Description);
                    }
                    //Ende
                    oAdsDbServer.Close();
                }
            }
            catch (System.Web.Services.Protocols.SoapException e)
            {
                // When the fault has a detail element, its inner text is stored; otherwise the
                // exception message is stored.
                new ErrorHandler(e, uebergabePfad);
                oAdsDbServer.Append();
                oAdsDbServer.FieldputString("ERRMESS", e.Detail != null ? e.Detail.InnerText : e.Message);
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex, uebergabePfad);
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
