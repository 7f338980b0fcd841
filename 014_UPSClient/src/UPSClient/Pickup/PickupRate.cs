/*
 * Requests a UPS pickup rate quote for the address and pickup date held in the first row of an
 * Advantage import table and stores the quote in an export table. The constructor opens a local
 * ADS connection on uebergabePfad and maps short column codes onto a PickupRateRequest. It adds
 * the UPS security header and proxy settings and saves request and response as XML files beside
 * the tables. The response is copied field by field into one appended export row, with each nested
 * value checked for null. If an exception occurs, a row holding only ERRMESS is appended instead.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using UPSClient.PickupWebReference;
using System.Net;
using Advantage.Data.Provider;
using CyvavoLib;
using System.Web.Services.Protocols;

namespace UPSClient.Pickup
{
    class PickupRate
    {
        /// <summary>
        /// uebergabePfad is joined directly to table names, so it must end with a path separator.
        /// An empty proxyAdresse or proxyUser selects the system proxy or default credentials.
        /// </summary>
        public PickupRate(string url, string uebergabePfad, string importDatei, string exportDatei, string accessLicenseNumber, string upsUsername, string upsPassword, string proxyAdresse, string proxyUser, string proxyPw)
        {
            SplashFenster t = new SplashFenster();
            t.Text = "Cyvavo Informatik UPS WebService";
            t.Show();
            // DoEvents lets the splash window paint before the blocking work on the UI thread.
            Application.DoEvents();
            // Data Source is the directory holding both tables, which are opened by full path on
            // this connection.
            string sqlConnectionString = "Data Source =" + uebergabePfad + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";

            var connection = new AdsConnection();
            connection.ConnectionString = sqlConnectionString;
            connection.Open();

            AdsDbServer ssa = new CyvavoLib.AdsDbServer(uebergabePfad + importDatei, connection);
            // Only the first row is read, and the cursor is not moved afterwards.
            ssa.GoTop();

            PickupService pickupService = new PickupWebReference.PickupService();
            PickupWebReference.PickupRateRequest pickupRateRequest = new PickupWebReference.PickupRateRequest();
            RequestType requestWebservice = new RequestType();
            requestWebservice.RequestOption = new string[] { " " };
            TransactionReferenceType transactionReference = new TransactionReferenceType();
            // RETRCC supplies the customer context here and is also the export column into which
            // the echoed context is written.
            transactionReference.CustomerContext = ssa.FieldGetStringTrim("RETRCC");
            requestWebservice.TransactionReference = transactionReference;
            pickupRateRequest.Request = requestWebservice;
            AddressType pickupAddress = new AddressType();
            // The array always has three slots. A line is filled only if every earlier line is
            // non-empty, so PAAL1="Main St 1", PAAL2="", PAAL3="Floor 2" gives ["Main St 1", null,
            // null].
            String[] addressLine = new String[3];
            if (!ssa.FieldGetStringTrim("PAAL1").Equals(String.Empty))
            {
                addressLine[0] = ssa.FieldGetStringTrim("PAAL1");
                if (!ssa.FieldGetStringTrim("PAAL2").Equals(String.Empty))
                {
                    addressLine[1] = ssa.FieldGetStringTrim("PAAL2");
                    if (!ssa.FieldGetStringTrim("PAAL3").Equals(String.Empty))
                    {
                        addressLine[2] = ssa.FieldGetStringTrim("PAAL3");
                    }
                }
            }
            pickupAddress.AddressLine = addressLine;
            // City, state, postal code, country and residential flag are copied as trimmed
            // strings, empty values included, without checks.
            pickupAddress.City = ssa.FieldGetStringTrim("PACI");
            pickupAddress.StateProvince = ssa.FieldGetStringTrim("PASP");
            pickupAddress.PostalCode = ssa.FieldGetStringTrim("PAPC");
            pickupAddress.CountryCode = ssa.FieldGetStringTrim("PACC");
            pickupAddress.ResidentialIndicator = ssa.FieldGetStringTrim("PARI");
            pickupRateRequest.PickupAddress = pickupAddress;
            pickupRateRequest.AlternateAddressIndicator = ssa.FieldGetStringTrim("AAI");
            pickupRateRequest.ServiceDateOption = ssa.FieldGetStringTrim("SDO");
            // PDICT, PDIRT and PDIPD are sent exactly as stored, and no date or time parsing
            // happens here.
            PickupDateInfoType pickupDateInfo = new PickupDateInfoType();
            pickupDateInfo.CloseTime = ssa.FieldGetStringTrim("PDICT");
            pickupDateInfo.ReadyTime = ssa.FieldGetStringTrim("PDIRT");
            pickupDateInfo.PickupDate = ssa.FieldGetStringTrim("PDIPD");
            pickupRateRequest.PickupDateInfo = pickupDateInfo;

            UPSSecurity upss = new UPSSecurity();
            UPSSecurityServiceAccessToken upssSvcAccessToken = new UPSSecurityServiceAccessToken();
            upssSvcAccessToken.AccessLicenseNumber = accessLicenseNumber;
            upss.ServiceAccessToken = upssSvcAccessToken;
            UPSSecurityUsernameToken upssUsrNameToken = new UPSSecurityUsernameToken();
            upssUsrNameToken.Username = upsUsername;
            upssUsrNameToken.Password = upsPassword;
            upss.UsernameToken = upssUsrNameToken;
            pickupService.UPSSecurityValue = upss;
            pickupService.Credentials = CredentialCache.DefaultCredentials;
            // With an explicit address, WebProxy's second argument true bypasses the proxy for
            // local addresses. The proxy credentials fall back to the default credentials when
            // proxyUser is empty.
            pickupService.Proxy = proxyAdresse.Equals(string.Empty) ? WebRequest.GetSystemWebProxy() : (IWebProxy)new WebProxy(proxyAdresse, true);
            pickupService.Proxy.Credentials = proxyUser.Equals(string.Empty) ? CredentialCache.DefaultCredentials : (ICredentials)new NetworkCredential(proxyUser, proxyPw);
            pickupService.Url = url;
            AdsDbServer sda = new CyvavoLib.AdsDbServer(uebergabePfad + exportDatei, connection);
            try
            {
                System.Xml.Serialization.XmlSerializer writerReq = new System.Xml.Serialization.XmlSerializer(typeof(PickupRateRequest));
                XmlWriterSettings settingsReq = new XmlWriterSettings();
                settingsReq.Indent = true;
                // settingsReq is never passed to XmlWriter.Create, so the request file is written
                // without indentation.
                XmlWriter WriteReq = XmlWriter.Create(uebergabePfad + "PickupRateRequestSend.xml");
                writerReq.Serialize(WriteReq, pickupRateRequest);
                WriteReq.Close();

                // The response is serialized to PickupRateRequestReturn.xml before any of the null
                // checks below.
                PickupRateResponse pickupRateResponse = pickupService.ProcessPickupRate(pickupRateRequest);
                System.Xml.Serialization.XmlSerializer writerRes = new System.Xml.Serialization.XmlSerializer(typeof(PickupRateResponse));
                WriteReq = XmlWriter.Create(uebergabePfad + "PickupRateRequestReturn.xml");
                writerRes.Serialize(WriteReq, pickupRateResponse);
                WriteReq.Close();
                // If the response or its Response part is null, no export row is appended, and the
                // export table receives nothing from that call.
                if (pickupRateResponse != null)
                {
                    //Return Code
                    if (pickupRateResponse.Response != null)
                    {
                        // One row is appended and every following field, including the rate
                        // result, goes into it. Each value is written only when non-null, so
                        // missing parts leave their columns untouched.
                        sda.Append();
                        if (pickupRateResponse.Response.ResponseStatus != null)
                        {
                            if (pickupRateResponse.Response.ResponseStatus.Code != null)
                            {
                                sda.FieldputString("RERSC", pickupRateResponse.Response.ResponseStatus.Code);
                            }
                            if (pickupRateResponse.Response.ResponseStatus.Description != null)
                            {
                                sda.FieldputString("RERSD", pickupRateResponse.Response.ResponseStatus.Description);
                            }
                        }
                        if ((pickupRateResponse.Response.Alert != null) && (pickupRateResponse.Response.Alert.Length > 0))
                        {
                            // At most eight alerts are stored, in REALCO1 to REALCO8 and REALDE1
                            // to REALDE8. With eleven alerts the last three are not written.
                            for (int i = 0; i < Math.Min(pickupRateResponse.Response.Alert.Length, 8); i++)
                            {
                                if (pickupRateResponse.Response.Alert[i].Code != null)
                                {
                                    sda.FieldputString("REALCO" + (i + 1), pickupRateResponse.Response.Alert[i].Code);
                                }
                                if (pickupRateResponse.Response.Alert[i].Description != null)
                                {
                                    sda.FieldputString("REALDE" + (i + 1), pickupRateResponse.Response.Alert[i].Description);
                                }
                            }
                        }
                        if ((pickupRateResponse.Response.TransactionReference != null) && (pickupRateResponse.Response.TransactionReference.CustomerContext != null))
                        {
                            // The customer context echoed by the service overwrites RETRCC in the
                            // export row.
                            sda.FieldputString("RETRCC", pickupRateResponse.Response.TransactionReference.CustomerContext);
                        }
                        if (pickupRateResponse.RateResult != null)
                        {
                            if (pickupRateResponse.RateResult.RateType != null)
                            {
                                sda.FieldputString("RRRT", pickupRateResponse.RateResult.RateType);
                            }
                            if (pickupRateResponse.RateResult.CurrencyCode != null)
                            {
                                sda.FieldputString("RRCC", pickupRateResponse.RateResult.CurrencyCode);
                            }
                            if ((pickupRateResponse.RateResult.ChargeDetail != null) && (pickupRateResponse.RateResult.ChargeDetail.Length > 0))
                            {
                                // Charge details are numbered from 1 with no upper limit. The
                                // third detail fills RRCDCC3, RRCDCD3, RRCDCA3 and RRCDTA3, and
                                // amounts are stored as the strings the service returned.
                                for (int i = 0; i < pickupRateResponse.RateResult.ChargeDetail.Length; i++)
                                {
                                    if (pickupRateResponse.RateResult.ChargeDetail[i].ChargeCode != null)
                                    {
                                        sda.FieldputString("RRCDCC" + (i + 1), pickupRateResponse.RateResult.ChargeDetail[i].ChargeCode);
                                    }
                                    if (pickupRateResponse.RateResult.ChargeDetail[i].ChargeDescription != null)
                                    {
                                        sda.FieldputString("RRCDCD" + (i + 1), pickupRateResponse.RateResult.ChargeDetail[i].ChargeDescription);
                                    }
                                    if (pickupRateResponse.RateResult.ChargeDetail[i].ChargeAmount != null)
                                    {
                                        sda.FieldputString("RRCDCA" + (i + 1), pickupRateResponse.RateResult.ChargeDetail[i].ChargeAmount);
                                    }
                                    if (pickupRateResponse.RateResult.ChargeDetail[i].TaxAmount != null)
                                    {
                                        sda.FieldputString("RRCDTA" + (i + 1), pickupRateResponse.RateResult.ChargeDetail[i].TaxAmount);
                                    }
                                }
                            }
                            // RRTT receives the total tax and RRGT the grand total. Each is
                            // written only when the rate result carries it.
                            if (pickupRateResponse.RateResult.TotalTax != null)
                            {
                                sda.FieldputString("RRTT", pickupRateResponse.RateResult.TotalTax);
                            }
                            if (pickupRateResponse.RateResult.GrandTotalOfAllCharge != null)
                            {
                                sda.FieldputString("RRGT", pickupRateResponse.RateResult.GrandTotalOfAllCharge);
                            }
                        }


                        sda.Close();
                    }
                }
            }
            catch (SoapException se)
            {
                // A new row is appended for the error. The SOAP Detail text is stored when
                // present, otherwise the exception message.
                ErrorHandler error = new ErrorHandler(se, uebergabePfad);
                sda.Append();
                sda.FieldputString("ERRMESS", se.Detail != null ? se.Detail.InnerText : se.Message);

            }
            catch (Exception e)
            {
                // Any other exception, including one raised while writing the response fields,
                // ends up here as a separate ERRMESS row.
                ErrorHandler error = new ErrorHandler(e, uebergabePfad);
                sda.Append();
                sda.FieldputString("ERRMESS", e.Message);

            }
            // The export table, the import table and the connection are closed after the try/catch
            // on both paths.
            sda.Close();
            ssa.Close();
            connection.Close();
        }
    }
}
