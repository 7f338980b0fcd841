/*
 * Cancels a UPS pickup: the cancel parameters are read from the current record of a local
 * Advantage import table, sent to the Pickup web service, and the reply or the error text is
 * appended as a new record to an export table. All the work runs inside the constructor in a fixed
 * order. First a splash window is shown and the shared connection opened. Then the request, the
 * security header and the proxy are built. Finally the request and the reply are saved as XML
 * files in the same folder, the export rows are written, and everything is closed.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using Advantage.Data.Provider;
using CyvavoLib;
using UpsService.PickupWebReference;

namespace UpsService.Pickup {
    class PickupCancel {

        public PickupCancel(string url, string uebergabePfad, string importDatei, string exportDatei,
            string accessLicenseNumber, string upsUsername, string upsPassword,
            string proxyAdresse, string proxyUser, string proxyPw) {
            SplashFenster splashFenster = new SplashFenster();
            splashFenster.Text = "Cyvavo Informatik UPS WebService";
            splashFenster.Show();
            // DoEvents lets the splash window paint before the blocking database and web calls
            // begin.
            Application.DoEvents();
            AdsConnection con = new AdsConnection();
            // uebergabePfad is both the data source and the prefix joined directly to the table
            // and XML file names below, so it must end with a path separator.
            con.ConnectionString = "Data Source =" + uebergabePfad + ";Advantage Server Type =ADS_LOCAL_SERVER;" +
                "Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
            con.Open();
            AdsDbServer importDatenbank = new AdsDbServer(uebergabePfad + importDatei, con);
            // Only the top record is read; any later records in the import table are not
            // processed.
            importDatenbank.GoTop();

            PickupService service = new PickupService();
            PickupCancelRequest request = new PickupCancelRequest();
            request.Request = new RequestType();
            request.Request.RequestOption = new string[] { " " };
            request.Request.TransactionReference = new TransactionReferenceType();
            request.Request.TransactionReference.CustomerContext =
                importDatenbank.FieldGetStringTrim("RETRCC");
            request.CancelBy = importDatenbank.FieldGetStringTrim("RECB");
            request.PRN = importDatenbank.FieldGetStringTrim("REPRN");
            UPSSecurity upss = new UPSSecurity();
            UPSSecurityServiceAccessToken upssSvcAccessToken = new UPSSecurityServiceAccessToken();
            upssSvcAccessToken.AccessLicenseNumber = accessLicenseNumber;
            upss.ServiceAccessToken = upssSvcAccessToken;
            UPSSecurityUsernameToken upssUsrNameToken = new UPSSecurityUsernameToken();
            upssUsrNameToken.Username = upsUsername;
            upssUsrNameToken.Password = upsPassword;
            upss.UsernameToken = upssUsrNameToken;
            service.UPSSecurityValue = upss;
            service.Credentials = CredentialCache.DefaultCredentials;
            // A blank proxy address falls back to the system proxy; otherwise the given proxy is
            // used with local addresses bypassed. A blank proxy user likewise means the default
            // credentials.
            service.Proxy = (proxyAdresse.Equals(string.Empty)) ?
                WebRequest.GetSystemWebProxy() : new WebProxy(proxyAdresse, true);
            service.Proxy.Credentials = (proxyUser.Equals(string.Empty)) ?
                CredentialCache.DefaultCredentials : new NetworkCredential(proxyUser, proxyPw);
            service.Url = url;

            AdsDbServer exportDatenbank = new AdsDbServer(uebergabePfad + exportDatei, con);
            try {
                PickupCancelResponse response;
                XmlSerializer xmlRequest = new XmlSerializer(typeof(PickupCancelRequest));
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                // The request is written to disk before the call, so the file exists for
                // inspection even when the call throws.
                XmlWriter xmlWriter = XmlWriter.Create(uebergabePfad + "PickupCancelRequestSend.xml");
                xmlRequest.Serialize(xmlWriter, request);
                xmlWriter.Close();
                response = service.ProcessPickupCancel(request);
                XmlSerializer xmlResponse = new XmlSerializer(typeof(PickupCancelResponse));
                xmlWriter = XmlWriter.Create(uebergabePfad + "PickupCancelRequestReturn.xml");
                xmlResponse.Serialize(xmlWriter, response);
                xmlWriter.Close();

                // On success exactly one row is appended. Each field is written only when the
                // reply carries it, so missing parts leave that row's defaults.
                if (response != null) {
                    exportDatenbank.Append();
                    if (response.Response.ResponseStatus != null) {
                        if (response.Response.ResponseStatus.Code != null) {
                            exportDatenbank.FieldputString("RERSC", response.Response.ResponseStatus.Code);
                        }
                        if (response.Response.ResponseStatus.Description != null) {
                            exportDatenbank.FieldputString("RERSD", response.Response.ResponseStatus.Description);
                        }
                    }
                    if (response.Response.Alert != null && response.Response.Alert.Length > 0) {
                        // At most eight alerts are stored, in REALCO1..REALCO8 and
                        // REALDE1..REALDE8; with eleven alerts, the last three are dropped.
                        for (int i = 0; i < Math.Min(response.Response.Alert.Length, 8); i++) {
                            exportDatenbank.FieldputString("REALCO" + (i + 1), response.Response.Alert[i].Code);
                            exportDatenbank.FieldputString("REALDE" + (i + 1), response.Response.Alert[i].Description);
                        }
                    }
                    if (response.Response.TransactionReference != null &&
                        response.Response.TransactionReference.CustomerContext != null) {
                        exportDatenbank.FieldputString("RETRCC", response.Response.TransactionReference.CustomerContext);
                    }
                    if (response.PickupType != null) {
                        exportDatenbank.FieldputString("REPT", response.PickupType);
                    }
                    if (response.GWNStatus != null) {
                        if (response.GWNStatus.Code != null) {
                            exportDatenbank.FieldputString("REGWSC", response.GWNStatus.Code);
                        }
                        if (response.GWNStatus.Description != null) {
                            exportDatenbank.FieldputString("REGWSD", response.GWNStatus.Description);
                        }
                    }
                    exportDatenbank.Close();
                }

            } catch (SoapException se) {
                new CyvavoLib.ErrorHandler(se, uebergabePfad);
                exportDatenbank.Append();
                exportDatenbank.FieldputString("ERRMESS", se.Detail != null ? se.Detail.InnerText : se.Message);
            } catch (Exception e) {
                new CyvavoLib.ErrorHandler(e, uebergabePfad);
                exportDatenbank.Append();
                exportDatenbank.FieldputString("ERRMESS", e.Message);
            }
            // Reached on both the success and the error path: the export table, the import table,
            // the connection they share, then the splash window.
            exportDatenbank.Close();
            importDatenbank.Close();
            con.Close();
            splashFenster.Close();
        }
    }
}
