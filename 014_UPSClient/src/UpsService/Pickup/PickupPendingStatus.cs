/*
 * Queries the pending pickup status for one account. The constructor reads request values from the
 * top record of an import table and sends them through PickupService.ProcessPickupPendingStatus.
 * It then appends one row with the reply to an export table in the same transfer folder. Both
 * tables share one Advantage local-server connection, which is opened before either table is
 * created and closed only after both are closed. The request and the reply are also saved as
 * indented XML files in that folder. A failure during the call or while writing the reply appends
 * a row holding ERRMESS instead.
 */
using System;
using System.Web.Services.Protocols;
using Advantage.Data.Provider;
using CyvavoLib;
using UpsService.PickupWebReference;
using System.Net;
using System.Xml;
using System.Xml.Serialization;

namespace UpsService.Pickup
{
    class PickupPendingStatus
    {
        /// <summary>
        /// All work runs inside the constructor, so creating the object performs the whole
        /// exchange. The arguments arrive in the order ProgrammSteuerung validates them. An empty
        /// proxyAdresse or proxyUser means the system proxy or default credentials.
        /// </summary>
        public PickupPendingStatus(string url, string uebergabePfad, string importDatei, string exportDatei,
            string accessLicenseNumber, string upsUsername, string upsPassword, string proxyAdresse, 
            string proxyUser, string proxyPw)
        {

            #region Splash

            // DoEvents lets the splash window paint before the blocking database and web calls
            // that follow. It stays open until the final line of the constructor.
            SplashFenster sf = new SplashFenster();
            sf.Text = "Cyvavo Informatik UPS WebService";
            sf.Show();
            System.Windows.Forms.Application.DoEvents();

            #endregion

            #region Steuerungsdateien

            AdsConnection connection = new AdsConnection();
            // uebergabePfad serves as the connection's Data Source and as the prefix of every
            // table and XML file name below. No separator is inserted by those concatenations, so
            // the folder value is expected to end with one.
            connection.ConnectionString = "Data Source =" + uebergabePfad + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";

            connection.Open();

            AdsDbServer importObj = new AdsDbServer(uebergabePfad + importDatei, connection);
            // Only the record at the top is read, and no later import record is visited, so one
            // run sends exactly one request.
            importObj.GoTop();

            var service = new PickupService();

            var request = new PickupPendingStatusRequest();

            RequestType rt = new RequestType();
            // RequestOption is sent as a one-element array holding a single space.
            rt.RequestOption = new string[1] {" "};

            // Optional
            TransactionReferenceType tr = new TransactionReferenceType();
            // RETRCC goes out as CustomerContext, and the value echoed in the reply is written
            // back to RETRCC in the export row.
            tr.CustomerContext = importObj.FieldGetStringTrim("RETRCC");
            rt.TransactionReference = tr;
            // Optional
                
            request.Request = rt;

            // Required
            request.PickupType = importObj.FieldGetStringTrim("REPT");
            // PickupType and AccountNumber are copied as read; nothing here checks for empty
            // values before sending.
            request.AccountNumber = importObj.FieldGetStringTrim("REAN");

            // The license number and the user name and password travel in the UPSSecurity header
            // object assigned to the service. This is separate from the HTTP Credentials set
            // below.
            UPSSecurity security = new UPSSecurity();
            UPSSecurityServiceAccessToken serviceAccessToken = new UPSSecurityServiceAccessToken();

            serviceAccessToken.AccessLicenseNumber = accessLicenseNumber;

            security.ServiceAccessToken = serviceAccessToken;

            UPSSecurityUsernameToken username = new UPSSecurityUsernameToken();

            username.Username = upsUsername;
            username.Password = upsPassword;

            security.UsernameToken = username;

            service.UPSSecurityValue = security;

            service.Credentials = CredentialCache.DefaultCredentials;

            // An empty proxyAdresse selects the system proxy. Otherwise a WebProxy for that
            // address is used, with bypass for local addresses enabled. Passing "-" on the command
            // line leaves the field empty, so it ends up on the system proxy.
            service.Proxy = proxyAdresse.Equals(string.Empty) ? WebRequest.GetSystemWebProxy() : new WebProxy(proxyAdresse, true);
            // With no proxyUser, the proxy gets the default credentials of the running account.
            // Otherwise it gets a NetworkCredential built from proxyUser and proxyPw.
            service.Proxy.Credentials = proxyUser.Equals(string.Empty) ? CredentialCache.DefaultCredentials : new NetworkCredential(proxyUser, proxyPw);

            service.Url = url;

            // The export table is opened before the try so that both catch blocks can append their
            // error row to it.
            var exportObj = new AdsDbServer(uebergabePfad + exportDatei, connection);


            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(PickupPendingStatusRequest));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // The request file is written before the call, so it still exists on disk when the
                // call fails.
                XmlWriter writer = XmlWriter.Create(uebergabePfad + "PickupPendingStatusRequestSend.xml", settings);
                xmlSerializer.Serialize(writer, request);
                writer.Close();

