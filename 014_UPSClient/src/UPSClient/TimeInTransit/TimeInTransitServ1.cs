/*
 * Reads the first record of an Advantage CDX import table in a transfer folder and turns its
 * fields into a UPS Time in Transit SOAP request. It sends the request through a configurable
 * proxy and writes the answer into result tables in the same folder. Excecute does all of this in
 * one pass, with one local Advantage connection shared by the import table and every export table.
 * The request and the raw response are also saved as indented XML files next to the tables. A
 * transit answer becomes one main record plus one record per service, and a candidate answer
 * becomes one record per suggested address; exceptions raised inside the try block are stored as
 * an ERRMESS record before the tables and connection are closed.
 */
using System;
using System.Net;
using System.IO;
using System.Windows.Forms;
using Advantage.Data.Provider;
using CyvavoLib;

namespace UPSClient.TimeInTransit {
    /// <summary>
    /// Holds no state of its own, so every value it needs reaches Excecute as an argument or comes
    /// from the import record.
    /// </summary>
    public class TimeInTransitServ1 {

        public TimeInTransitServ1() {
        }

        /// <summary>
        /// uebergabePfad is put directly in front of each table and XML file name, so it has to end
        /// with a path separator. importDatei, exportDatei, exportDateiSum and exportDateiCan are
        /// table names inside that folder. An empty proxyAdresse selects the system proxy, and an
        /// empty proxyUser selects the default credentials. Only the first record of the import
        /// table is read, so each call sends exactly one request.
        /// </summary>
        public void Excecute(string url,
                             string uebergabePfad,
                             string importDatei,
                             string exportDatei,
                             string exportDateiSum,
                             string exportDateiCan,
                             string accessLicenseNumber,
                             string upsUsername,
                             string upsPassword,
                             string proxyAdresse,
                             string proxyUser, string proxyPw)
        {
           // The splash window is shown and DoEvents is called so that it paints before the
           // blocking database and network work starts.
           SplashFenster splashFenster = new SplashFenster();
           splashFenster.Text = "Cyvavo Informatik UPS WebService";
           splashFenster.Show();
           Application.DoEvents();

           AdsConnection  databaseConnection = new AdsConnection();
           // The transfer folder serves as the data source for a local Advantage server working on
           // CDX tables. Every AdsDbServer below uses this one connection.
           string p = "Data Source =" + uebergabePfad +
                         ";Advantage Server Type =ADS_LOCAL_SERVER;" +
                         "Advantage Table Type =ADS_CDX;"+
                         "LockMode=ADS_COMPATIBLE_LOCKING";
           databaseConnection.ConnectionString = p;
           databaseConnection.Open();
           // With uebergabePfad "transfer\" and importDatei "import", the table opened is
           // "transfer\import".
           AdsDbServer Import = new AdsDbServer(uebergabePfad + importDatei, databaseConnection);
           // Moves to the first record. Every FieldGetStringTrim call below reads this record, and
           // no loop moves on to a later one.
           Import.GoTop();

           TimeInTransitWebReference.TimeInTransitService service = new TimeInTransitWebReference.TimeInTransitService();
           TimeInTransitWebReference.TimeInTransitRequest request = new TimeInTransitWebReference.TimeInTransitRequest();

           // RequestOption
           TimeInTransitWebReference.RequestType requestType = new TimeInTransitWebReference.RequestType();
           // The request option is a fixed one-element array holding a single space and does not
           // come from the import record.
           requestType.RequestOption = new string[1];
           requestType.RequestOption[0] = " ";
           // TransactionReference
           TimeInTransitWebReference.TransactionReferenceType transactionReference = new TimeInTransitWebReference.TransactionReferenceType();
           // RETRCC is copied into the customer context here. The context the response returns is
           // written back to the export field of the same name, so a result can be matched to its
           // request.
           transactionReference.CustomerContext = Import.FieldGetStringTrim("RETRCC");
           requestType.TransactionReference = transactionReference;
           request.Request = requestType;

           // ShipFrom
           TimeInTransitWebReference.RequestShipFromType shipFrom = new TimeInTransitWebReference.RequestShipFromType();
           TimeInTransitWebReference.RequestShipFromAddressType shipFromAddress = new TimeInTransitWebReference.RequestShipFromAddressType();
           // Optional elements are assigned only when the trimmed field is non-empty, so blank
           // fields leave them null. City, country code and postal code are always assigned, even
           // when empty.
           if(!Import.FieldGetStringTrim("TTSFADTO").Equals(string.Empty))
           {
               shipFromAddress.Town = Import.FieldGetStringTrim("TTSFADTO");
           }
           shipFromAddress.City = Import.FieldGetStringTrim("TTSFADCI");
           if(!Import.FieldGetStringTrim("TTSFADSP").Equals(string.Empty))
           {
               shipFromAddress.StateProvinceCode = Import.FieldGetStringTrim("TTSFADSP");
           }
           shipFromAddress.CountryCode = Import.FieldGetStringTrim("TTSFADCC");
           shipFromAddress.PostalCode = Import.FieldGetStringTrim("TTSFADPC");
           shipFrom.Address = shipFromAddress;
           request.ShipFrom = shipFrom;

           // ShipTo
           TimeInTransitWebReference.RequestShipToType shipTo = new TimeInTransitWebReference.RequestShipToType();
           TimeInTransitWebReference.RequestShipToAddressType shipToAddress = new TimeInTransitWebReference.RequestShipToAddressType();
           if(!Import.FieldGetStringTrim("TTSTADTO").Equals(string.Empty))
           { shipToAddress.Town = Import.FieldGetStringTrim("TTSTADTO");}
           shipToAddress.City = Import.FieldGetStringTrim("TTSTADCI");
           if(!Import.FieldGetStringTrim("TTSTADSP").Equals(string.Empty))
           {shipToAddress.StateProvinceCode = Import.FieldGetStringTrim("TTSTADSP");}
           shipToAddress.CountryCode = Import.FieldGetStringTrim("TTSTADCC");
           shipToAddress.PostalCode = Import.FieldGetStringTrim("TTSTADPC");
           shipTo.Address = shipToAddress;
           request.ShipTo = shipTo;

           // Pickup
           TimeInTransitWebReference.PickupType pickup = new TimeInTransitWebReference.PickupType();
           // The pickup date is always sent. The pickup time is set only when TTPITI holds text.
           pickup.Date = Import.FieldGetStringTrim("TTPIDA");
           if(!Import.FieldGetStringTrim("TTPITI").Equals(string.Empty))
           {
               pickup.Time = Import.FieldGetStringTrim("TTPITI");
           }
           request.Pickup = pickup;

           // ShipmmentWeight
           if(!Import.FieldGetStringTrim("TTSWCO").Equals(string.Empty))
           {
               // The weight block is built only when the unit code TTSWCO is filled. The
               // description and the weight are then copied as they are, even when empty.
               TimeInTransitWebReference.ShipmentWeightType shipmentWeight = new TimeInTransitWebReference.ShipmentWeightType();
               TimeInTransitWebReference.CodeDescriptionType uom = new TimeInTransitWebReference.CodeDescriptionType();
               uom.Code = Import.FieldGetStringTrim("TTSWCO");
               uom.Description = Import.FieldGetStringTrim("TTSWDE");
               shipmentWeight.UnitOfMeasurement = uom;
               shipmentWeight.Weight = Import.FieldGetStringTrim("TTSWWE");
               request.ShipmentWeight = shipmentWeight;
           }

           // TotalPackagesInShipment
           request.TotalPackagesInShipment = Import.FieldGetStringTrim("TTTP");

           // InvoiceLine Warum geht das bei UPS nur zusammen
           if(!Import.FieldGetStringTrim("TTILCC").Equals(string.Empty) && !Import.FieldGetStringTrim("TTILMV").Equals(string.Empty) && Convert.ToDecimal(Import.FieldGetStringTrim("TTILMV")) != (decimal)0.0)
           {
               // The invoice total is sent only when a currency code is present and the value is
               // filled and not zero. For example, currency set with value 0.00 or an empty value
               // sends no invoice line at all.
               TimeInTransitWebReference.InvoiceLineTotalType invoiceLineTotal = new TimeInTransitWebReference.InvoiceLineTotalType();
               // This check runs before the try block. A TTILMV that Convert.ToDecimal cannot
               // parse therefore throws to the caller, and no export record is written. The value
               // is sent as the trimmed string, not as the parsed decimal.
               invoiceLineTotal.CurrencyCode = Import.FieldGetStringTrim("TTILCC");
               invoiceLineTotal.MonetaryValue = Import.FieldGetStringTrim("TTILMV");
               request.InvoiceLineTotal = invoiceLineTotal;
           }

           // BillType
           if(!Import.FieldGetStringTrim("TTBT").Equals(string.Empty))
           {
               // Bill type and maximum list size below are optional and stay null when their
               // fields are blank.
               request.BillType = Import.FieldGetStringTrim("TTBT");
           }

           // MaximumListSize
           if(!Import.FieldGetStringTrim("TTML").Equals(string.Empty))
           {
               request.MaximumListSize = Import.FieldGetStringTrim("TTML");
           }

           // The security header combines the access license number with the username and
           // password. It is attached to the service object so that it goes out with the call.
           TimeInTransitWebReference.UPSSecurity upss = new TimeInTransitWebReference.UPSSecurity();
           TimeInTransitWebReference.UPSSecurityServiceAccessToken upssSvcAccessToken = new TimeInTransitWebReference.UPSSecurityServiceAccessToken();
           upssSvcAccessToken.AccessLicenseNumber = accessLicenseNumber;
           upss.ServiceAccessToken = upssSvcAccessToken;
           TimeInTransitWebReference.UPSSecurityUsernameToken upssUsrNameToken = new TimeInTransitWebReference.UPSSecurityUsernameToken();
           upssUsrNameToken.Username = upsUsername;
           upssUsrNameToken.Password = upsPassword;
           upss.UsernameToken = upssUsrNameToken;
           service.UPSSecurityValue = upss;

           service.Credentials = CredentialCache.DefaultCredentials;
           // WebProxy(address, true) sets BypassOnLocal, so local addresses skip the given proxy.
           // An empty address falls back to the proxy configured in the system.
           service.Proxy = (proxyAdresse.Equals(string.Empty))
                           ? WebRequest.GetSystemWebProxy()
                           : new WebProxy(proxyAdresse, true);
           // Named credentials are used only when proxyUser is filled. Otherwise the default
           // credentials of the process are sent to the proxy.
           service.Proxy.Credentials = (proxyUser.Equals(string.Empty))
                                     ? CredentialCache.DefaultCredentials
                                     : new NetworkCredential(proxyUser, proxyPw);
           // The caller's URL replaces the endpoint stored in the generated service class.
           service.Url = url;
           // Export is opened before the try block so both catch blocks can append an error record
           // to it.
           AdsDbServer Export = new AdsDbServer(uebergabePfad + exportDatei, databaseConnection);
           try
           {
               System.Xml.Serialization.XmlSerializer sendSerializer = new System.Xml.Serialization.XmlSerializer(typeof(TimeInTransitWebReference.TimeInTransitRequest));
               System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
               settings.Indent = true;

               // The request is written to disk before it is sent, so a copy exists even when the
               // call fails. XmlWriter.Create replaces any file left by an earlier run.
               System.Xml.XmlWriter sendWriter = System.Xml.XmlWriter.Create(uebergabePfad + "TimeInTransitRequestSend.xml", settings);
               sendSerializer.Serialize(sendWriter, request);
               sendWriter.Close();

               // A SOAP fault from UPS arrives here as a SoapException and is handled by the first
               // catch block.
               TimeInTransitWebReference.TimeInTransitResponse response = service.ProcessTimeInTransit(request);

               System.Xml.Serialization.XmlSerializer returnSerializer = new System.Xml.Serialization.XmlSerializer(typeof(TimeInTransitWebReference.TimeInTransitResponse));
               // The same writer variable is reused for the response file after the request writer
               // has been closed.
               sendWriter = System.Xml.XmlWriter.Create(uebergabePfad + "TimeInTransitRequestReturn.xml", settings);
               returnSerializer.Serialize(sendWriter, response);
               sendWriter.Close();

               // A single record is appended for the response, and every Export field below, in
               // both branches, goes into it.
               Export.Append();
               Export.FieldputString("RERSC",response.Response.ResponseStatus.Code);
               if(response.Response.ResponseStatus.Description != null)
               {
                   Export.FieldputString("RERSD",response.Response.ResponseStatus.Description);
               }
               if(response.Response.Alert != null)
               {
                   // At most eight alerts are stored, in numbered fields REALCO1/REALDE1 through
                   // REALCO8/REALDE8. With ten alerts, only the first eight are kept. With three,
                   // fields 4 to 8 stay unset.
                   for(int i = 0;i < Math.Min(response.Response.Alert.Length,8);i++)
                   {
                       Export.FieldputString("REALCO" + (i+1).ToString(),response.Response.Alert[i].Code);
                       Export.FieldputString("REALDE" + (i+1).ToString(),response.Response.Alert[i].Description);
                   }
               }
               Export.FieldputString("RETRCC",response.Response.TransactionReference.CustomerContext);

               // item abfragen
               if(response.Item is TimeInTransitWebReference.TransitResponseType)
               {
                   // RESPTYPE tells the reader of the export table which kind of answer was
                   // received and so which of the two other tables may hold data.
                   Export.FieldputString("RESPTYPE","TransitResponse");
                   TimeInTransitWebReference.TransitResponseType trt = (TimeInTransitWebReference.TransitResponseType)response.Item;

                   // ShipFrom
                   if(trt.ShipFrom.Address.Town != null)
                   {
                       Export.FieldputString("RETRSFTO",trt.ShipFrom.Address.Town);
                   }
                   Export.FieldputString("RETRSFCI",trt.ShipFrom.Address.City);
                   if(trt.ShipFrom.Address.StateProvinceCode != null)
                   {
                       // The state or province code is stored in RETRSFPC and the postal code in
                       // RETRSFPO. The ship-to block below follows the same pattern with RETRST
                       // fields.
                       Export.FieldputString("RETRSFPC",trt.ShipFrom.Address.StateProvinceCode);
                   }
                   Export.FieldputString("RETRSFCC",trt.ShipFrom.Address.CountryCode);
                   Export.FieldputString("RETRSFCO",trt.ShipFrom.Address.Country);
                   if(trt.ShipFrom.Address.PostalCode != null)
                   {
                       Export.FieldputString("RETRSFPO",trt.ShipFrom.Address.PostalCode);
                   }
                   // ShipTo
                   if(trt.ShipTo.Address.Town != null)
                   {
                       Export.FieldputString("RETRSTTO",trt.ShipTo.Address.Town);
                   }
                   Export.FieldputString("RETRSTCI",trt.ShipTo.Address.City);
                   if(trt.ShipTo.Address.StateProvinceCode != null)
                   {
                       Export.FieldputString("RETRSTPC",trt.ShipTo.Address.StateProvinceCode);
                   }
                   Export.FieldputString("RETRSTCC",trt.ShipTo.Address.CountryCode);
                   Export.FieldputString("RETRSTCO",trt.ShipTo.Address.Country);
                   if(trt.ShipTo.Address.PostalCode != null)
                   {
                       Export.FieldputString("RETRSTPO",trt.ShipTo.Address.PostalCode);
                   }
                   // The pickup date, weight and invoice values are read without null checks. If
                   // the response leaves one of these objects out, the resulting exception is
                   // handled by the general catch below.
                   Export.FieldputString("RETRPD",trt.PickupDate);
                   Export.FieldputString("RETRSWCO",trt.ShipmentWeight.UnitOfMeasurement.Code);
                   if(trt.ShipmentWeight.UnitOfMeasurement.Description != null)
                   {
                       Export.FieldputString("RETRSWDE",trt.ShipmentWeight.UnitOfMeasurement.Description);
                   }
                   Export.FieldputString("RETRSWWE",trt.ShipmentWeight.Weight);
                   Export.FieldputString("RETRILCC",trt.InvoiceLineTotal.CurrencyCode);
                   Export.FieldputString("RETRILMV",trt.InvoiceLineTotal.MonetaryValue);
                   if(trt.BillType != null)
                   {
                       Export.FieldputString("RETRBT",trt.BillType);
                   }
                   if(trt.MaximumListSize != null)
                   {
                       Export.FieldputString("RETRMX",trt.MaximumListSize);
                   }

                   // ServiceSummary
                   if(trt.ServiceSummary != null && trt.ServiceSummary.Length > 0)
                   {
                       // Each service summary becomes its own record in a separate table. For
                       // example, three services give three records, and the main export record
                       // holds none of them.
                       AdsDbServer ExportServiceSummary = new AdsDbServer(uebergabePfad + exportDateiSum, databaseConnection);
                       foreach(TimeInTransitWebReference.ServiceSummaryType sst in trt.ServiceSummary)
                       {
                           ExportServiceSummary.Append();
                           ExportServiceSummary.FieldputString("RETRSSCO",sst.Service.Code);
                           if(sst.Service.Description != null)
                           {
                               ExportServiceSummary.FieldputString("RETRSSDE",sst.Service.Description);
                           }
                           if(sst.GuaranteedIndicator != null)
                           {
                               // The guaranteed indicator only marks its presence, so it is stored
                               // as "1". When it is absent, RETRSSGI is left unset.
                               ExportServiceSummary.FieldputString("RETRSSGI","1");
                           }
                           if(sst.Disclaimer != null)
                           {
                               ExportServiceSummary.FieldputString("RETRSSDI",sst.Disclaimer);
                           }

                           // Arrival and pickup date and time, and business days in transit, are
                           // written for every service without null checks. The later
                           // EstimatedArrival fields are written only when present.
                           ExportServiceSummary.FieldputString("RETRSSARD",sst.EstimatedArrival.Arrival.Date);
                           ExportServiceSummary.FieldputString("RETRSSART",sst.EstimatedArrival.Arrival.Time);
                           ExportServiceSummary.FieldputString("RETRSSBD",sst.EstimatedArrival.BusinessDaysInTransit);
                           ExportServiceSummary.FieldputString("RETRSSPUD",sst.EstimatedArrival.Pickup.Date);
                           ExportServiceSummary.FieldputString("RETRSSPUT",sst.EstimatedArrival.Pickup.Time);
                           if(sst.EstimatedArrival.DayOfWeek != null)
                           {
                               ExportServiceSummary.FieldputString("RETRSSDW",sst.EstimatedArrival.DayOfWeek);
                           }
                           if(sst.EstimatedArrival.CustomerCenterCutoff != null)
                           {
                               ExportServiceSummary.FieldputString("RETRSSCC",sst.EstimatedArrival.CustomerCenterCutoff);
                           }
                           if(sst.EstimatedArrival.DelayCount != null)
                           {
                               ExportServiceSummary.FieldputString("RETRSSDC",sst.EstimatedArrival.DelayCount);
                           }
                           if(sst.EstimatedArrival.HolidayCount != null)
                           {
                               ExportServiceSummary.FieldputString("RETRSSHC",sst.EstimatedArrival.HolidayCount);
                           }
                           if(sst.EstimatedArrival.RestDays != null)
                           {
                               ExportServiceSummary.FieldputString("RETRSSRD",sst.EstimatedArrival.RestDays);
                           }
                           if(sst.EstimatedArrival.TotalTransitDays != null)
                           {
                               ExportServiceSummary.FieldputString("RETRSSTT",sst.EstimatedArrival.TotalTransitDays);
                           }
                           if(sst.SaturdayDelivery != null)
                           {
                               ExportServiceSummary.FieldputString("RETRSSSD",sst.SaturdayDelivery);
                           }
                           if(sst.SaturdayDeliveryDisclaimer != null)
                           {
                               ExportServiceSummary.FieldputString("RETRSSSDD",sst.SaturdayDeliveryDisclaimer);
                           }
                       }
                       // The summary table is closed once every service has been written and
                       // before the main record is finished.
                       ExportServiceSummary.Close();
                   }

                   // Feld AutoDutyCode
                   if(trt.AutoDutyCode != null)
                   {
                       // The auto duty code and the disclaimer of the transit answer go into the
                       // main export record, not into the summary table.
                       Export.FieldputString("RETRAD",trt.AutoDutyCode);
                   }
                   // Disclaimer
                   if(trt.Disclaimer != null)
                   {
                       Export.FieldputString("RETRDI",trt.Disclaimer);
                   }
               }
               else if (response.Item is TimeInTransitWebReference.CandidateResponseType)
               {
                   Export.FieldputString("RESPTYPE","CandidateResponse");
                   // The candidate table is opened whenever a candidate answer arrives and is
                   // closed after both lists, even if both lists are empty.
                   AdsDbServer ExportCandidateResponse = new AdsDbServer(uebergabePfad + exportDateiCan, databaseConnection);
                   TimeInTransitWebReference.CandidateResponseType crt = (TimeInTransitWebReference.CandidateResponseType)response.Item;
                   if(crt.ShipFromList != null && crt.ShipFromList.Length > 0)
                   {
                       foreach(TimeInTransitWebReference.CandidateType res in crt.ShipFromList)
                       {
                           // Origin and destination candidates share one table. Origin records
                           // fill the RECRSF fields and destination records fill the RECRST
                           // fields. For example, two origin and three destination candidates give
                           // five records, and the first two carry only RECRSF values.
                           ExportCandidateResponse.Append();
                           if(res.Address.Town != null)
                           {
                               ExportCandidateResponse.FieldputString("RECRSFTO",res.Address.Town);
                           }
                           ExportCandidateResponse.FieldputString("RECRSFCI",res.Address.City);
                           if(res.Address.StateProvinceCode != null)
                           {
                               ExportCandidateResponse.FieldputString("RECRSFPC",res.Address.StateProvinceCode);
                           }
                           ExportCandidateResponse.FieldputString("RECRSFCC",res.Address.CountryCode);
                           // A candidate can give a postal code range. The low and high ends are
                           // stored separately and only when present.
                           if(res.Address.PostcodePrimaryLow != null)
                           {
                               ExportCandidateResponse.FieldputString("RECRSFPOL",res.Address.PostcodePrimaryLow);
                           }
                           if(res.Address.PostcodePrimaryHigh != null)
                           {
                               ExportCandidateResponse.FieldputString("RECRSFPOH",res.Address.PostcodePrimaryHigh);
                           }
                       }
                   }
                   if(crt.ShipToList != null && crt.ShipToList.Length > 0)
                   {
                       foreach(TimeInTransitWebReference.CandidateType res in crt.ShipToList)
                       {
                           // Each destination candidate gets its own appended record, so one
                           // record never holds both an origin and a destination address.
                           ExportCandidateResponse.Append();
                           if(res.Address.Town != null)
                           {
                               ExportCandidateResponse.FieldputString("RECRSTTO",res.Address.Town);
                           }
                           ExportCandidateResponse.FieldputString("RECRSTCI",res.Address.City);
                           if(res.Address.StateProvinceCode != null)
                           {
                               ExportCandidateResponse.FieldputString("RECRSTPC",res.Address.StateProvinceCode);
                           }
                           ExportCandidateResponse.FieldputString("RECRSTCC",res.Address.CountryCode);
                           if(res.Address.PostcodePrimaryLow != null)
                           {
                               ExportCandidateResponse.FieldputString("RECRSTPOL",res.Address.PostcodePrimaryLow);
                           }
                           if(res.Address.PostcodePrimaryHigh != null)
                           {
                               ExportCandidateResponse.FieldputString("RECRSTPOH",res.Address.PostcodePrimaryHigh);
                           }
                       }
                   }
                   ExportCandidateResponse.Close();
               }
               Export.Close();
           }
           catch (System.Web.Services.Protocols.SoapException e)
           {
               // The fault detail text is preferred over the exception message because UPS puts
               // its error description in the detail element. The error is appended as a new
               // record. If the failure happened after the response record was appended, the
               // export table ends up with two records.
               new ErrorHandler(e, uebergabePfad, false);
               Export.Append();
               Export.FieldputString("ERRMESS",e.Detail != null ? e.Detail.InnerText : e.Message);
           }
           catch (System.Exception e)
           {
               // Any other failure inside the try block, including one while reading the response,
               // is passed to the library error handler. Its message is then stored in a newly
               // appended record.
               new CyvavoLib.ErrorHandler(e, uebergabePfad);
               Export.Append();
               Export.FieldputString("ERRMESS",e.Message);
           }
           // Both a successful run and a caught exception reach these closes. The export table is
           // closed first, then the import table, then the shared connection.
           Export.Close();
           Import.Close();
           databaseConnection.Close();
       }
    }
}
