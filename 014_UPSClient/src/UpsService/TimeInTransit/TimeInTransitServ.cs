/*
 * Runs one time-in-transit query against the UPS web service, with all of the work done inside the
 * constructor. It opens the Advantage tables in uebergabePfad and builds a TimeInTransitRequest
 * from the fields of the import table's current row. It then attaches the security tokens and
 * proxy settings and sends the request. The request and the response are also written as XML files
 * to the same folder. The answer becomes an appended row of the export table, filled according to
 * whether the service returned transit results or address candidates. An exception inside the
 * send-and-store block instead yields a row whose ERRMESS holds the error text, and the tables,
 * the connection and the splash window are then closed.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Advantage.Data.Provider;
using CyvavoLib;
using UpsService.TimeInTransitWebReference;

namespace UpsService.TimeInTransit
{
    /// <summary>
    /// There are no fields, because all state lives in the constructor's locals, so each instance
    /// performs exactly one query and keeps nothing afterwards.
    /// </summary>
    class TimeInTransitServ
    {
        /// <summary>
        /// Every string parameter must be non-null, since proxyAdresse and proxyUser are compared
        /// with Equals. The table and XML file names are appended directly to uebergabePfad, so the
        /// path needs its trailing separator unless the file names start with one.
        /// </summary>
        public TimeInTransitServ(string url, string uebergabePfad, string importDatei, string exportDatei, string accessLicenseNumber, string upsUsername,
            string upsPassword, string proxyAdresse, string proxyUser, string proxyPw)
        {
            //SplashFenster
            SplashFenster volleSeite = new SplashFenster();
            volleSeite.Text = "Cyvavo Informatik UPS WebService";
            volleSeite.Show();
            // DoEvents lets the splash window paint before the blocking database and network work
            // below keeps the UI thread busy.
            Application.DoEvents();
            //---------------

            //Datenbank-Verbindung zu den Import/Export-DBFs
            AdsConnection conn = new AdsConnection();
            // Opens local, non-server Advantage access to CDX tables in the folder uebergabePfad,
            // so the import and export tables must be in that folder. The tables below are opened
            // on this connection, which is why it has to be opened first.
            conn.ConnectionString = "Data Source =" + uebergabePfad + ";" + "Advantage Server Type =ADS_LOCAL_SERVER;" + "Advantage Table Type =ADS_CDX;" + "LockMode=ADS_COMPATIBLE_LOCKING";
            conn.Open();

            //***
            //ImportDaten holen
            AdsDbServer impTtin = new AdsDbServer(uebergabePfad + importDatei, conn);
            // No record is moved to afterwards, so every FieldGetStringTrim below reads this same
            // row, and only one import row is handled per run.
            impTtin.GoTop();
            TimeInTransitService service = new TimeInTransitService();
            TimeInTransitRequest request = new TimeInTransitRequest();
            RequestType riq = new RequestType();
            riq.RequestOption = new String[] { " " };
            TransactionReferenceType transReference = new TransactionReferenceType();
            // The RETRCC value goes out as customer context and comes back in the response, where
            // it is written to the export's RETRCC field, so the caller can match the reply to its
            // request.
            transReference.CustomerContext = impTtin.FieldGetStringTrim("RETRCC");
            riq.TransactionReference = transReference;
            request.Request = riq;
            RequestShipFromType shipFrom = new RequestShipFromType();
            RequestShipFromAddressType shipFromAddress = new RequestShipFromAddressType();
            // Optional elements such as Town, the state code, the pickup time, bill type and list
            // size are set only when their import field is non-blank. Left null, they are omitted
            // by XmlSerializer, whereas City, CountryCode and PostalCode are always assigned, even
            // when blank.
            if (!impTtin.FieldGetStringTrim("TTSFADTO").Equals(string.Empty))
            {
                shipFromAddress.Town = impTtin.FieldGetStringTrim("TTSFADTO");
            }
            shipFromAddress.City = impTtin.FieldGetStringTrim("TTSFADCI");
            if (!impTtin.FieldGetStringTrim("TTSFADSP").Equals(string.Empty))
            {
                shipFromAddress.StateProvinceCode = impTtin.FieldGetStringTrim("TTSFADSP");
            }
            shipFromAddress.CountryCode = impTtin.FieldGetStringTrim("TTSFADCC");
            shipFromAddress.PostalCode = impTtin.FieldGetStringTrim("TTSFADPC");
            shipFrom.Address = shipFromAddress;
            request.ShipFrom = shipFrom;
            RequestShipToType shipTo = new RequestShipToType();
            RequestShipToAddressType shipToAddress = new RequestShipToAddressType();
            if (!impTtin.FieldGetStringTrim("TTSTADTO").Equals(string.Empty))
            {
                shipToAddress.Town = impTtin.FieldGetStringTrim("TTSTADTO");
            }
            shipToAddress.City = impTtin.FieldGetStringTrim("TTSTADCI");
            if (!impTtin.FieldGetStringTrim("TTSTADSP").Equals(string.Empty))
            {
                shipToAddress.StateProvinceCode = impTtin.FieldGetStringTrim("TTSTADSP");
            }
            shipToAddress.CountryCode = impTtin.FieldGetStringTrim("TTSTADCC");
            shipToAddress.PostalCode = impTtin.FieldGetStringTrim("TTSTADPC");
            shipTo.Address = shipToAddress;
            request.ShipTo = shipTo;
            PickupType pickup = new PickupType();
            pickup.Date = impTtin.FieldGetStringTrim("TTPIDA");
            if (!impTtin.FieldGetStringTrim("TTPITI").Equals(string.Empty))
            {
                pickup.Time = impTtin.FieldGetStringTrim("TTPITI");
            }
            request.Pickup = pickup;
            // The whole weight block depends on the unit code alone. With a blank TTSWCO, the
            // description and weight are ignored even if filled; with a filled code, a blank
            // weight is still sent.
            if (!impTtin.FieldGetStringTrim("TTSWCO").Equals(string.Empty))
            {
                ShipmentWeightType shipmentWeight = new ShipmentWeightType();
                CodeDescriptionType unitOfMeasurement = new CodeDescriptionType();
                unitOfMeasurement.Code = impTtin.FieldGetStringTrim("TTSWCO");
                unitOfMeasurement.Description = impTtin.FieldGetStringTrim("TTSWDE");
                shipmentWeight.UnitOfMeasurement = unitOfMeasurement;
                shipmentWeight.Weight = impTtin.FieldGetStringTrim("TTSWWE");
                request.ShipmentWeight = shipmentWeight;
            }
            request.TotalPackagesInShipment = impTtin.FieldGetStringTrim("TTTP");
            // Needs both a currency and a non-zero amount; a blank amount leaves the element out.
            // Any other amount must parse as a decimal, otherwise Convert throws before the try,
            // and no ERRMESS row is written.
            if (!impTtin.FieldGetStringTrim("TTILCC").Equals(string.Empty) &&
                !impTtin.FieldGetStringTrim("TTILMV").Equals(string.Empty) &&
                Convert.ToDecimal(impTtin.FieldGetStringTrim("TTILMV")) != 0)
            {
                InvoiceLineTotalType line = new InvoiceLineTotalType();
                line.CurrencyCode = impTtin.FieldGetStringTrim("TTILCC");
                line.MonetaryValue = impTtin.FieldGetStringTrim("TTILMV");
                request.InvoiceLineTotal = line;
            }
            if (!impTtin.FieldGetStringTrim("TTBT").Equals(string.Empty))
            {
                request.BillType = impTtin.FieldGetStringTrim("TTBT");
            }
            if (!impTtin.FieldGetStringTrim("TTML").Equals(string.Empty))
            {
                request.MaximumListSize = impTtin.FieldGetStringTrim("TTML");
            }
            //---------------
            UPSSecurity upss = new UPSSecurity();
            // The license number and account login are attached to the service object rather than
            // to the request body, so every call through this service instance carries them.
            UPSSecurityServiceAccessToken upsSaToken = new UPSSecurityServiceAccessToken();
            upsSaToken.AccessLicenseNumber = accessLicenseNumber;
            upss.ServiceAccessToken = upsSaToken;
            UPSSecurityUsernameToken upsUNToken = new UPSSecurityUsernameToken();
            upsUNToken.Username = upsUsername;
            upsUNToken.Password = upsPassword;
            upss.UsernameToken = upsUNToken;
            service.UPSSecurityValue = upss;
            service.Credentials = CredentialCache.DefaultCredentials;
            // A blank proxyAdresse falls back to the system's configured proxy. Otherwise the
            // given proxy is used, and the true argument makes local addresses bypass it.
            service.Proxy = ((proxyAdresse.Equals(string.Empty)) ? WebRequest.GetSystemWebProxy() : new WebProxy(proxyAdresse, true));
            // In the same way, a blank proxyUser offers the current logon's default credentials to
            // the proxy; otherwise the given name and password are used.
            service.Proxy.Credentials = ((proxyUser.Equals(string.Empty)) ? CredentialCache.DefaultCredentials : new NetworkCredential(proxyUser, proxyPw));
            service.Url = url;
            // Opened before the try so that both the success path and the catch blocks can append
            // to it.
            AdsDbServer expTtin = new AdsDbServer(uebergabePfad + exportDatei, conn);
            try
            {
                //Request
                XmlSerializer serRequest = new XmlSerializer(typeof(TimeInTransitRequest));
                XmlWriterSettings setRReq = new XmlWriterSettings();
                setRReq.Indent = true;
                // The request is dumped before the call, so the file exists even when the call
                // then fails. Each run overwrites the file of that name.
                XmlWriter xwRReq = XmlWriter.Create(uebergabePfad + "TimeInTransitRequestSend.xml");
                serRequest.Serialize(xwRReq, request);
                xwRReq.Close();
                // A blocking network call. A SOAP fault from the service arrives as SoapException,
                // and any other failure (network, proxy, XML) as another exception; each kind is
                // handled by the catches below.
                TimeInTransitResponse ores = service.ProcessTimeInTransit(request);
                //Response
                serRequest = new XmlSerializer(typeof(TimeInTransitResponse));
                // Written only after a successful call, so after a failure the file left in the
                // folder is from an earlier run, if any.
                xwRReq = XmlWriter.Create(uebergabePfad + "TimeInTransitRequestReturn.xml");
                serRequest.Serialize(xwRReq, ores);
                xwRReq.Close();
                //
                //***
                //Daten ablegen
                expTtin.Append();
                expTtin.FieldputString("RERSC", ores.Response.ResponseStatus.Code);
                if (ores.Response.ResponseStatus.Description != null)
                {
                    expTtin.FieldputString("RERSD", ores.Response.ResponseStatus.Description);
                }
                if (ores.Response.Alert != null)
                {
                    // At most eight alerts are stored, in REALCO1/REALDE1 through REALCO8/REALDE8.
                    // With ten alerts, i runs from 0 to 7 and the last two alerts are dropped.
                    for (int i = 0; i < Math.Min(ores.Response.Alert.Length, 8); i++)
                    {
                        expTtin.FieldputString("REALCO" + (i + 1), ores.Response.Alert[i].Code);
                        expTtin.FieldputString("REALDE" + (i + 1), ores.Response.Alert[i].Description);
                    }
                }
                expTtin.FieldputString("RETRCC", ores.Response.TransactionReference.CustomerContext);
                // The response Item has one of two shapes: transit results or candidate address
                // lists. If it is neither, only the status, alerts and customer context are
                // stored.
                if (ores.Item is TransitResponseType)
                {
                    // Optional parts of the answer that come back null are skipped, which leaves
                    // their export fields unset, while City, CountryCode and Country are written
                    // as returned.
                    TransitResponseType resTtin = (TransitResponseType)ores.Item;
                    if (resTtin.ShipFrom.Address.Town != null)
                    {
                        expTtin.FieldputString("RETRSFTO", resTtin.ShipFrom.Address.Town);
                    }
                    expTtin.FieldputString("RETRSFCI", resTtin.ShipFrom.Address.City);
                    if (resTtin.ShipFrom.Address.StateProvinceCode != null)
                    {
                        expTtin.FieldputString("RETRSFPC", resTtin.ShipFrom.Address.StateProvinceCode);
                    }
                    expTtin.FieldputString("RETRSFCC", resTtin.ShipFrom.Address.CountryCode);
                    expTtin.FieldputString("RETRSFCO", resTtin.ShipFrom.Address.Country);
                    if (resTtin.ShipFrom.Address.PostalCode != null)
                    {
                        expTtin.FieldputString("RETRSFPO", resTtin.ShipFrom.Address.PostalCode);
                    }
                    if (resTtin.ShipTo.Address.Town != null)
                    {
                        expTtin.FieldputString("RETRSTTO", resTtin.ShipTo.Address.Town);
                    }
                    expTtin.FieldputString("RETRSTCI", resTtin.ShipTo.Address.City);
                    if (resTtin.ShipTo.Address.StateProvinceCode != null)
                    {
                        expTtin.FieldputString("RETRSTPC", resTtin.ShipTo.Address.StateProvinceCode);
                    }
                    expTtin.FieldputString("RETRSTCC", resTtin.ShipTo.Address.CountryCode);
                    expTtin.FieldputString("RETRSTCO", resTtin.ShipTo.Address.Country);
                    if (resTtin.ShipTo.Address.PostalCode != null)
                    {
                        expTtin.FieldputString("RETRSTPO", resTtin.ShipTo.Address.PostalCode);
                    }
                    expTtin.FieldputString("RETRPD", resTtin.PickupDate);
                    // Weight and invoice total come back only when the request held them.
                    if (resTtin.ShipmentWeight != null)
                    {
                        expTtin.FieldputString("RETRSWCO", resTtin.ShipmentWeight.UnitOfMeasurement.Code);
                        if (resTtin.ShipmentWeight.UnitOfMeasurement.Description != null)
                        {
                            expTtin.FieldputString("RETRSWDE", resTtin.ShipmentWeight.UnitOfMeasurement.Description);
                        }
                        expTtin.FieldputString("RETRSWWE", resTtin.ShipmentWeight.Weight);
                    }
                    if (resTtin.InvoiceLineTotal != null)
                    {
                        expTtin.FieldputString("RETRILCC", resTtin.InvoiceLineTotal.CurrencyCode);
                        expTtin.FieldputString("RETRILMV", resTtin.InvoiceLineTotal.MonetaryValue);
                    }
                    if (resTtin.BillType != null)
                    {
                        expTtin.FieldputString("RETRBT", resTtin.BillType);
                    }
                    if (resTtin.MaximumListSize != null)
                    {
                        expTtin.FieldputString("RETRMX", resTtin.MaximumListSize);
                    }
                    // j counts summaries from 1 and builds field names such as RETRSS1CO, with
                    // nine slots in all. With twelve summaries, j reaches 10 on the tenth pass and
                    // the loop breaks, so summaries 1 to 9 are stored.
                    int j = 0;
                    foreach (ServiceSummaryType service1 in resTtin.ServiceSummary)
                    {
                        j++;
                        if (j > 9)
                        {
                            break;
                        }
                        expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "CO", service1.Service.Code);
                        if (service1.Service.Description != null)
                        {
                            expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "DE", service1.Service.Description);
                        }
                        if (service1.GuaranteedIndicator != null)
                        {
                            // Only the presence of the indicator is recorded: any non-null value
                            // writes "1", and a missing one leaves the field unset.
                            expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "GI", "1");
                        }
                        if (service1.Disclaimer != null)
                        {
                            expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "DI", service1.Disclaimer);
                        }
                        // The arrival date and time, business days and pickup date and time are
                        // written without checks. EstimatedArrival and its Arrival and Pickup
                        // parts must therefore be present, or the loop throws into the generic
                        // catch.
                        expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "ARD", service1.EstimatedArrival.Arrival.Date);
                        expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "ART", service1.EstimatedArrival.Arrival.Time);
                        expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "BD", service1.EstimatedArrival.BusinessDaysInTransit);
                        expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "PUD", service1.EstimatedArrival.Pickup.Date);
                        expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "PUT", service1.EstimatedArrival.Pickup.Time);
                        if (service1.EstimatedArrival.DayOfWeek != null)
                        {
                            expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "DW", service1.EstimatedArrival.DayOfWeek);
                        }
                        if (service1.EstimatedArrival.CustomerCenterCutoff != null)
                        {
                            expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "CC", service1.EstimatedArrival.CustomerCenterCutoff);
                        }
                        if (service1.EstimatedArrival.DelayCount != null)
                        {
                            expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "DC", service1.EstimatedArrival.DelayCount);
                        }
                        if (service1.EstimatedArrival.HolidayCount != null)
                        {
                            expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "HC", service1.EstimatedArrival.HolidayCount);
                        }
                        if (service1.EstimatedArrival.RestDays != null)
                        {
                            expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "RD", service1.EstimatedArrival.RestDays);
                        }
                        if (service1.EstimatedArrival.TotalTransitDays != null)
                        {
                            expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "TT", service1.EstimatedArrival.TotalTransitDays);
                        }
                        if (service1.SaturdayDelivery != null)
                        {
                            expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "SD", service1.SaturdayDelivery);
                        }
                        if (service1.SaturdayDeliveryDisclaimer != null)
                        {
                            expTtin.FieldputString("RETRSS" + Convert.ToString(j) + "SDD", service1.SaturdayDeliveryDisclaimer);
                        }

                    }
                    if (resTtin.AutoDutyCode != null)
                    {
                        expTtin.FieldputString("RETRAD", resTtin.AutoDutyCode);
                    }
                    if (resTtin.Disclaimer != null)
                    {
                        // TrimEnd with an empty character array removes trailing white space only.
                        expTtin.FieldputString("RETRDI", resTtin.Disclaimer.TrimEnd(new char[] { }));
                    }
                }
                else if (ores.Item is CandidateResponseType)
                {
                    // Only the first candidate of each list is stored. An empty list throws, and
                    // the generic catch then adds an ERRMESS row after the result row.
                    CandidateResponseType resCon = (CandidateResponseType)ores.Item;
                    if (resCon.ShipFromList[0].Address.Town != null)
                    {
                        expTtin.FieldputString("RECRSFTO", resCon.ShipFromList[0].Address.Town);
                    }
                    expTtin.FieldputString("RECRSFCI", resCon.ShipFromList[0].Address.City);
                    expTtin.FieldputString("RECRSFPC", resCon.ShipFromList[0].Address.StateProvinceCode);
                    expTtin.FieldputString("RECRSFCC", resCon.ShipFromList[0].Address.CountryCode);
                    expTtin.FieldputString("RECRSFPOL", resCon.ShipFromList[0].Address.PostcodePrimaryLow);
                    expTtin.FieldputString("RECRSFPOH", resCon.ShipFromList[0].Address.PostcodePrimaryHigh);
                    if (resCon.ShipToList[0].Address.Town != null)
                    {
                        expTtin.FieldputString("RECRSTTO", resCon.ShipToList[0].Address.Town);
                    }
                    expTtin.FieldputString("RECRSTCI", resCon.ShipToList[0].Address.City);
                    if (resCon.ShipToList[0].Address.StateProvinceCode != null)
                    {
                        expTtin.FieldputString("RECRSTPC", resCon.ShipToList[0].Address.StateProvinceCode);
                    }
                    expTtin.FieldputString("RECRSTCC", resCon.ShipToList[0].Address.CountryCode);
                    if (resCon.ShipToList[0].Address.PostcodePrimaryLow != null)
                    {
                        expTtin.FieldputString("RECRSTPOL", resCon.ShipToList[0].Address.PostcodePrimaryLow);
                    }
                    if (resCon.ShipToList[0].Address.PostcodePrimaryHigh != null)
                    {
                        expTtin.FieldputString("RECRSTPOH", resCon.ShipToList[0].Address.PostcodePrimaryHigh);
                    }
                }
                expTtin.Close();
            }
            catch (System.Web.Services.Protocols.SoapException soe)
            {
                // Logs the fault first; the appended row then gives the caller the fault detail
                // text (the fault message when it has no detail) instead of results.
                new ErrorHandler(soe, uebergabePfad);
                expTtin.Append();
                expTtin.FieldputString("ERRMESS", soe.Detail != null ? soe.Detail.InnerText : soe.Message);
            }
            catch (Exception e)
            {
                new ErrorHandler(e, uebergabePfad);
                expTtin.Append();
                // Any other failure inside the try ends up here with only the exception message,
                // including a null part of the response hit while storing it.
                expTtin.FieldputString("ERRMESS", e.Message);
            }

            // Reached both after the success path and after a caught exception, so the tables are
            // released in both cases. They are closed before the connection they were opened on.
            expTtin.Close();
            impTtin.Close();
            //------------------------------
            //Connection schließen
            conn.Close();
            //------------------------------
            volleSeite.Close();
        }
    }
}
