/*
 * Requests a pickup rate. The constructor builds a PickupRateRequest from the top record of an
 * import table, covering address, service date option and pickup date and times. It sends the
 * request through PickupService.ProcessPickupRate and appends one export row with the status,
 * alerts and rate breakdown. Import and export tables share one Advantage local-server connection
 * rooted at the transfer folder, and that connection is closed after both tables. Request and
 * reply are saved as indented XML files in the same folder. If the call or the writing fails, the
 * appended row carries ERRMESS instead.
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
    class PickupRate
    {
        /// <summary>
        /// Everything happens inside the constructor, so constructing the object performs the whole
        /// exchange. Empty proxyAdresse or proxyUser values select the system proxy or default
        /// credentials.
        /// </summary>
        public PickupRate(string url, string uebergabePfad, string importDatei, string exportDatei, 
            string accessLicenseNumber, string upsUsername, string upsPassword, string proxyAdresse, 
            string proxyUser, string proxyPw)
        {

            #region Splash

            SplashFenster sf = new SplashFenster();
            sf.Text = "Cyvavo Informatik UPS WebService";
            sf.Show();
            // DoEvents gives the splash window a chance to paint before the blocking work starts.
            System.Windows.Forms.Application.DoEvents();

            #endregion

            #region Steuerungsdateien

            AdsConnection connection = new AdsConnection();
            // The transfer folder is the Data Source here and is prefixed without a separator to
            // every file name below, so it is expected to end with one.
            connection.ConnectionString = "Data Source =" + uebergabePfad + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";

            connection.Open();

            AdsDbServer importObj = new AdsDbServer(uebergabePfad + importDatei, connection);
            // Only the top record is read, so one run produces one rate request.
            importObj.GoTop();

            var service = new PickupService();

            var request = new PickupRateRequest();

            RequestType rt = new RequestType();
            rt.RequestOption = new string[1] {" "};

            // Optional
            TransactionReferenceType tr = new TransactionReferenceType();
            // RETRCC is sent as CustomerContext, and the echoed value is written back to RETRCC in
            // the export row.
            tr.CustomerContext = importObj.FieldGetStringTrim("RETRCC");
            rt.TransactionReference = tr;
            // Optional
                
            request.Request = rt;

            // Optional
            AddressType pickupAddress = new AddressType();
            string[] pALine = new string[3];
            if (!importObj.FieldGetStringTrim("PAAL1").Equals(string.Empty))
            {
                pALine[0] = importObj.FieldGetStringTrim("PAAL1");
                if (!importObj.FieldGetStringTrim("PAAL2").Equals(string.Empty))
                {
                    pALine[1] = importObj.FieldGetStringTrim("PAAL2");
                    if (!importObj.FieldGetStringTrim("PAAL3").Equals(string.Empty))
                        pALine[2] = importObj.FieldGetStringTrim("PAAL3");
                }
            }

            // The array always has three slots, and any slot left unfilled above stays null.
            pickupAddress.AddressLine = pALine;
            pickupAddress.City = importObj.FieldGetStringTrim("PACI");
            pickupAddress.StateProvince = importObj.FieldGetStringTrim("PASP");
            pickupAddress.PostalCode = importObj.FieldGetStringTrim("PAPC");
            pickupAddress.CountryCode = importObj.FieldGetStringTrim("PACC");
            pickupAddress.ResidentialIndicator = importObj.FieldGetStringTrim("PARI"); // Optional

            request.PickupAddress = pickupAddress;
            // Optional 
            request.AlternateAddressIndicator = importObj.FieldGetStringTrim("AAI");
                
            // Required
            request.ServiceDateOption = importObj.FieldGetStringTrim("SDO");

            // Optional
            PickupDateInfoType pickupDateInfo = new PickupDateInfoType();
            // Close time, ready time and pickup date are passed as the stored strings, with no
            // format check or conversion.
            pickupDateInfo.CloseTime = importObj.FieldGetStringTrim("PDICT");
            pickupDateInfo.ReadyTime = importObj.FieldGetStringTrim("PDIRT");
            pickupDateInfo.PickupDate = importObj.FieldGetStringTrim("PDIPD");

            request.PickupDateInfo = pickupDateInfo;
                
            // Credentials for the web service go into the UPSSecurity header object, not into the
            // HTTP Credentials set further down.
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

            // An empty proxyAdresse selects the system proxy; otherwise a WebProxy for that
            // address is used, with local addresses bypassed.
            service.Proxy = proxyAdresse.Equals(string.Empty) ? WebRequest.GetSystemWebProxy() : new WebProxy(proxyAdresse, true);
            // An empty proxyUser leaves the proxy on default credentials; otherwise proxyUser and
            // proxyPw form a NetworkCredential.
            service.Proxy.Credentials = proxyUser.Equals(string.Empty) ? CredentialCache.DefaultCredentials : new NetworkCredential(proxyUser, proxyPw);

            service.Url = url;

            // The export table is opened before the try so that the catch blocks can append an
            // error row to it.
            var exportObj = new AdsDbServer(uebergabePfad + exportDatei, connection);


            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(PickupRateRequest));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // The request is saved before the call, so the file exists even when the call
                // throws.
                XmlWriter writer = XmlWriter.Create(uebergabePfad + "PickupRateRequestSend.xml", settings);
                xmlSerializer.Serialize(writer, request);
                writer.Close();

                var response = service.ProcessPickupRate(request);

                xmlSerializer = new XmlSerializer(typeof(PickupRateResponse));
                writer = XmlWriter.Create(uebergabePfad + "PickupRateRequestReturn.xml", settings);
                xmlSerializer.Serialize(writer, response);
                writer.Close();

                // A row is appended only when both the reply and its Response part exist. If
                // either is null, the export table gets no row at all.
                if (response != null && response.Response != null)
                {
                    exportObj.Append();

                    #region Response

                    // Every value below is written only when it is not null, so a missing value
                    // leaves its column as Append left it.
                    if (response.Response.ResponseStatus != null)
                    {
                        if (response.Response.ResponseStatus.Code != null)
                            exportObj.FieldputString("RERSC", response.Response.ResponseStatus.Code);
                        if (response.Response.ResponseStatus.Description != null)
                            exportObj.FieldputString("RERSD", response.Response.ResponseStatus.Description);
                    }

                    if (response.Response.Alert != null && response.Response.Alert.Length > 0)
                    {
                        // At most eight alerts are stored, numbered from 1. With eight or more
                        // alerts, REALCO1..REALCO8 and REALDE1..REALDE8 are filled and any further
                        // alerts are ignored.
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

                    #endregion Response

                    #region RateResult

                    // A missing RateResult leaves every RR field of the row untouched.
                    if (response.RateResult != null)
                    {
                        if (response.RateResult.RateType != null)
                            exportObj.FieldputString("RRRT", response.RateResult.RateType);
                        if (response.RateResult.CurrencyCode != null)
                            exportObj.FieldputString("RRCC", response.RateResult.CurrencyCode);

                        if (response.RateResult.ChargeDetail != null && response.RateResult.ChargeDetail.Length > 0)
                        {
                            // Charge details are written as long as the export table has an
                            // RRCDCC field for them (with RRCDCD, RRCDCA and RRCDTA); further
                            // entries are dropped.
                            for (int i = 0; i < response.RateResult.ChargeDetail.Length && exportObj.FieldNumber("RRCDCC" + (i + 1)) > 0; i++)
                            {
                                // If the table holds RRCDCC1..RRCDCC3 and the reply has five
                                // charge details, FieldNumber("RRCDCC4") is not above zero. The
                                // loop therefore stops after i = 2, and details four and five are
                                // lost.
                                if (response.RateResult.ChargeDetail[i].ChargeCode != null)
                                    exportObj.FieldputString("RRCDCC" + (i + 1), response.RateResult.ChargeDetail[i].ChargeCode);
                                if (response.RateResult.ChargeDetail[i].ChargeDescription != null)
                                    exportObj.FieldputString("RRCDCD" + (i + 1), response.RateResult.ChargeDetail[i].ChargeDescription);
                                if (response.RateResult.ChargeDetail[i].ChargeAmount != null)
                                    exportObj.FieldputString("RRCDCA" + (i + 1), response.RateResult.ChargeDetail[i].ChargeAmount);
                                if (response.RateResult.ChargeDetail[i].TaxAmount != null)
                                    exportObj.FieldputString("RRCDTA" + (i + 1), response.RateResult.ChargeDetail[i].TaxAmount);
                            }
                        }

                        // The totals are written regardless of how many charge details fit into
                        // the table.
                        if (response.RateResult.TotalTax != null)
                            exportObj.FieldputString("RRTT", response.RateResult.TotalTax);
                        if (response.RateResult.GrandTotalOfAllCharge != null)
                            exportObj.FieldputString("RRGT", response.RateResult.GrandTotalOfAllCharge);
                    }

                    #endregion

                    exportObj.Close();
                }
            }
            catch (SoapException e)
            {
                // The exception and the transfer path are handed to ErrorHandler first, and then
                // the error row is appended.
                new ErrorHandler(e, uebergabePfad);
                exportObj.Append();
                // For SOAP faults the fault detail text is stored rather than the exception
                // message, which is stored only when the fault has no detail.
                exportObj.FieldputString("ERRMESS", e.Detail != null ? e.Detail.InnerText : e.Message);
            }
            catch (Exception e)
            {
                // Any other failure, including one during the XML dumps or the field writes,
                // appends a fresh row holding only the exception message.
                new ErrorHandler(e, uebergabePfad);
                exportObj.Append();
                exportObj.FieldputString("ERRMESS", e.Message);
            }
            // After this close, the import table and the connection are closed, and the splash
            // window is closed last.
            exportObj.Close();

            #endregion

            importObj.Close();

            connection.Close();
            sf.Close();
        }
    }
}