                // This is a blocking SOAP call; a fault returned by the service surfaces as the
                // SoapException caught below.
                var response = service.ProcessPickupPendingStatus(request);

                xmlSerializer = new XmlSerializer(typeof(PickupPendingStatusResponse));
                writer = XmlWriter.Create(uebergabePfad + "PickupPendingStatusRequestReturn.xml", settings);
                xmlSerializer.Serialize(writer, response);
                writer.Close();

                // A null reply appends no row. Within a reply, each value is written only when it
                // is not null; otherwise that column stays as Append left it.
                if (response != null)
                {
                    exportObj.Append();

                    if (response.Response != null)
                    {
                        if (response.Response.ResponseStatus != null)
                        {
                            if (response.Response.ResponseStatus.Code != null)
                                exportObj.FieldputString("RERSC", response.Response.ResponseStatus.Code);
                            if (response.Response.ResponseStatus.Description != null)
                                exportObj.FieldputString("RERSD", response.Response.ResponseStatus.Description);
                        }

                        if (response.Response.Alert != null && response.Response.Alert.Length != 0)
                        {
                            // At most eight alerts are stored, and the field suffix is i + 1. With
                            // ten alerts, Math.Min gives 8, so REALCO1..REALCO8 and
                            // REALDE1..REALDE8 are filled and alerts nine and ten are dropped.
                            for (int i = 0; i < Math.Min(response.Response.Alert.Length, 8); i++)
                            {
                                if (response.Response.Alert[i].Code != null)
                                    exportObj.FieldputString("REALCO" + (i + 1), response.Response.Alert[i].Code);
                                if (response.Response.Alert[i].Description != null)
                                    exportObj.FieldputString("REALDE" + (i + 1), response.Response.Alert[i].Description);
                            }
                        }

                        if (response.Response.TransactionReference != null && response.Response.TransactionReference.CustomerContext != null)
                            exportObj.FieldputString("RETRCC", response.Response.TransactionReference.CustomerContext);
                    }

                    if (response.PendingStatus != null && response.PendingStatus.Length > 0)
                    {
                        // At most four pending entries are kept, in fields PSPT1..PSPT4,
                        // PSSD1..PSSD4 and so on. With two entries, only the suffix 1 and 2 fields
                        // are written.
                        for (int i = 0; i < Math.Min(response.PendingStatus.Length, 4); i++)
                        {
                            if (response.PendingStatus[i].PickupType != null)
                                exportObj.FieldputString("PSPT" + (i + 1), response.PendingStatus[i].PickupType);
                            if (response.PendingStatus[i].ServiceDate != null)
                                exportObj.FieldputString("PSSD" + (i + 1), response.PendingStatus[i].ServiceDate);
                            if (response.PendingStatus[i].PRN != null)
                                exportObj.FieldputString("PSPRN" + (i + 1), response.PendingStatus[i].PRN);
                            if (response.PendingStatus[i].GWNStatusCode != null)
                                exportObj.FieldputString("PSGSC" + (i + 1), response.PendingStatus[i].GWNStatusCode);
                            if (response.PendingStatus[i].OnCallStatusCode != null)
                                exportObj.FieldputString("PSOCSC" + (i + 1), response.PendingStatus[i].OnCallStatusCode);
                            if (response.PendingStatus[i].PickupStatusMessage != null)
                                exportObj.FieldputString("PSPSM" + (i + 1), response.PendingStatus[i].PickupStatusMessage);
                            if (response.PendingStatus[i].BillingCode != null)
                                exportObj.FieldputString("PSBC" + (i + 1), response.PendingStatus[i].BillingCode);
                            if (response.PendingStatus[i].ContactName != null)
                                exportObj.FieldputString("PSCN" + (i + 1), response.PendingStatus[i].ContactName);
                            if (response.PendingStatus[i].ReferenceNumber != null)
                                exportObj.FieldputString("PSRN" + (i + 1), response.PendingStatus[i].ReferenceNumber);

                        }
                    }


                    exportObj.Close();
                }
            }
            catch (SoapException e)
            {
                // The exception and the transfer path go to ErrorHandler before the error row is
                // appended.
                new ErrorHandler(e, uebergabePfad);
                exportObj.Append();
                // For SOAP faults the fault detail text is stored instead of the exception
                // message, which is stored only when the fault has no detail.
                exportObj.FieldputString("ERRMESS", e.Detail != null ? e.Detail.InnerText : e.Message);
            }
            catch (Exception e)
            {
                // Any other exception, including a failure while writing the export row, stores
                // only its message in a newly appended row.
                new ErrorHandler(e, uebergabePfad);
                exportObj.Append();
                exportObj.FieldputString("ERRMESS", e.Message);
            }
            // Teardown order is export table, import table, connection and then the splash window,
            // so the tables are closed while their connection is still open.
            exportObj.Close();

            #endregion

            importObj.Close();

            connection.Close();
            sf.Close();
        }
    }
}
