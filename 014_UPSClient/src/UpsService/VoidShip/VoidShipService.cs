/*
 * Voids one shipment through the UPS void web service inside a constructor, with the same folder,
 * connection, credential and proxy handling as the time-in-transit call. The shipment number and
 * an optional tracking number come from the import table's current row, and the request and
 * response are dumped to XML files. The status goes into one appended row of the main export
 * table, while each alert becomes its own row in a separate table. A failure inside the
 * send-and-store block leaves an ERRMESS row instead. Afterwards the tables, the connection and
 * the splash window are closed.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Advantage.Data.Provider;
using CyvavoLib;
using UpsService.VoidShipWebReference;

namespace UpsService.VoidShip
{
    public class VoidShipService
    {
        public VoidShipService(string url, string uebergabePfad, string importDatei, string exportDatei,
            string accessLicenseNumber, string upsUsername, string upsPassword,
            string proxyAdresse, string proxyUser, string proxyPw, string exportDateiPackage, string exportDateiAlert)
        {
            //SplashFenster
            SplashFenster volleSeite = new SplashFenster();
            volleSeite.Text = "Cyvavo Informatik UPS WebService";
            volleSeite.Show();
            Application.DoEvents(); //Form muß dargestellt werden ehe des weitere Programm ausgeführt wird
            //---------------

            //Datenbank-Verbindung zu den Import/Export-DBFs
            AdsConnection conn = new AdsConnection();
            conn.ConnectionString = "Data Source =" + uebergabePfad + ";" + "Advantage Server Type =ADS_LOCAL_SERVER;" + "Advantage Table Type =ADS_CDX;" + "LockMode=ADS_COMPATIBLE_LOCKING";
            conn.Open();

            //***
            //ImportDaten holen
            AdsDbServer imp = new AdsDbServer(uebergabePfad + importDatei, conn);
            imp.GoTop();
            VoidService service = new VoidService();
            VoidShipmentRequest request = new VoidShipmentRequest();
            RequestType reqType = new RequestType();
            TransactionReferenceType transReference = new TransactionReferenceType();
            transReference.CustomerContext = imp.FieldGetStringTrim("TRCC");
            reqType.TransactionReference = transReference;
            request.Request = reqType;
            VoidShipmentRequestVoidShipment vs = new VoidShipmentRequestVoidShipment();
            // VSSIN is always sent. A non-blank VSTN becomes a one-element tracking number array;
            // otherwise the element is left out.
            vs.ShipmentIdentificationNumber = imp.FieldGetStringTrim("VSSIN");
            if (!imp.FieldGetStringTrim("VSTN").Equals(string.Empty))
            {
                vs.TrackingNumber = new String[] { imp.FieldGetStringTrim("VSTN") };
            }
            request.VoidShipment = vs;
            //Sicherheit&Login&URL
            UPSSecurity upss = new UPSSecurity();
            UPSSecurityServiceAccessToken upsSaToken = new UPSSecurityServiceAccessToken();
            upsSaToken.AccessLicenseNumber = accessLicenseNumber;
            upss.ServiceAccessToken = upsSaToken;
            UPSSecurityUsernameToken upsUNToken = new UPSSecurityUsernameToken();
            upsUNToken.Username = upsUsername;
            upsUNToken.Password = upsPassword;
            upss.UsernameToken = upsUNToken;
            service.UPSSecurityValue = upss;
            service.Credentials = CredentialCache.DefaultCredentials;
            // A blank address means the system proxy, and a blank user means the default
            // credentials, as in the time-in-transit call.
            service.Proxy = ((proxyAdresse.Equals(string.Empty)) ? WebRequest.GetSystemWebProxy() : new WebProxy(proxyAdresse, true));
            service.Proxy.Credentials = ((proxyUser.Equals(string.Empty)) ? CredentialCache.DefaultCredentials : new NetworkCredential(proxyUser, proxyPw));
            service.Url = url;
            //----
            AdsDbServer exp = new AdsDbServer(uebergabePfad + exportDatei, conn);
            AdsDbServer expPackage = new AdsDbServer(uebergabePfad + exportDateiPackage, conn);
            // Alert rows go to this table, one row per alert with no cap, unlike the eight fixed
            // alert slots of the time-in-transit export.
            AdsDbServer expErro = new AdsDbServer(uebergabePfad + exportDateiAlert, conn);
            try
            {
                //Request
                XmlSerializer serRequest = new XmlSerializer(typeof(VoidShipmentRequest));
                XmlWriterSettings setRReq = new XmlWriterSettings();
                setRReq.Indent = true;
                XmlWriter xwRReq = XmlWriter.Create(uebergabePfad + "VoidShipmentRequestSend.xml");
                serRequest.Serialize(xwRReq, request);
                xwRReq.Close();
                // A blocking call. The request file is already on disk at this point, while the
                // return file below exists only after the call succeeds.
                VoidShipmentResponse ores = service.ProcessVoid(request);
                //Response
                serRequest = new XmlSerializer(typeof(VoidShipmentResponse));
                xwRReq = XmlWriter.Create(uebergabePfad + "VoidShipmentReturn.xml");
                serRequest.Serialize(xwRReq, ores);
                xwRReq.Close();
                //
                //***
                //Daten ablegen
                exp.Append();
                exp.FieldputString("VSRERSC", ores.Response.ResponseStatus.Code);
                exp.FieldputString("VSRERSD", ores.Response.ResponseStatus.Description);
                if (ores.Response.Alert != null)
                {
                    foreach (CodeDescriptionType cdt in ores.Response.Alert)
                    {
                        expErro.Append();
                        expErro.FieldputString("VSREALC", cdt.Code);
                        expErro.FieldputString("VSREALD", cdt.Description);
                    }
                }
                exp.FieldputString("VSRETRCC", ores.Response.TransactionReference.CustomerContext);
                // SummaryResult and its Status must be present. If either is null, the code throws
                // into the generic catch after alert rows may already have been written.
                exp.FieldputString("VSSRSC", ores.SummaryResult.Status.Code);
            }
            catch (System.Web.Services.Protocols.SoapException soe)
            {
                // The fault is logged and its detail text (its message when it has no detail) stored
                // in a newly appended export row.
                new ErrorHandler(soe, uebergabePfad);
                exp.Append();
                exp.FieldputString("ERRMESS", soe.Detail != null ? soe.Detail.InnerText : soe.Message);
            }
            catch (Exception e)
            {
                new ErrorHandler(e, uebergabePfad);
                exp.Append();
                exp.FieldputString("ERRMESS", e.Message);
            }
            // Runs whether the try succeeded or not, and closes all tables before the connection
            // they share.
            exp.Close();
            expErro.Close();
            expPackage.Close();
            imp.Close();
            //------------------------------
            //Connection schließen
            conn.Close();
            //------------------------------
            volleSeite.Close();
        }
    }
}
