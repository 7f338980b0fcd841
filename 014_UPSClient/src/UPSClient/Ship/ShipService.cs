/*
 * Runs one UPS shipment transaction against tables in an Advantage local database. The constructor
 * opens the import tables at the transfer path and assembles a ShipmentRequest from their records:
 * GetRequest, GetShipmentType, GetLabel and GetReceipt read the current shipment record, and
 * GetShipmentType also walks the package table and calls getShipmentServiceOptions, which walks
 * the product table. The request goes through the generated SOAP proxy with a UPSSecurity header
 * and a chosen HTTP proxy. Both the request and the response are also written to XML files. The
 * response's status, charges, weight, identifiers and per-package results become rows in three
 * export tables, and Base64 images become files whose names are stored in those rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using CyvavoLib;
using UPSClient.ShipWebReference;
using _AdsDbServer = CyvavoLib.AdsDbServer;
using _ShipService = UPSClient.ShipWebReference.ShipService;
using Advantage.Data.Provider;
using System.Drawing;
using System.Drawing.Imaging;

namespace UPSClient.Ship
{
    /// <summary>
    /// Shares its name with the generated SOAP proxy class, so the proxy is reached through the
    /// _ShipService alias. Inside this class, ShipService means this type. The class has no fields:
    /// every table handle, the connection and the request are locals of the constructor, and the
    /// builders receive them as parameters.
    /// </summary>
    class ShipService
    {
        /// <summary>
        /// The whole transaction runs as a side effect of construction, so the object itself
        /// carries no result. Callers see the outcome only in the export tables and the files under
        /// uebergabePfad. Every file-name parameter is appended to uebergabePfad by plain string
        /// concatenation. url overrides the proxy endpoint, the three UPS credentials go into the
        /// security header, and the three proxy parameters choose the HTTP proxy and its login.
        /// Steps run in this order: splash, connection, import tables, request, header, proxy,
        /// export tables, call, export, close.
        /// </summary>
        public ShipService(String url, string uebergabePfad, string importDatei, string exportDatei, string accessLicenseNumber, string upsUsername, string upsPassword, string proxyAdresse, string proxyUser, string proxyPw, string importDateiProduct, string importDateiPackage, string exportDateiPackage, string exportDateiAlert)
        {
            SplashFenster wfmSplash = new SplashFenster() { Text = "Cyvavo Informatik UPS WebService" };
            // The splash is shown modelessly. Application.DoEvents then handles pending window
            // messages so the window can paint before the long blocking database and network work
            // that follows on the same thread.
            wfmSplash.Show();
            Application.DoEvents();

            AdsConnection adsCon = new AdsConnection();
            // uebergabePfad is the Data Source directory. The same string is later joined directly
            // to every table and output file name, so it must already end with a path separator or
            // the names would run together. ADS_LOCAL_SERVER opens the tables through the local
            // engine. ADS_CDX selects the CDX table type, and ADS_COMPATIBLE_LOCKING sets the lock
            // mode named in the string.
            adsCon.ConnectionString = @"Data Source =" + uebergabePfad + @";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
            adsCon.Open();

            _AdsDbServer dbImport = new _AdsDbServer(uebergabePfad + importDatei, adsCon);
            // GoTop puts the shipment table on its first record, and no code here moves it
            // afterwards. Every dbImport field read in this class therefore comes from that one
            // record, so exactly one shipment is sent per run, however many records the table
            // holds.
            dbImport.GoTop();

            // The product and package tables share the connection but are not positioned here.
            // getShipmentServiceOptions and GetShipmentType each call GoTop on them before walking
            // every record.
            _AdsDbServer dbImportProduct = new _AdsDbServer(uebergabePfad + importDateiProduct, adsCon);
            _AdsDbServer dbImportPackage = new _AdsDbServer(uebergabePfad + importDateiPackage, adsCon);

            _ShipService service = new _ShipService();
            ShipmentRequest request = new ShipmentRequest();
            // The request is built before the try block further down. An exception raised while
            // reading fields here therefore leaves the constructor instead of being written as
            // ERRMESS, because the export tables are not yet open. One example is a
            // FormatException from Int32.Parse on a CN22 quantity such as "2.5".
            request.Request = GetRequest(dbImport);
            // GetShipmentType takes all three import tables: the product table is passed on to
            // getShipmentServiceOptions, and the package table supplies one PackageType per
            // record.
            request.Shipment = GetShipmentType(dbImport,dbImportProduct,dbImportPackage);
            request.LabelSpecification = GetLabel(dbImport);
            // The receipt specification is attached only when the receipt image format code RSIFCO
            // is non-empty after trimming. Otherwise ReceiptSpecification stays null and
            // GetReceipt is never called.
            if (!dbImport.FieldGetStringTrim("RSIFCO").Equals(String.Empty))
            {
                request.ReceiptSpecification = GetReceipt(dbImport);
            }

            // The UPSSecurity header combines an access-license token and a username/password
            // token. It is attached to the proxy through UPSSecurityValue before ProcessShipment
            // is called, so every request in this run carries the same credentials.
            UPSSecurity upss = new UPSSecurity();
            UPSSecurityServiceAccessToken upssSvcAccessToken = new UPSSecurityServiceAccessToken();
            upssSvcAccessToken.AccessLicenseNumber = accessLicenseNumber;
            upss.ServiceAccessToken = upssSvcAccessToken;
            UPSSecurityUsernameToken upssUsrNameToken = new UPSSecurityUsernameToken();
            upssUsrNameToken.Username = upsUsername;
            upssUsrNameToken.Password = upsPassword;
            upss.UsernameToken = upssUsrNameToken;
            service.UPSSecurityValue = upss;

            // DefaultCredentials passes the logged-on Windows identity to the service endpoint
            // itself. This is separate from the proxy credentials set just below.
            service.Credentials = CredentialCache.DefaultCredentials;
            // A non-empty proxyAdresse gets an explicit WebProxy whose second argument, true,
            // bypasses the proxy for local addresses. An empty one falls back to the
            // system-configured proxy returned by WebRequest.GetSystemWebProxy.
            if (!proxyAdresse.Equals(String.Empty)) {
                service.Proxy = new WebProxy(proxyAdresse, true);
            } else {
                service.Proxy = System.Net.WebRequest.GetSystemWebProxy();
            }
            // The credentials go onto whichever proxy object was chosen above. A non-empty
            // proxyUser sends proxyUser and proxyPw. An empty one sends the default network
            // credentials of the current user, and proxyPw is then ignored.
            if (!proxyUser.Equals(String.Empty))
            {
                service.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPw);
            }
            else
            {
                service.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
            }
            // The url parameter replaces the endpoint compiled into the proxy, so the same build
            // can target a test or a production address chosen by the caller.
            service.Url = url;

          // The three export tables are opened before the try so that both catch blocks can append
          // an error row to dbExport. The package and alert tables are written only on success.
          _AdsDbServer dbExport = new _AdsDbServer(uebergabePfad + exportDatei, adsCon);
          _AdsDbServer dbExportPackage = new _AdsDbServer(uebergabePfad + exportDateiPackage, adsCon);
          _AdsDbServer dbExportAlert = new _AdsDbServer(uebergabePfad + exportDateiAlert, adsCon);

          try
          {
              XmlSerializer xmlSer = new XmlSerializer(typeof(ShipmentRequest));
              XmlWriter xmlWriter;
              XmlWriterSettings settings = new XmlWriterSettings();
              settings.Indent = true;

              // The serialized request is written before the call, so UPS_ShipmentRequestSend.xml
              // exists even when ProcessShipment fails. XmlWriter.Create on a path replaces any
              // file of that name left by an earlier run.
              xmlWriter = XmlWriter.Create(uebergabePfad + "UPS_ShipmentRequestSend.xml");
              xmlSer.Serialize(xmlWriter, request);
              xmlWriter.Close();

              // ProcessShipment blocks until the service answers. A SOAP fault surfaces as
              // SoapException and goes to the first catch, and the return XML is then not written.
              // On success, the response is serialized with a new XmlSerializer for
              // ShipmentResponse into UPS_ShipmentRequestReturn.xml, again replacing any older
              // file.
              ShipmentResponse response = service.ProcessShipment(request);
              xmlSer = new XmlSerializer(typeof(ShipmentResponse));
              xmlWriter = XmlWriter.Create(uebergabePfad + "UPS_ShipmentRequestReturn.xml");
              xmlSer.Serialize(xmlWriter, response);
              xmlWriter.Close();

              // Exactly one row is appended to the main export table for a successful call. Every
              // later dbExport.FieldputString in this block fills that same row, starting with the
              // response status code and description.
              dbExport.Append();
              dbExport.FieldputString("RERSCO", response.Response.ResponseStatus.Code);
              dbExport.FieldputString("RERSDE", response.Response.ResponseStatus.Description);

              // Each alert becomes its own row in the alert table, in response order, with its
              // code and description only. No field ties these rows to the shipment row, so the
              // two are matched only by coming from the same run. A null Alert array writes no
              // alert rows.
              if (response.Response.Alert != null)
              {
                  for (int i = 0; i < response.Response.Alert.Length; i++)
                  {
                      dbExportAlert.Append();
                      dbExportAlert.FieldputString("RERSALCO", response.Response.Alert[i].Code);
                      dbExportAlert.FieldputString("RERSALDE", response.Response.Alert[i].Description);
                  }
              }

              // CustomerContext comes back only when GetRequest sent a TransactionReference built
              // from TRCC. Both levels are null-checked because either may be absent.
              if (response.Response.TransactionReference != null && response.Response.TransactionReference.CustomerContext != null) {
                  dbExport.FieldputString("RERSTRCC", response.Response.TransactionReference.CustomerContext);
              }

              // The charge blocks below each write a pair of string fields: a currency code (…CC)
              // and a monetary value (…MV). Each pair is written only when its charge object is
              // present. Fields that are skipped stay at whatever Append gave the new row.
              if (response.ShipmentResults.ShipmentCharges.RateChart != null) {
                  dbExport.FieldputString("RESRSCRC", response.ShipmentResults.ShipmentCharges.RateChart);
              }

              if (response.ShipmentResults.ShipmentCharges.TransportationCharges != null)
              {
                  dbExport.FieldputString("RESRSCTCCC", response.ShipmentResults.ShipmentCharges.TransportationCharges.CurrencyCode);
                  dbExport.FieldputString("RESRSCTCMV", response.ShipmentResults.ShipmentCharges.TransportationCharges.MonetaryValue);
              }

              // Service option charges are checked at two levels, and currency code and monetary
              // value are each written only when non-null. Transportation and total charges write
              // both fields once their container is present.
              if (response.ShipmentResults.ShipmentCharges.ServiceOptionsCharges != null)
              {
                  if (response.ShipmentResults.ShipmentCharges.ServiceOptionsCharges.CurrencyCode != null) {
                      dbExport.FieldputString("RESRSCSOCC", response.ShipmentResults.ShipmentCharges.ServiceOptionsCharges.CurrencyCode);
                  }

                  if (response.ShipmentResults.ShipmentCharges.ServiceOptionsCharges.MonetaryValue != null) {
                      dbExport.FieldputString("RESRSCSOMV", response.ShipmentResults.ShipmentCharges.ServiceOptionsCharges.MonetaryValue);
                  }
              }
 
              if (response.ShipmentResults.ShipmentCharges.TotalCharges != null)
              {
                  dbExport.FieldputString("RESRSCTOCC", response.ShipmentResults.ShipmentCharges.TotalCharges.CurrencyCode);
                  dbExport.FieldputString("RESRSCTOMV", response.ShipmentResults.ShipmentCharges.TotalCharges.MonetaryValue);
              }

              // The FRS block writes gross charge, discount amount, discount percentage and net
              // charge. Each is written only when present. Its TransportationCharges container is
              // read directly once FRSShipmentData exists.
              if (response.ShipmentResults.FRSShipmentData != null) {

                  if (response.ShipmentResults.FRSShipmentData.TransportationCharges.GrossCharge != null) {
                      dbExport.FieldputString("RESRFDTGCC", response.ShipmentResults.FRSShipmentData.TransportationCharges.GrossCharge.CurrencyCode);
                      dbExport.FieldputString("RESRFDTGCM", response.ShipmentResults.FRSShipmentData.TransportationCharges.GrossCharge.MonetaryValue);
                  }

                  if (response.ShipmentResults.FRSShipmentData.TransportationCharges.DiscountAmount != null) {
                      dbExport.FieldputString("RESRFDTDCC", response.ShipmentResults.FRSShipmentData.TransportationCharges.DiscountAmount.CurrencyCode);
                      dbExport.FieldputString("RESRFDTDCM", response.ShipmentResults.FRSShipmentData.TransportationCharges.DiscountAmount.MonetaryValue);
                  }

                  if (response.ShipmentResults.FRSShipmentData.TransportationCharges.DiscountPercentage != null) {
                      dbExport.FieldputString("RESRFDTDPC", response.ShipmentResults.FRSShipmentData.TransportationCharges.DiscountPercentage);
                  }

                  if (response.ShipmentResults.FRSShipmentData.TransportationCharges.NetCharge != null) {
                      dbExport.FieldputString("RESRFDTNCC", response.ShipmentResults.FRSShipmentData.TransportationCharges.NetCharge.CurrencyCode);
                      dbExport.FieldputString("RESRFDTNCM", response.ShipmentResults.FRSShipmentData.TransportationCharges.NetCharge.MonetaryValue);
                  }
              }            

              // The billing weight's unit code and weight value are written for every successful
              // response. Only the unit description is optional.
              dbExport.FieldputString("RESRBWUMCO", response.ShipmentResults.BillingWeight.UnitOfMeasurement.Code);
              if (response.ShipmentResults.BillingWeight.UnitOfMeasurement.Description != null) {
                  dbExport.FieldputString("RESRBWUMDE", response.ShipmentResults.BillingWeight.UnitOfMeasurement.Description);
              }
              dbExport.FieldputString("RESRBWWE", response.ShipmentResults.BillingWeight.Weight);

              // The shipment identification number is stored here. It also prefixes the control
              // log receipt, shipment form, COD and high value report file names written further
              // down.
              if (response.ShipmentResults.ShipmentIdentificationNumber != null) {
                  dbExport.FieldputString("RESRSN", response.ShipmentResults.ShipmentIdentificationNumber);
              }

              // Each package result gets one row in the package export table, in response order.
              // All label, receipt and form fields of that result go into that row. i is set to 1
              // before the loop and is placed into each package's file names.
              if (response.ShipmentResults.PackageResults.Length != 0)
              {
                  Int32 i = 1;
                  foreach (PackageResultsType packageResult in response.ShipmentResults.PackageResults)
                  {
                      dbExportPackage.Append();
                      // The tracking number is written first. It also starts every file name built
                      // for this package, which keeps files of different packages apart.
                      dbExportPackage.FieldputString("RESRPRTN", packageResult.TrackingNumber);

                      // Only the first accessorial of the array is exported, as code plus optional
                      // description. Any further entries are not written.
                      if (packageResult.Accessorial != null) {
                          dbExportPackage.FieldputString("RESRPRAAC", packageResult.Accessorial[0].Code);
                          if (packageResult.Accessorial[0].Description != null) {
                              dbExportPackage.FieldputString("RESRPRAAD", packageResult.Accessorial[0].Description);
                          }
                      }

                      if (packageResult.ServiceOptionsCharges != null) {
                          dbExportPackage.FieldputString("RESRPRSOC", packageResult.ServiceOptionsCharges.CurrencyCode);
                          dbExportPackage.FieldputString("RESRPRSOM", packageResult.ServiceOptionsCharges.MonetaryValue);
                      }

                      // The label's image format code is written to RESRPRSIC, and its description
                      // only when present. The same format code then serves as the file extension
                      // for the label and the international signature image.
                      if (packageResult.ShippingLabel != null)
                      {
                          dbExportPackage.FieldputString("RESRPRSIC", packageResult.ShippingLabel.ImageFormat.Code);
                          if (packageResult.ShippingLabel.ImageFormat.Description != null) {
                              dbExportPackage.FieldputString("RESRPRSID", packageResult.ShippingLabel.ImageFormat.Description);
                          }

                          if (packageResult.ShippingLabel.GraphicImage != null)
                          {
                              // For the first package with tracking number ABC and format code
                              // GIF, the name is ABCP1SLG.GIF. That bare name goes into RESRPRSIG,
                              // while the file itself is created under uebergabePfad.
                              String filename = packageResult.TrackingNumber + "P" + i.ToString() + "SLG." + packageResult.ShippingLabel.ImageFormat.Code;
                              dbExportPackage.FieldputString("RESRPRSIG", filename);
                              Byte[] imageBytes = Convert.FromBase64String(packageResult.ShippingLabel.GraphicImage);
                              // Only the exact code "GIF" is decoded through System.Drawing and
                              // saved again with the GIF encoder, because string.Equals is
                              // case-sensitive. Any other code, including "gif", has its Base64
                              // bytes written to disk unchanged. File.Create replaces an existing
                              // file of the same name.
                              if (packageResult.ShippingLabel.ImageFormat.Code.Equals("GIF")) {
                                  using (var ms = new MemoryStream(imageBytes, 0, imageBytes.Length))
                                  {
                                      Image image = Image.FromStream(ms, true);
                                      image.Save(uebergabePfad + filename, System.Drawing.Imaging.ImageFormat.Gif);
                                  }
                              } else {
                                  using (FileStream fs = File.Create(uebergabePfad + filename, imageBytes.Length))
                                  {
                                      fs.Write(imageBytes, 0, imageBytes.Length);
                                      fs.Close();
                                  }

                              }
                                   
                          }

                          if (packageResult.ShippingLabel.InternationalSignatureGraphicImage != null)
                          {
                              // The international signature image uses "SLI." plus the label's
                              // format code. Its bytes are written raw, with no GIF special case.
                              // Example: ABCP1SLI.GIF for the first package of tracking number
                              // ABC.
                              String filename = packageResult.TrackingNumber + "P" + i.ToString() + "SLI." + packageResult.ShippingLabel.ImageFormat.Code;
                              dbExportPackage.FieldputString("RESRPRSII", filename);
                              Byte[] imageBytes = Convert.FromBase64String(packageResult.ShippingLabel.InternationalSignatureGraphicImage);
                              using (FileStream fs = File.Create(uebergabePfad + filename, imageBytes.Length))
                              {
                                  fs.Write(imageBytes, 0, imageBytes.Length);
                                  fs.Close();
                              }
                          }

                          if (packageResult.ShippingLabel.PDF417 != null)
                          {
                              // The PDF417 data always gets the fixed extension .pdf, whatever the
                              // label format code. Example: ABCP1SLP.pdf. Its name goes into
                              // RESRPRSIP.
                              String filename = packageResult.TrackingNumber + "P" + i.ToString() + "SLP.pdf";
                              dbExportPackage.FieldputString("RESRPRSIP", filename);
                              Byte[] imageBytes = Convert.FromBase64String(packageResult.ShippingLabel.PDF417);
                              using (FileStream fs = File.Create(uebergabePfad + filename, imageBytes.Length))
                              {
                                  fs.Write(imageBytes, 0, imageBytes.Length);
                                  fs.Close();
                              }
                          }
                      }

                      // Receipt and form fields go into the package row appended above.
                      if (packageResult.ShippingReceipt != null)
                      {
                          // The receipt's format code and optional description are written to the
                          // package row. The file name uses "S" instead of "P" and the fixed
                          // extension .html, whatever the format code. Example: ABCS1SR.html,
                          // stored in RESRPRRIG.
                          dbExportPackage.FieldputString("RESRPRRIC", packageResult.ShippingReceipt.ImageFormat.Code);
                          if (packageResult.ShippingReceipt.ImageFormat.Description != null) {
                              dbExportPackage.FieldputString("RESRPRRID", packageResult.ShippingReceipt.ImageFormat.Description);
                          }

                          String filename = packageResult.TrackingNumber + "S" + i.ToString() + "SR.html";
                          dbExportPackage.FieldputString("RESRPRRIG", filename);
                          Byte[] imageBytes = Convert.FromBase64String(packageResult.ShippingReceipt.GraphicImage);
                          using (FileStream fs = File.Create(uebergabePfad + filename, imageBytes.Length))
                          {
                              fs.Write(imageBytes, 0, imageBytes.Length);
                              fs.Close();
                          }
                      }

                      if (packageResult.Form != null)
                      {
                          // A package form's code and description are written whenever Form is
                          // present. The nested image format is read only after checking that
                          // Image and its ImageFormat are non-null.
                          dbExportPackage.FieldputString("RESRPRFOC", packageResult.Form.Code);
                          dbExportPackage.FieldputString("RESRPRFOD", packageResult.Form.Description);
                          if (packageResult.Form.Image != null && packageResult.Form.Image.ImageFormat != null) {
                              dbExportPackage.FieldputString("RESRPRFIC", packageResult.Form.Image.ImageFormat.Code);
                              if (packageResult.Form.Image.ImageFormat.Description != null) {
                                  dbExportPackage.FieldputString("RESRPRFID", packageResult.Form.Image.ImageFormat.Description);
                              }
                          }

                          dbExportPackage.FieldputString("RESRPRFIC", packageResult.Form.Code);

                          if (packageResult.Form.Image != null)
                          {
                              dbExportPackage.FieldputString("RESRPRFIC", packageResult.Form.Image.ImageFormat.Code);
                              // The form file extension comes from the form code, not from the
                              // image format. A form without an image gets no file.
                              String filename = packageResult.TrackingNumber + "P" + i.ToString() + "FO." + packageResult.Form.Code;
                              // With tracking number ABC and form code X, the stored name is
                              // ABCP1FO.X. The decoded bytes are written raw under uebergabePfad.
                              dbExportPackage.FieldputString("RESRPRFIG", filename);
                              Byte[] imageBytes = Convert.FromBase64String(packageResult.Form.Image.GraphicImage);
                              using (FileStream fs = File.Create(uebergabePfad + filename, imageBytes.Length))
                              {
                                  fs.Write(imageBytes, 0, imageBytes.Length);
                                  fs.Close();
                              }
                          }

                          // The form group id and its name are optional and are written only when
                          // the response carries them.
                          if (packageResult.Form.FormGroupId != null) {
                              dbExportPackage.FieldputString("RESRPRFFG", packageResult.Form.FormGroupId);
                          }

                          if (packageResult.Form.FormGroupIdName != null) {
                              dbExportPackage.FieldputString("RESRPRFFN", packageResult.Form.FormGroupIdName);
                          }
                      }
                  }
              }

              // Only the first control log receipt is exported, into the shipment row. Its file
              // name is the shipment identification number plus "CLR." plus the image format code.
              // Example: for id S1 and code PDF, the name is S1CLR.PDF.
              if (response.ShipmentResults.ControlLogReceipt != null) {
                  dbExport.FieldputString("RESRCRIFCO", response.ShipmentResults.ControlLogReceipt[0].ImageFormat.Code);
                  if (response.ShipmentResults.ControlLogReceipt[0].ImageFormat.Description != null) {
                      dbExport.FieldputString("RESRCRIFDE", response.ShipmentResults.ControlLogReceipt[0].ImageFormat.Description);
                  }
                  String filename = response.ShipmentResults.ShipmentIdentificationNumber + "CLR." + response.ShipmentResults.ControlLogReceipt[0].ImageFormat.Code;
                  dbExport.FieldputString("RESRCRIFDG", filename);
                  Byte[] imageBytes = Convert.FromBase64String(response.ShipmentResults.ControlLogReceipt[0].GraphicImage);
                  using (FileStream fs = File.Create(uebergabePfad + filename, imageBytes.Length))
                  {
                      fs.Write(imageBytes, 0, imageBytes.Length);
                      fs.Close();
                  }
              }

              // The shipment-level form fills the shipment row, not a package row. Unlike the
              // package form, its file extension is taken from the image format code. Example: for
              // id S1 and image code PDF, the name is S1FO.PDF, stored in RESRFOIMFG. A form
              // without an image writes only its code, description and group fields.
              if (response.ShipmentResults.Form != null) {

                  dbExport.FieldputString("RESRFOCO", response.ShipmentResults.Form.Code);
                  if (response.ShipmentResults.Form.Description != null) {
                      dbExport.FieldputString("RESRFODE", response.ShipmentResults.Form.Description);
                  }

                  if (response.ShipmentResults.Form.Image != null) {
                      dbExport.FieldputString("RESRFOIMFC", response.ShipmentResults.Form.Image.ImageFormat.Code);
                      if (response.ShipmentResults.Form.Image.ImageFormat.Description != null) {
                          dbExport.FieldputString("RESRFOIMFD", response.ShipmentResults.Form.Image.ImageFormat.Description);
                      }

                      String filename = response.ShipmentResults.ShipmentIdentificationNumber + "FO." + response.ShipmentResults.Form.Image.ImageFormat.Code;
                      dbExport.FieldputString("RESRFOIMFG", filename);
                      Byte[] imageBytes = Convert.FromBase64String(response.ShipmentResults.Form.Image.GraphicImage);
                      using (FileStream fs = File.Create(uebergabePfad + filename, imageBytes.Length))
                      {
                          fs.Write(imageBytes, 0, imageBytes.Length);
                          fs.Close();
                      }
                  }

                  if (response.ShipmentResults.Form.FormGroupId != null) {
                      dbExport.FieldputString("RESRFOFI", response.ShipmentResults.Form.FormGroupId);
                  }
                  if (response.ShipmentResults.Form.FormGroupIdName != null) {
                      dbExport.FieldputString("RESRFOFN", response.ShipmentResults.Form.FormGroupIdName);
                  }
              }

              // The COD turn-in page is named from the shipment identification number with the
              // fixed suffix COD.html, whatever its format code. Example: S1COD.html in
              // RESRCOIIDG.
              if (response.ShipmentResults.CODTurnInPage != null)
              {
                  dbExport.FieldputString("RESRCOIICO", response.ShipmentResults.CODTurnInPage.Image.ImageFormat.Code);
                  if (response.ShipmentResults.CODTurnInPage.Image.ImageFormat.Description != null) {
                      dbExport.FieldputString("RESRCOIIDE", response.ShipmentResults.CODTurnInPage.Image.ImageFormat.Description);
                  }
                  String filename = response.ShipmentResults.ShipmentIdentificationNumber + "COD.html";
                  dbExport.FieldputString("RESRCOIIDG", filename);
                  Byte[] imageBytes = Convert.FromBase64String(response.ShipmentResults.CODTurnInPage.Image.GraphicImage);
                  using (FileStream fs = File.Create(uebergabePfad + filename, imageBytes.Length))
                  {
                      fs.Write(imageBytes, 0, imageBytes.Length);
                      fs.Close();
                  }
              }

              // The high value report is named from the shipment identification number with the
              // fixed suffix HV.pdf. Example: S1HV.pdf in RESRHVIIDG. Its bytes are written raw.
              if (response.ShipmentResults.HighValueReport != null) {
                  dbExport.FieldputString("RESRHVIICO", response.ShipmentResults.HighValueReport.Image.ImageFormat.Code);
                  if (response.ShipmentResults.HighValueReport.Image.ImageFormat.Description != null) {
                      dbExport.FieldputString("RESRHVIIDE", response.ShipmentResults.HighValueReport.Image.ImageFormat.Description);
                  }
                  String filename = response.ShipmentResults.ShipmentIdentificationNumber + "HV.pdf";
                  dbExport.FieldputString("RESRHVIIDG", filename);
                  Byte[] imageBytes = Convert.FromBase64String(response.ShipmentResults.HighValueReport.Image.GraphicImage);
                  using (FileStream fs = File.Create(uebergabePfad + filename, imageBytes.Length))
                  {
                      fs.Write(imageBytes, 0, imageBytes.Length);
                      fs.Close();
                  }
              }   

              dbExport.Close();
          }
          catch (System.Web.Services.Protocols.SoapException ex)
          {
              // SoapException is caught before the general handler because it derives from
              // Exception. ErrorHandler receives the exception, the path and false. The error text
              // is the fault's Detail.InnerText when a detail element exists, otherwise the
              // exception message. If the failure happens after the success row was appended, the
              // export table ends up with a second row that carries only ERRMESS.
              new ErrorHandler(ex, uebergabePfad, false);
              dbExport.Append();
              dbExport.FieldputString("ERRMESS", ex.Detail != null ? ex.Detail.InnerText : ex.Message);
          }
          catch (System.Exception ex)
          {
              // Any other failure gets the two-argument ErrorHandler and an appended row holding
              // only the exception message. This includes a Base64 FormatException or a file write
              // error. Package and alert rows written before the failure stay in their tables.
              new ErrorHandler(ex, uebergabePfad);
              dbExport.Append();
              dbExport.FieldputString("ERRMESS", ex.Message);
          }
          // The export table is closed on both the success and the error path, and the import
          // tables after it. The connection is closed last, after every table that uses it.
          dbExport.Close();

          dbImport.Close();
          dbImportPackage.Close();
          dbImportProduct.Close();
          adsCon.Close();
        }

        /// <summary>
        /// Builds the shipment-level service options. It is only called when one of the fields
        /// tested in GetShipmentType is non-empty.
        /// </summary>
        private ShipmentTypeShipmentServiceOptions getShipmentServiceOptions(_AdsDbServer dbImport, _AdsDbServer dbImportProduct) {

            // Each block below is driven by one trigger field. When that field is non-empty after
            // trimming, the matching option object is created. Otherwise the property stays null
            // and the option is left out of the request.
            ShipmentTypeShipmentServiceOptions shipmentServiceOptions = new ShipmentTypeShipmentServiceOptions();

            if (!dbImport.FieldGetStringTrim("SMPFSDI").Equals(String.Empty))
            {
                // Indicators are flags whose presence matters, not their content. A non-null empty
                // string makes XmlSerializer emit the element, while null leaves it out. The same
                // pattern is used for every …Indicator assignment in this class, except the
                // paperless override and the package bar code flag.
                shipmentServiceOptions.SaturdayDeliveryIndicator = "";
            }

            // The COD funds code is the trigger. The amount's currency and value come from
            // SMPFILCC and SMPFILMV, which GetShipmentType also reads for InvoiceLineTotal.
            if (!dbImport.FieldGetStringTrim("SMPFCOFC").Equals(String.Empty))
            {
                CODType cod = new CODType();

                CurrencyMonetaryType cmt = new CurrencyMonetaryType();
                cmt.CurrencyCode = dbImport.FieldGetStringTrim("SMPFILCC");
                cmt.MonetaryValue = dbImport.FieldGetStringTrim("SMPFILMV");

                cod.CODAmount = cmt;
                cod.CODFundsCode = dbImport.FieldGetStringTrim("SMPFCOFC");

                shipmentServiceOptions.COD = cod;
            }

            if (!dbImport.FieldGetStringTrim("SMPFNONC").Equals(String.Empty))
            {
                // Exactly one notification is sent, as a one-element array with one e-mail
                // address. The remaining e-mail detail fields are assigned even when empty.
                NotificationType[] nt = new NotificationType[1];
                NotificationType nt1 = new NotificationType();
                nt1.NotificationCode = dbImport.FieldGetStringTrim("SMPFNONC");

                EmailDetailsType edt = new EmailDetailsType();
                string[] eMail = new string[] { dbImport.FieldGetStringTrim("SMPFNOEMAD") };
                edt.EMailAddress = eMail;
                edt.UndeliverableEMailAddress = dbImport.FieldGetStringTrim("SMPFNOEMUE");
                edt.FromEMailAddress = dbImport.FieldGetStringTrim("SMPFNOEMFE");
                edt.FromName = dbImport.FieldGetStringTrim("SMPFNOEMFN");
                edt.Memo = dbImport.FieldGetStringTrim("SMPFNOEMME");
                edt.Subject = dbImport.FieldGetStringTrim("SMPFNOEMSU");
                edt.SubjectCode = dbImport.FieldGetStringTrim("SMPFNOEMSC");

                nt1.EMail = edt;

                nt[0] = nt1;
                shipmentServiceOptions.Notification = nt;
            }

            if (!dbImport.FieldGetStringTrim("SMPFLDEMAD").Equals(String.Empty))
            {

                // Label delivery by e-mail is triggered by the recipient address. Its links
                // indicator is added only when SMPFLDLI is non-empty.
                LabelDeliveryType ldt = new LabelDeliveryType();
                EmailDetailsType edt = new EmailDetailsType();
                string[] ld = new string[] { dbImport.FieldGetStringTrim("SMPFLDEMAD") };
                edt.EMailAddress = ld;
                edt.UndeliverableEMailAddress = dbImport.FieldGetStringTrim("SMPFLDEMUE");
                edt.FromEMailAddress = dbImport.FieldGetStringTrim("SMPFLDEMFE");
                edt.FromName = dbImport.FieldGetStringTrim("SMPFLDEMFN");
                edt.Memo = dbImport.FieldGetStringTrim("SMPFLDEMME");
                edt.Subject = dbImport.FieldGetStringTrim("SMPFLDEMSU");
                edt.SubjectCode = dbImport.FieldGetStringTrim("SMPFLDEMSC");

                ldt.EMail = edt;

                if (!dbImport.FieldGetStringTrim("SMPFLDLI").Equals(String.Empty))
                {
                    ldt.LabelLinksIndicator = "";
                }

                shipmentServiceOptions.LabelDelivery = ldt;
            }

            if (!dbImport.FieldGetStringTrim("SMPFIFFT").Equals(String.Empty))
            {
                // The international forms block is the largest option. Its form type is a
                // one-element array, and most of its scalar fields are assigned even when empty.
                // It is also the only part of this method that reads the product table.
                InternationalFormType intFormType = new InternationalFormType();

                string[] formTypeI = new string[] { dbImport.FieldGetStringTrim("SMPFIFFT") };
                intFormType.FormType = formTypeI;

                #region CN22Form
                if (!dbImport.FieldGetStringTrim("SMPFIFCNLS").Equals(String.Empty)) {
                    
                    CN22FormType frmCn22 = new CN22FormType();

                    // The CN22 form is triggered by its label size. Prints per page, print type,
                    // CN22 type, other description and fold text are copied without further
                    // checks.
                    frmCn22.LabelSize = dbImport.FieldGetStringTrim("SMPFIFCNLS");
                    frmCn22.PrintsPerPage = dbImport.FieldGetStringTrim("SMPFIFCNPP");
                    frmCn22.LabelPrintType = dbImport.FieldGetStringTrim("SMPFIFCNLP");
                    frmCn22.CN22Type = dbImport.FieldGetStringTrim("SMPFIFCNCN");
                    frmCn22.CN22OtherDescription = dbImport.FieldGetStringTrim("SMPFIFCNCO");
                    frmCn22.FoldHereText = dbImport.FieldGetStringTrim("SMPFIFCNFT");

                    if (!dbImport.FieldGetStringTrim("SMPFIFCCQ1").Equals(String.Empty)) {

                        // The array always has three slots, and the loop fills them from fields
                        // suffixed 1 to 3, such as SMPFIFCCQ1. Example: quantities "2", "0" and
                        // "4" fill slot 0 only and leave slots 1 and 2 null. Int32.Parse throws
                        // FormatException on a non-numeric quantity such as "2.5".
                        CN22ContentType[] frmCn22ContTypes = new CN22ContentType[3];

                        for (int i = 1; i <= 3; i++) {

                            // Stops at the first empty quantity or quantity of 0, so items after it
                            // are ignored even if they are filled.
                            if (dbImport.FieldGetStringTrim("SMPFIFCCQ" + i.ToString()).Equals(String.Empty) ||
                                Int32.Parse(dbImport.FieldGetStringTrim("SMPFIFCCQ" + i.ToString())) == 0)
                            {
                                break;
                            }

                            // Each content item copies quantity, description, weight with its unit
                            // code, total value, currency, country of origin and tariff number,
                            // all from fields ending in the same digit i.
                            CN22ContentType frmCn22ContType = new CN22ContentType();
                            frmCn22ContType.CN22ContentQuantity = dbImport.FieldGetStringTrim("SMPFIFCCQ" + i.ToString());
                            frmCn22ContType.CN22ContentDescription = dbImport.FieldGetStringTrim("SMPFIFCCD" + i.ToString());

                            ProductWeightType pwt = new ProductWeightType();
                            pwt.UnitOfMeasurement = new UnitOfMeasurementType();
                            pwt.UnitOfMeasurement.Code = dbImport.FieldGetStringTrim("SMPFIFCCC" + i.ToString());
                            pwt.Weight = dbImport.FieldGetStringTrim("SMPFIFCCW" + i.ToString());
                            frmCn22ContType.CN22ContentWeight = pwt;

                            frmCn22ContType.CN22ContentTotalValue = dbImport.FieldGetStringTrim("SMPFIFCCT" + i.ToString());
                            frmCn22ContType.CN22ContentCurrencyCode = dbImport.FieldGetStringTrim("SMPFIFCCU" + i.ToString());
                            frmCn22ContType.CN22ContentCountryOfOrigin = dbImport.FieldGetStringTrim("SMPFIFCCO" + i.ToString());
                            frmCn22ContType.CN22ContentTariffNumber = dbImport.FieldGetStringTrim("SMPFIFCCN" + i.ToString());

                            // Subtracting 1 maps field suffixes 1 to 3 onto array indexes 0 to 2.
                            frmCn22ContTypes[i - 1] = frmCn22ContType;
                        }

                        frmCn22.CN22Content = frmCn22ContTypes;
                    }

                    intFormType.CN22Form = frmCn22;
                }
                #endregion CN22Form

                #region UserCreatedForm
                if (!dbImport.FieldGetStringTrim("SMPFIFUCDI").Equals(String.Empty)) {
                    // Up to four user-created forms are collected. The first field is the trigger
                    // and is always added. The other three are checked one by one without a
                    // cascade, so an empty field is skipped and a later one is still added.
                    // Example: SMPFIFUCDI "A", SMPFIFUCD2 empty, SMPFIFUCD3 "C" gives ["A", "C"].
                    List<String> UserCreatedForm = new List<string>();
                    UserCreatedForm.Add(dbImport.FieldGetStringTrim("SMPFIFUCDI"));

                    if (!dbImport.FieldGetStringTrim("SMPFIFUCD2").Equals(String.Empty)) {
                        UserCreatedForm.Add(dbImport.FieldGetStringTrim("SMPFIFUCD2"));
                    }

                    if (!dbImport.FieldGetStringTrim("SMPFIFUCD3").Equals(String.Empty)) {
                        UserCreatedForm.Add(dbImport.FieldGetStringTrim("SMPFIFUCD3"));
                    }

                    if (!dbImport.FieldGetStringTrim("SMPFIFUCD4").Equals(String.Empty)) {
                        UserCreatedForm.Add(dbImport.FieldGetStringTrim("SMPFIFUCD4"));
                    }

                    intFormType.UserCreatedForm = UserCreatedForm.ToArray();
                     
                }
                #endregion UserCreatedForm 

                if (!dbImport.FieldGetStringTrim("SMPFIFAD").Equals(String.Empty)) { 
                    intFormType.AdditionalDocumentIndicator = "";
                }

                #region UPSPremiumCareForm
                // The premium care form is triggered by its shipment date. Page size, print type
                // and copy count are strings copied as read, and the language is a one-element
                // array.
                if (!dbImport.FieldGetStringTrim("SMPFIFPCSD").Equals(String.Empty)) {

                    UPSPremiumCareFormType frmUPSPremiumCare = new UPSPremiumCareFormType();

                    frmUPSPremiumCare.ShipmentDate = dbImport.FieldGetStringTrim("SMPFIFPCSD");
                    frmUPSPremiumCare.PageSize = dbImport.FieldGetStringTrim("SMPFIFPCPS");
                    frmUPSPremiumCare.PrintType = dbImport.FieldGetStringTrim("SMPFIFPCPT");
                    frmUPSPremiumCare.NumOfCopies = dbImport.FieldGetStringTrim("SMPFIFPCNU");

                    string[] lang = new string[] { dbImport.FieldGetStringTrim("SMPFIFPCLA") };
                    frmUPSPremiumCare.LanguageForUPSPremiumCare = lang;

                    intFormType.UPSPremiumCareForm = frmUPSPremiumCare;
                }
                #endregion UPSPremiumCareForm

                // The form group name and filing option are assigned even when empty, as are the
                // invoice, export and carrier fields further down.
                intFormType.FormGroupIdName = dbImport.FieldGetStringTrim("SMPFIFFG");
                intFormType.SEDFilingOption = dbImport.FieldGetStringTrim("SMPFIFFO");

                #region Contacts
                // Contacts are built whenever international forms are. The forward agent, ultimate
                // consignee, intermediate consignee, producer and sold-to parties each get their
                // fields from the import record with no trigger, and each address carries a single
                // address line.
                ContactType ct = new ContactType();

                #region ForwardAgent
                ForwardAgentType forAgt = new ForwardAgentType();
                forAgt.CompanyName = dbImport.FieldGetStringTrim("SMPFIFCTFC");
                forAgt.TaxIdentificationNumber = dbImport.FieldGetStringTrim("SMPFIFCTFT");

                    AddressType adr = new AddressType();
                    string[] adlinef = new string[] { dbImport.FieldGetStringTrim("SMPFIFCTFL") };
                    adr.AddressLine = adlinef;
                    adr.City = dbImport.FieldGetStringTrim("SMPFIFCTFI");
                    adr.StateProvinceCode = dbImport.FieldGetStringTrim("SMPFIFCTFS");
                    adr.Town = dbImport.FieldGetStringTrim("SMPFIFCTFW");
                    adr.PostalCode = dbImport.FieldGetStringTrim("SMPFIFCTFP");
                    adr.CountryCode = dbImport.FieldGetStringTrim("SMPFIFCTFO");

                    forAgt.Address = adr;

                ct.ForwardAgent = forAgt;
                #endregion ForwardAgent

                #region UltimateConsignee
                UltimateConsigneeType ultCons = new UltimateConsigneeType();
                ultCons.CompanyName = dbImport.FieldGetStringTrim("SMPFIUCTFC");

                // The adr variable is reused, but each party gets a newly created AddressType. No
                // two contacts share one address object, and later assignments do not change
                // earlier parties.
                adr = new AddressType();
                string[] adlineu = new string[] { dbImport.FieldGetStringTrim("SMPFIUCTFL") };
                adr.AddressLine = adlineu;
                adr.City = dbImport.FieldGetStringTrim("SMPFIUCTFI");
                adr.StateProvinceCode = dbImport.FieldGetStringTrim("SMPFIUCTFS");
                adr.Town = dbImport.FieldGetStringTrim("SMPFIUCTFW");
                adr.PostalCode = dbImport.FieldGetStringTrim("SMPFIUCTFP");
                adr.CountryCode = dbImport.FieldGetStringTrim("SMPFIUCTFO");

                ultCons.Address = adr;

                ct.UltimateConsignee = ultCons;
                #endregion UltimateConsignee

                #region IntermediateConsignee
                IntermediateConsigneeType intCon = new IntermediateConsigneeType();
                intCon.CompanyName = dbImport.FieldGetStringTrim("SMPFIICTFC");

                adr = new AddressType();
                string[] adlinei = new string[] { dbImport.FieldGetStringTrim("SMPFIICTFL") };
                adr.AddressLine = adlinei;
                adr.City = dbImport.FieldGetStringTrim("SMPFIICTFI");
                adr.StateProvinceCode = dbImport.FieldGetStringTrim("SMPFIICTFS");
                adr.Town = dbImport.FieldGetStringTrim("SMPFIICTFW");
                adr.PostalCode = dbImport.FieldGetStringTrim("SMPFIICTFP");
                adr.CountryCode = dbImport.FieldGetStringTrim("SMPFIICTFO");

                intCon.Address = adr;

                ct.IntermediateConsignee = intCon;
                #endregion IntermediateConsignee

                #region Producer
                ProducerType proType = new ProducerType();
                // The producer adds an option code, attention name, phone with extension and
                // e-mail address to the company and address fields the other parties also use.
                proType.Option = dbImport.FieldGetStringTrim("SMPFIPCTFN");
                proType.CompanyName = dbImport.FieldGetStringTrim("SMPFIPCTFC");
                proType.TaxIdentificationNumber = dbImport.FieldGetStringTrim("SMPFIPCTFT");

                    adr = new AddressType();
                    string[] adlinep = new string[] { dbImport.FieldGetStringTrim("SMPFIPCTFL") };
                    adr.AddressLine = adlinep;
                    adr.City = dbImport.FieldGetStringTrim("SMPFIPCTFI");
                    adr.StateProvinceCode = dbImport.FieldGetStringTrim("SMPFIPCTFS");
                    adr.Town = dbImport.FieldGetStringTrim("SMPFIPCTFW");
                    adr.PostalCode = dbImport.FieldGetStringTrim("SMPFIPCTFP");
                    adr.CountryCode = dbImport.FieldGetStringTrim("SMPFIPCTFO");
                    
                    proType.Address = adr;

                proType.AttentionName = dbImport.FieldGetStringTrim("SMPFIPCTFA");

                    PhoneType phonType = new PhoneType();
                    phonType.Number = dbImport.FieldGetStringTrim("SMPFIPCTFU");
                    phonType.Extension = dbImport.FieldGetStringTrim("SMPFIPCTFE");
                    
                    proType.Phone = phonType;
                
                proType.EMailAddress = dbImport.FieldGetStringTrim("SMPFIPCTFM");
                
                ct.Producer = proType;
                #endregion Producer

                #region SoldTo
                SoldToType soldTo = new SoldToType();
                // Sold-to uses Name rather than CompanyName, and adds attention name, tax id,
                // phone, option code, address and e-mail.
                soldTo.Name = dbImport.FieldGetStringTrim("SMPFISCTFC");
                soldTo.AttentionName = dbImport.FieldGetStringTrim("SMPFISCTFA");
                soldTo.TaxIdentificationNumber = dbImport.FieldGetStringTrim("SMPFISCTFT");

                phonType = new PhoneType();
                phonType.Number = dbImport.FieldGetStringTrim("SMPFISCTFU");
                phonType.Extension = dbImport.FieldGetStringTrim("SMPFISCTFE");
                soldTo.Phone = phonType;
                
                soldTo.Option = dbImport.FieldGetStringTrim("SMPFISCTFN");

                    adr = new AddressType();
                    string[] adlines = new string[] { dbImport.FieldGetStringTrim("SMPFISCTFL") };
                    adr.AddressLine = adlines;
                    adr.City = dbImport.FieldGetStringTrim("SMPFISCTFI");
                    adr.StateProvinceCode = dbImport.FieldGetStringTrim("SMPFISCTFS");
                    adr.Town = dbImport.FieldGetStringTrim("SMPFISCTFW");
                    adr.PostalCode = dbImport.FieldGetStringTrim("SMPFISCTFP");
                    adr.CountryCode = dbImport.FieldGetStringTrim("SMPFISCTFO");

                    soldTo.Address = adr;

                soldTo.EMailAddress = dbImport.FieldGetStringTrim("SMPFISCTFM");

                ct.SoldTo = soldTo;
                #endregion SoldTo

                intFormType.Contacts = ct;
                #endregion Contacts

                #region Product
                // GoTop restarts the product table. Every product record becomes one ProductType,
                // with no filter linking it to the shipment record. The loop ends when Eof is true
                // or when Skip reports that it could not move.
                dbImportProduct.GoTop();

                List<ProductType> Products = new List<ProductType>();

                while (!dbImportProduct.Eof())
                {
                    ProductType pt = new ProductType();
                    // Description, schedule B quantity and units, ExcludeFromForm and
                    // PackingListInfo are each one-element arrays holding a single field value.
                    pt.Description = new string[] { dbImportProduct.FieldGetStringTrim("SMPFIFPDE") };

                    UnitType utyp = new UnitType();

                    utyp.Number = dbImportProduct.FieldGetStringTrim("SMPFIFPUN");
                    UnitOfMeasurementType uomType = new UnitOfMeasurementType();
                    uomType.Code = dbImportProduct.FieldGetStringTrim("SMPFIFPUC");
                    uomType.Description = dbImportProduct.FieldGetStringTrim("SMPFIFPUD");
                    utyp.UnitOfMeasurement = uomType;
                    utyp.Value = dbImportProduct.FieldGetStringTrim("SMPFIFPUV");

                    pt.Unit = utyp;

                    pt.CommodityCode = dbImportProduct.FieldGetStringTrim("SMPFIFPCO");
                    pt.PartNumber = dbImportProduct.FieldGetStringTrim("SMPFIFPPA");
                    pt.OriginCountryCode = dbImportProduct.FieldGetStringTrim("SMPFIFPOR");
                    pt.NetCostCode = dbImportProduct.FieldGetStringTrim("SMPFIFPNE");

                    NetCostDateType ncdt = new NetCostDateType();
                    ncdt.BeginDate = dbImportProduct.FieldGetStringTrim("SMPFIFPNB");
                    ncdt.EndDate = dbImportProduct.FieldGetStringTrim("SMPFIFPND");
                    pt.NetCostDateRange = ncdt;
                    pt.PreferenceCriteria = dbImportProduct.FieldGetStringTrim("SMPFIFPPR");
                    pt.ProducerInfo = dbImportProduct.FieldGetStringTrim("SMPFIFPPI");
                    pt.MarksAndNumbers = dbImportProduct.FieldGetStringTrim("SMPFIFPMA");
                    pt.NumberOfPackagesPerCommodity = dbImportProduct.FieldGetStringTrim("SMPFIFPNU");
                    ProductWeightType pwt = new ProductWeightType();
                    uomType = new UnitOfMeasurementType();
                    uomType.Code = dbImportProduct.FieldGetStringTrim("SMPFIFPWC");
                    uomType.Description = dbImportProduct.FieldGetStringTrim("SMPFIFPWD");
                    pwt.UnitOfMeasurement = uomType;
                    pwt.Weight = dbImportProduct.FieldGetStringTrim("SMPFIFPWW");
                    pt.ProductWeight = pwt;
                    pt.VehicleID = dbImportProduct.FieldGetStringTrim("SMPFIFPVE");

                    ScheduleBType scType = new ScheduleBType();
                    scType.Number = dbImportProduct.FieldGetStringTrim("SMPFIFPSN");
                    string[] qty = new string[] { dbImportProduct.FieldGetStringTrim("SMPFIFPSQ")};
                    scType.Quantity = qty;
                    uomType = new UnitOfMeasurementType();
                    uomType.Code = dbImportProduct.FieldGetStringTrim("SMPFIFPSC");
                    uomType.Description = dbImportProduct.FieldGetStringTrim("SMPFIFPSD");
                    UnitOfMeasurementType[] uomtype = new UnitOfMeasurementType[] { uomType };
                    scType.UnitOfMeasurement = uomtype;
                    pt.ScheduleB = scType;

                    pt.ExportType = dbImportProduct.FieldGetStringTrim("SMPFIFPEX");
                    pt.SEDTotalValue = dbImportProduct.FieldGetStringTrim("SMPFIFPSE");
                    pt.ExcludeFromForm = new string[] { dbImportProduct.FieldGetStringTrim("SMPFIFPEC") };

                    // Each product is associated with exactly one package through the package
                    // number and product amount fields.
                    PackageAssociatedType[] paType = new PackageAssociatedType[1];
                    PackageAssociatedType pType = new PackageAssociatedType();
                    pType.PackageNumber = dbImportProduct.FieldGetStringTrim("SMPFIFPPP");
                    pType.ProductAmount = dbImportProduct.FieldGetStringTrim("SMPFIFPPT");
                    paType[0] = pType;

                    pt.PackingListInfo = paType;

                    Products.Add(pt);

                    if (!dbImportProduct.Skip()) {
                        break;
                    }
                }

                // The list is copied into an array only when it holds at least one product. With
                // an empty product table, Product stays null rather than an empty array.
                if (Products.Count > 0)
                {
                    ProductType[] ptypes = new ProductType[Products.Count];
                    int j = 0;
                    foreach (ProductType pt in Products) {
                        ptypes[j] = pt;
                        j++;
                    }

                    intFormType.Product = ptypes;
                }
                #endregion Product

                intFormType.InvoiceNumber = dbImport.FieldGetStringTrim("SMPFIFIN");
                intFormType.InvoiceDate = dbImport.FieldGetStringTrim("SMPFIFID");
                intFormType.PurchaseOrderNumber = dbImport.FieldGetStringTrim("SMPFIFPO");
                intFormType.TermsOfShipment = dbImport.FieldGetStringTrim("SMPFIFTS");
                intFormType.ReasonForExport = dbImport.FieldGetStringTrim("SMPFIFRE");
                intFormType.Comments = dbImport.FieldGetStringTrim("SMPFIFCO");
                intFormType.DeclarationStatement = dbImport.FieldGetStringTrim("SMPFIFDS");

                #region Discount
                // Discount, freight, insurance and other charges are always created, each as a new
                // object holding the monetary value read from the record, whether empty or not.
                IFChargesType ic = new IFChargesType();
                ic.MonetaryValue = dbImport.FieldGetStringTrim("SMPFIFDIMO");
                intFormType.Discount = ic;
                #endregion Discount

                #region FreightCharges
                ic = new IFChargesType();
                ic.MonetaryValue = dbImport.FieldGetStringTrim("SMPFIFFCMO");
                intFormType.FreightCharges = ic;
                #endregion FreightCharges

                #region InsuranceCharges
                ic = new IFChargesType();
                ic.MonetaryValue = dbImport.FieldGetStringTrim("SMPFIFICMO");
                intFormType.InsuranceCharges = ic;
                #endregion InsuranceCharges

                #region OtherCharges
                OtherChargesType octy = new OtherChargesType();
                octy.MonetaryValue = dbImport.FieldGetStringTrim("SMPFIFOCMO");
                octy.Description = dbImport.FieldGetStringTrim("SMPFIFOCDE");
                intFormType.OtherCharges = octy;
                #endregion OtherCharges

                intFormType.CurrencyCode = dbImport.FieldGetStringTrim("SMPFIFCU");

                #region BlanketPeriod
                // The blanket period carries begin and end dates as strings copied unchanged from
                // the record.
                BlanketPeriodType bpt = new BlanketPeriodType();
                bpt.BeginDate = dbImport.FieldGetStringTrim("SMPFIFBPBD");
                bpt.EndDate = dbImport.FieldGetStringTrim("SMPFIFBPED");
                intFormType.BlanketPeriod = bpt;
                #endregion BlanketPeriod

                intFormType.ExportDate = dbImport.FieldGetStringTrim("SMPFIFED");
                intFormType.ExportingCarrier = dbImport.FieldGetStringTrim("SMPFIFEC");
                intFormType.CarrierID = dbImport.FieldGetStringTrim("SMPFIFCI");
                intFormType.InBondCode = dbImport.FieldGetStringTrim("SMPFIFIC");
                intFormType.EntryNumber = dbImport.FieldGetStringTrim("SMPFIFEN");
                intFormType.PointOfOrigin = dbImport.FieldGetStringTrim("SMPFIFPX");
                intFormType.ModeOfTransport = dbImport.FieldGetStringTrim("SMPFIFMO");
                intFormType.PortOfExport = dbImport.FieldGetStringTrim("SMPFIFPT");
                intFormType.PortOfUnloading = dbImport.FieldGetStringTrim("SMPFIFPU");
                intFormType.LoadingPier = dbImport.FieldGetStringTrim("SMPFIFLP");
                intFormType.PartiesToTransaction = dbImport.FieldGetStringTrim("SMPFIFPA");

                // The routed export and containerized flags follow the empty-string indicator
                // pattern. Both are set only when their fields are non-empty.
                if (!dbImport.FieldGetStringTrim("SMPFIFRI").Equals(String.Empty))
                {
                    intFormType.RoutedExportTransactionIndicator = "";
                }

                if (!dbImport.FieldGetStringTrim("SMPFIFCC").Equals(String.Empty))
                { 
                    intFormType.ContainerizedIndicator = "";
                }

                #region Licence
                // The license number, date and exception code are always sent as a group, even
                // when all three fields are empty.
                LicenseType lt = new LicenseType();
                lt.Number = dbImport.FieldGetStringTrim("SMPFIFLINU");
                lt.Date = dbImport.FieldGetStringTrim("SMPFIFLIDA");
                lt.ExceptionCode = dbImport.FieldGetStringTrim("SMPFIFLIEX");
                intFormType.License = lt;
                #endregion Licence

                intFormType.ECCNNumber = dbImport.FieldGetStringTrim("SMPFIFEX");

                if (!dbImport.FieldGetStringTrim("SMPFIFOV").Equals(String.Empty)) {
                    // The paperless override is set to the field's own trimmed value, not to an
                    // empty marker, and only when that value is non-empty.
                    intFormType.OverridePaperlessIndicator = dbImport.FieldGetStringTrim("SMPFIFOV");
                }

                intFormType.ShipperMemo = dbImport.FieldGetStringTrim("SMPFIFSM");

                shipmentServiceOptions.InternationalForms = intFormType;
            }

            if (!dbImport.FieldGetStringTrim("SMPFDCTY").Equals(String.Empty))
            {
                // Shipment-level delivery confirmation is triggered by its type, and the
                // confirmation number is copied with it.
                DeliveryConfirmationType dct = new DeliveryConfirmationType();

                dct.DCISType = dbImport.FieldGetStringTrim("SMPFDCTY");
                dct.DCISNumber = dbImport.FieldGetStringTrim("SMPFDCNU");

                shipmentServiceOptions.DeliveryConfirmation = dct;
            }

            if (!dbImport.FieldGetStringTrim("SMPFROD").Equals(String.Empty))
            {
                shipmentServiceOptions.ReturnOfDocumentIndicator = "";
            }

            if (!dbImport.FieldGetStringTrim("SMPFICI").Equals(String.Empty))
            {
                 shipmentServiceOptions.ImportControlIndicator = "";
            }

            if (!dbImport.FieldGetStringTrim("SMPFLMCO").Equals(String.Empty))
            {
                // The label method is triggered by its code, and the description is taken with it
                // unchecked.
                LabelMethodType lmt = new LabelMethodType();

                lmt.Code = dbImport.FieldGetStringTrim("SMPFLMCO");
                lmt.Description = dbImport.FieldGetStringTrim("SMPFLMDE");

                shipmentServiceOptions.LabelMethod = lmt;
            }

            if (!dbImport.FieldGetStringTrim("SMPFCIR").Equals(String.Empty))
            { 
                 shipmentServiceOptions.CommercialInvoiceRemovalIndicator = "";
            }

            if (!dbImport.FieldGetStringTrim("SMPFUCN").Equals(String.Empty))
            {
                 shipmentServiceOptions.UPScarbonneutralIndicator = "";
            }

            if (!dbImport.FieldGetStringTrim("SMPFPNEMA").Equals(String.Empty))
            {
                // One pre-alert notification is built. E-mail, voice, text message and locale
                // objects are all created from the single e-mail trigger, so their fields may be
                // empty.
                PreAlertNotificationType[] preAlNo = new PreAlertNotificationType[1];
                PreAlertNotificationType preAlNo1 = new PreAlertNotificationType();
 
                    PreAlertEMailMessageType preAlMesT =  new PreAlertEMailMessageType();
                    preAlMesT.EMailAddress = dbImport.FieldGetStringTrim("SMPFPNEMA");
                    preAlMesT.UndeliverableEMailAddress = dbImport.FieldGetStringTrim("SMPFPNEUA");

                preAlNo1.EMailMessage = preAlMesT;

                    PreAlertVoiceMessageType preAlMesV =  new PreAlertVoiceMessageType();
                    preAlMesV.PhoneNumber = dbImport.FieldGetStringTrim("SMPFPNVMP");

                preAlNo1.VoiceMessage = preAlMesV;

                    PreAlertTextMessageType preAlMesTM =  new PreAlertTextMessageType();
                    preAlMesTM.PhoneNumber = dbImport.FieldGetStringTrim("SMPFPNTMP");

                preAlNo1.TextMessage = preAlMesTM;

                    LocaleType loc =  new LocaleType();
                    loc.Language = dbImport.FieldGetStringTrim("SMPFPNLOL");
                    loc.Dialect = dbImport.FieldGetStringTrim("SMPFPNLOD");

                preAlNo1.Locale = loc;

                preAlNo[0] = preAlNo1;
                shipmentServiceOptions.PreAlertNotification = preAlNo;

            }

            if (!dbImport.FieldGetStringTrim("SMPFEFI").Equals(String.Empty))
            {
                 shipmentServiceOptions.ExchangeForwardIndicator = "";
            }

            if (!dbImport.FieldGetStringTrim("SMPFHFP").Equals(String.Empty))
            {
                 shipmentServiceOptions.HoldForPickupIndicator = "";
            }

            if (!dbImport.FieldGetStringTrim("SMPFDAU").Equals(String.Empty))
            {
                 shipmentServiceOptions.DropoffAtUPSFacilityIndicator = "";
            }

            if (!dbImport.FieldGetStringTrim("SMPFLFP").Equals(String.Empty))
            {
                 shipmentServiceOptions.LiftGateForPickUpIndicator = "";
            }

            if (!dbImport.FieldGetStringTrim("SMPFLFD").Equals(String.Empty))
            {
                 shipmentServiceOptions.LiftGateForDeliveryIndicator = "";
            }

            // The result is never null. At the least it carries the options whose triggers were
            // set, and the caller only invokes this method when one of them is.
            return shipmentServiceOptions;
        }

        /// <summary>
        /// The request option is a one-element array taken from OPT, sent even when empty. The
        /// transaction reference is added only when TRCC has a value. That value comes back in the
        /// response and is stored in RERSTRCC.
        /// </summary>
        private RequestType GetRequest(_AdsDbServer dbImport)
        {
            RequestType request = new RequestType();
            String[] requestOption = { dbImport.FieldGetStringTrim("OPT") };
            request.RequestOption = requestOption;

            if (!dbImport.FieldGetStringTrim("TRCC").Equals(String.Empty))
            {
                TransactionReferenceType tRef = new TransactionReferenceType();
                tRef.CustomerContext = dbImport.FieldGetStringTrim("TRCC");
                
                request.TransactionReference = tRef;
            }

            return request;
        }

        private LabelSpecificationType GetLabel(_AdsDbServer dbImport)
        {
            // The label image format code is always sent. Its description, the HTTP user agent,
            // the stock size and the instruction are each added only when their trigger field is
            // non-empty.
            LabelSpecificationType lSpec = new LabelSpecificationType();

            LabelImageFormatType lim = new LabelImageFormatType();
            lim.Code = dbImport.FieldGetStringTrim("LSFOCO");
            if (!dbImport.FieldGetStringTrim("LSFODE").Equals(String.Empty))
            {
                lim.Description = dbImport.FieldGetStringTrim("LSFODE");
            }

            if (!dbImport.FieldGetStringTrim("LSHT").Equals(String.Empty))
            {
                lSpec.HTTPUserAgent = dbImport.FieldGetStringTrim("LSHT");
            }
            lSpec.LabelImageFormat = lim;
            // Label stock size is triggered by its height. The width is read inside the block
            // without a check of its own.
            if (!dbImport.FieldGetStringTrim("LSSSHE").Equals(String.Empty)) {
              LabelStockSizeType lst = new LabelStockSizeType();
              lst.Height = dbImport.FieldGetStringTrim("LSSSHE");
              lst.Width = dbImport.FieldGetStringTrim("LSSSWI");
              lSpec.LabelStockSize = lst;
            }

            if (!dbImport.FieldGetStringTrim("LSINCO").Equals(String.Empty))
            {
                // The instruction is sent as a one-element array whose code is the trigger and
                // whose description is copied with it.
                InstructionCodeDescriptionType[] instruct = new InstructionCodeDescriptionType[1];
                InstructionCodeDescriptionType icdt = new InstructionCodeDescriptionType();
                icdt.Code = dbImport.FieldGetStringTrim("LSINCO");
                icdt.Description = dbImport.FieldGetStringTrim("LSINDE");
                instruct[0] = icdt;
                lSpec.Instruction = instruct;
            }

            return lSpec;
        }

        private ReceiptSpecificationType GetReceipt(_AdsDbServer dbImport)
        {
            // The constructor calls this only when RSIFCO is non-empty. Code and description are
            // both assigned as read.
            ReceiptSpecificationType rt = new ReceiptSpecificationType();

            ReceiptImageFormatType rift = new ReceiptImageFormatType();
            rift.Code = dbImport.FieldGetStringTrim("RSIFCO");
            rift.Description = dbImport.FieldGetStringTrim("RSIFDE");

            rt.ImageFormat = rift;

            return rt;
        }

        private ShipmentType GetShipmentType(_AdsDbServer dbImport, _AdsDbServer dbImportProdcut, _AdsDbServer dbImportPackage)
         {
             // Builds the shipment part of the request from the current shipment record, with
             // parties, payment, options and references. It then appends one PackageType for each
             // record of the package table. The product table is passed through as dbImportProdcut
             // to getShipmentServiceOptions.
             ShipmentType shipmentType = new ShipmentType();

             shipmentType.Description = dbImport.FieldGetStringTrim("SMDC");

             if (!dbImport.FieldGetStringTrim("SMRSCO").Equals(String.Empty))
             {
                 // The return service is triggered by its code. Its description comes from SMRCDE,
                 // a field name that differs from the SMRS… pattern of the code.
                 ReturnServiceType rst = new ReturnServiceType();
                 rst.Code = dbImport.FieldGetStringTrim("SMRSCO");
                 rst.Description = dbImport.FieldGetStringTrim("SMRCDE");
                 shipmentType.ReturnService = rst;
             }

             if (!dbImport.FieldGetStringTrim("SMDOI").Equals(String.Empty))
             {
                 shipmentType.DocumentsOnlyIndicator = "";
             }

             #region Shipper
             ShipperType shipper = new ShipperType();
             // The shipper's name, attention name, phone number, shipper number, city, postal code
             // and country are always assigned. Display name, tax id, phone extension, fax, e-mail
             // and state are added only when non-empty.
             shipper.Name = dbImport.FieldGetStringTrim("SMSHNA");
             shipper.AttentionName = dbImport.FieldGetStringTrim("SMSHAN");

             if (!dbImport.FieldGetStringTrim("SMSHCDN").Equals(String.Empty))
             {
                 shipper.CompanyDisplayableName = dbImport.FieldGetStringTrim("SMSHCDN");
             }

             if (!dbImport.FieldGetStringTrim("SMSHTIN").Equals(String.Empty))
             {
                 shipper.TaxIdentificationNumber = dbImport.FieldGetStringTrim("SMSHTIN");
             }

             ShipPhoneType spt = new ShipPhoneType();
             spt.Number = dbImport.FieldGetStringTrim("SMSHPHNM");

             if (!dbImport.FieldGetStringTrim("SMSHPHEX").Equals(String.Empty))
             {
                 spt.Extension = dbImport.FieldGetStringTrim("SMSHPHEX");
             }

             shipper.Phone = spt;
             shipper.ShipperNumber = dbImport.FieldGetStringTrim("SMSHSN");

             if (!dbImport.FieldGetStringTrim("SMSHFN").Equals(String.Empty))
             {
                 shipper.FaxNumber = dbImport.FieldGetStringTrim("SMSHFN");
             }

             if (!dbImport.FieldGetStringTrim("SMSHEA").Equals(String.Empty))
             {
                 shipper.EMailAddress = dbImport.FieldGetStringTrim("SMSHEA");
             }

             ShipAddressType sat = new ShipAddressType();

             string[] adlineShipper = new String[3];
             if (!dbImport.FieldGetStringTrim("SMSHADL1").Equals(String.Empty))
             {
                 adlineShipper[0] = dbImport.FieldGetStringTrim("SMSHADL1");
                 if (!dbImport.FieldGetStringTrim("SMSHADL2").Equals(String.Empty))
                 {
                     adlineShipper[1] = dbImport.FieldGetStringTrim("SMSHADL2");
                     if (!dbImport.FieldGetStringTrim("SMSHADL3").Equals(String.Empty))
                     {
                         adlineShipper[2] = dbImport.FieldGetStringTrim("SMSHADL3");
                     }
                 }
             }
             
             sat.AddressLine = adlineShipper;
             sat.City = dbImport.FieldGetStringTrim("SMSHADCI");

             if (!dbImport.FieldGetStringTrim("SMSHADSP").Equals(String.Empty))
             {
                 sat.StateProvinceCode = dbImport.FieldGetStringTrim("SMSHADSP");
             }

             sat.PostalCode = dbImport.FieldGetStringTrim("SMSHADPC");
             sat.CountryCode = dbImport.FieldGetStringTrim("SMSHADCC");

             shipper.Address = sat;

             shipmentType.Shipper = shipper;
             #endregion Shipper

             #region ShipTo
             ShipToType shipTo = new ShipToType();
             // Ship-to follows the shipper pattern. It adds a residential address flag from
             // SMSTADRA and a location id, both only when non-empty.
             shipTo.Name = dbImport.FieldGetStringTrim("SMSTNA");
             shipTo.AttentionName= dbImport.FieldGetStringTrim("SMSTAN");

             if (!dbImport.FieldGetStringTrim("SMSTCDN").Equals(String.Empty))
             { 
                 shipTo.CompanyDisplayableName = dbImport.FieldGetStringTrim("SMSTCDN");
             }
             if (!dbImport.FieldGetStringTrim("SMSTTIN").Equals(String.Empty))
             {
                 shipTo.TaxIdentificationNumber = dbImport.FieldGetStringTrim("SMSTTIN");
             }

             spt = new ShipPhoneType();
             spt.Number = dbImport.FieldGetStringTrim("SMSTPHNM");
             if (!dbImport.FieldGetStringTrim("SMSTPHEX").Equals(String.Empty))
             {
                 spt.Extension = dbImport.FieldGetStringTrim("SMSTPHEX");
             }
             shipTo.Phone = spt;

             if (!dbImport.FieldGetStringTrim("SMSTFN").Equals(String.Empty))
             {
                 shipTo.FaxNumber = dbImport.FieldGetStringTrim("SMSTFN");
             }
             if (!dbImport.FieldGetStringTrim("SMSTEA").Equals(String.Empty))
             {
                 shipTo.EMailAddress = dbImport.FieldGetStringTrim("SMSTEA");
             }

             ShipToAddressType stat = new ShipToAddressType();

             string[] adlineShipTo = new String[3];
             if (!dbImport.FieldGetStringTrim("SMSTADL1").Equals(String.Empty))
             {
                 adlineShipTo[0] = dbImport.FieldGetStringTrim("SMSTADL1");
                 if (!dbImport.FieldGetStringTrim("SMSTADL2").Equals(String.Empty))
                 {
                     adlineShipTo[1] = dbImport.FieldGetStringTrim("SMSTADL2");
                     if (!dbImport.FieldGetStringTrim("SMSTADL3").Equals(String.Empty))
                     {
                         adlineShipTo[2] = dbImport.FieldGetStringTrim("SMSTADL3");
                     }
                 }
             }

             stat.AddressLine = adlineShipTo;
             stat.City = dbImport.FieldGetStringTrim("SMSTADCI");
             if (!dbImport.FieldGetStringTrim("SMSTADSP").Equals(String.Empty))
             {
                 stat.StateProvinceCode = dbImport.FieldGetStringTrim("SMSTADSP");
             }
             stat.PostalCode = dbImport.FieldGetStringTrim("SMSTADPC");
             stat.CountryCode = dbImport.FieldGetStringTrim("SMSTADCC");

             // The residential flag uses the empty-string indicator pattern: any non-empty
             // SMSTADRA marks the address as residential.
             if (!dbImport.FieldGetStringTrim("SMSTADRA").Equals(String.Empty))
             {
                 stat.ResidentialAddressIndicator = "";
             }

             shipTo.Address = stat;
             if (!dbImport.FieldGetStringTrim("SMSTLID").Equals(String.Empty)) {
                 shipTo.LocationID = dbImport.FieldGetStringTrim("SMSTLID");
             }

             shipmentType.ShipTo = shipTo;
             #endregion ShipTo

             #region ShipFrom
             ShipFromType shipFrom = new ShipFromType();
             shipFrom.Name = dbImport.FieldGetStringTrim("SMSFNA");
             shipFrom.AttentionName = dbImport.FieldGetStringTrim("SMSFAN");

             if (!dbImport.FieldGetStringTrim("SMSFCDN").Equals(String.Empty))
             {
                 shipFrom.CompanyDisplayableName = dbImport.FieldGetStringTrim("SMSFCDN");
             }
             if (!dbImport.FieldGetStringTrim("SMSFTIN").Equals(String.Empty))
             {
                 shipFrom.TaxIdentificationNumber = dbImport.FieldGetStringTrim("SMSFTIN");
             }
             // Unlike the shipper and ship-to, which always get a phone object, ship-from gets one
             // only when its phone number is non-empty. The extension is then copied unchecked.
             if (!dbImport.FieldGetStringTrim("SMSFPHNM").Equals(String.Empty)) {
                 spt = new ShipPhoneType();
                 spt.Number = dbImport.FieldGetStringTrim("SMSFPHNM");
                 spt.Extension = dbImport.FieldGetStringTrim("SMSFPHEX");
                 shipFrom.Phone = spt;
             }
             if (!dbImport.FieldGetStringTrim("SMSFFN").Equals(String.Empty))
             {
                 shipFrom.FaxNumber = dbImport.FieldGetStringTrim("SMSFFN");
             }

             ShipAddressType sadt = new ShipAddressType();

             String[] adlineShipFrom = new String[3];
             if (!dbImport.FieldGetStringTrim("SMSFADL1").Equals(String.Empty))
             {
                 adlineShipFrom[0] = dbImport.FieldGetStringTrim("SMSFADL1");
                 if (!dbImport.FieldGetStringTrim("SMSFADL2").Equals(String.Empty))
                 {
                     adlineShipFrom[1] = dbImport.FieldGetStringTrim("SMSFADL2");
                     if (!dbImport.FieldGetStringTrim("SMSFADL3").Equals(String.Empty))
                     {
                         adlineShipFrom[2] = dbImport.FieldGetStringTrim("SMSFADL3");
                     }
                 }
             }
             sadt.AddressLine = adlineShipFrom;
             sadt.City = dbImport.FieldGetStringTrim("SMSFADCI");
             if (!dbImport.FieldGetStringTrim("SMSFADSP").Equals(String.Empty))
             {
                 sadt.StateProvinceCode = dbImport.FieldGetStringTrim("SMSFADSP");
             }
             sadt.PostalCode = dbImport.FieldGetStringTrim("SMSFADPC");
             sadt.CountryCode = dbImport.FieldGetStringTrim("SMSFADCC");
             shipFrom.Address = sadt;

             shipmentType.ShipFrom = shipFrom;
             #endregion ShipFrom

             #region PaymentInformation
             PaymentInfoType payInfoType = new PaymentInfoType();
             // The charge array always has two fixed positions: index 0 for the SMPS1 charge and
             // index 1 for the SMPS2 charge. A charge whose type field is empty leaves its slot
             // null, so the array can hold nulls in either position.
             ShipmentChargeType[] sct = new ShipmentChargeType[2];

             #region Transportation
             if (!dbImport.FieldGetStringTrim("SMPS1T").Equals(String.Empty))
             {
                 ShipmentChargeType sct1 = new ShipmentChargeType();
                 sct1.Type = dbImport.FieldGetStringTrim("SMPS1T");

                 BillShipperType bst = new BillShipperType();

                 // An account number takes precedence over a credit card. The card is read only
                 // when SMPS1BA is empty and SMPS1BCT is set. When both are empty, BillShipper is
                 // not set at all.
                 if (!dbImport.FieldGetStringTrim("SMPS1BA").Equals(String.Empty))
                 {
                     bst.AccountNumber = dbImport.FieldGetStringTrim("SMPS1BA");
                     sct1.BillShipper = bst;
                 }
                 else if (!dbImport.FieldGetStringTrim("SMPS1BCT").Equals(String.Empty))
                 {
                     CreditCardType ccdt = new CreditCardType();
                     ccdt.Type = dbImport.FieldGetStringTrim("SMPS1BCT");
                     ccdt.Number = dbImport.FieldGetStringTrim("SMPS1BCN");
                     ccdt.ExpirationDate = dbImport.FieldGetStringTrim("SMPS1BCE");
                     ccdt.SecurityCode = dbImport.FieldGetStringTrim("SMPS1BCS");

                     CreditCardAddressType ccat = new CreditCardAddressType();

                     string[] billTransport = new String[3];
                     if (!dbImport.FieldGetStringTrim("SMPS1BCAA1").Equals(String.Empty))
                     {
                         billTransport[0] = dbImport.FieldGetStringTrim("SMPS1BCAA1");
                         if (!dbImport.FieldGetStringTrim("SMPS1BCAA2").Equals(String.Empty))
                         {
                             billTransport[1] = dbImport.FieldGetStringTrim("SMPS1BCAA2");
                             if (!dbImport.FieldGetStringTrim("SMPS1BCAA3").Equals(String.Empty))
                             {
                                 billTransport[2] = dbImport.FieldGetStringTrim("SMPS1BCAA3");
                             }
                         }
                     }

                     ccat.AddressLine = billTransport;
                     ccat.City = dbImport.FieldGetStringTrim("SMPS1BCACI");
                     if (!dbImport.FieldGetStringTrim("SMPS1BCASP").Equals(String.Empty))
                     {
                         ccat.StateProvinceCode = dbImport.FieldGetStringTrim("SMPS1BCASP");
                     }
                     ccat.PostalCode = dbImport.FieldGetStringTrim("SMPS1BCAPC");
                     ccat.CountryCode = dbImport.FieldGetStringTrim("SMPS1BCACC");

                     ccdt.Address = ccat;

                     bst.CreditCard = ccdt;

                     sct1.BillShipper = bst;
                 }

                 // Bill receiver and bill third party are checked on their own, not as
                 // alternatives to BillShipper. Any combination of the three can be set on the
                 // same charge.
                 if (!dbImport.FieldGetStringTrim("SMPS1BRA").Equals(String.Empty))
                 {
                     BillReceiverType brt = new BillReceiverType();
                     brt.AccountNumber = dbImport.FieldGetStringTrim("SMPS1BRA");

                     BillReceiverAddressType barat = new BillReceiverAddressType();
                     barat.PostalCode = dbImport.FieldGetStringTrim("SMPS1BRP");

                     brt.Address = barat;

                     sct1.BillReceiver = brt;
                 }

                 if (!dbImport.FieldGetStringTrim("SMPS1BTA").Equals(String.Empty))
                 {
                     BillThirdPartyChargeType btp = new BillThirdPartyChargeType();
                     btp.AccountNumber = dbImport.FieldGetStringTrim("SMPS1BTA");

                     AccountAddressType aat = new AccountAddressType();
                     aat.PostalCode = dbImport.FieldGetStringTrim("SMPS1BTAP");
                     aat.CountryCode = dbImport.FieldGetStringTrim("SMPS1BTAC");

                     btp.Address = aat;

                     sct1.BillThirdParty = btp;
                 }

                 if (!dbImport.FieldGetStringTrim("SMPS1CB").Equals(String.Empty))
                 {
                     sct1.ConsigneeBilledIndicator = "";
                 }

                 sct[0] = sct1;
             }
             #endregion Transportation

             #region DutiesAndTaxes
             if (!dbImport.FieldGetStringTrim("SMPS2T").Equals(String.Empty)) {
                 ShipmentChargeType sct2 = new ShipmentChargeType();
                 sct2.Type = dbImport.FieldGetStringTrim("SMPS2T");

                 BillShipperType bst = new BillShipperType();

                 // The second charge repeats the first one's rules field for field, with the SMPS2
                 // prefix: account before credit card, and the same address cascade.
                 if (!dbImport.FieldGetStringTrim("SMPS2BA").Equals(String.Empty)) {
                     bst.AccountNumber = dbImport.FieldGetStringTrim("SMPS2BA");
                     sct2.BillShipper = bst;
                 } else if (!dbImport.FieldGetStringTrim("SMPS2BCT").Equals(String.Empty)) {
                     CreditCardType ccdt = new CreditCardType();
                     ccdt.Type = dbImport.FieldGetStringTrim("SMPS2BCT");
                     ccdt.Number = dbImport.FieldGetStringTrim("SMPS2BCN");
                     ccdt.ExpirationDate = dbImport.FieldGetStringTrim("SMPS2BCE");
                     ccdt.SecurityCode = dbImport.FieldGetStringTrim("SMPS2BCS");

                     CreditCardAddressType ccat = new CreditCardAddressType();
                     string[] billDuty = new String[3];
                     if (!dbImport.FieldGetStringTrim("SMPS2BCAA1").Equals(String.Empty)) {
                         billDuty[0] = dbImport.FieldGetStringTrim("SMPS2BCAA1");
                         if (!dbImport.FieldGetStringTrim("SMPS2BCAA2").Equals(String.Empty)) {
                             billDuty[1] = dbImport.FieldGetStringTrim("SMPS2BCAA2");
                             if (!dbImport.FieldGetStringTrim("SMPS2BCAA3").Equals(String.Empty)) {
                                 billDuty[2] = dbImport.FieldGetStringTrim("SMPS2BCAA3");
                             }
                         }
                     }

                     ccat.AddressLine = billDuty;
                     ccat.City = dbImport.FieldGetStringTrim("SMPS2BCACI");
                     if (!dbImport.FieldGetStringTrim("SMPS2BCASP").Equals(String.Empty)) {
                         ccat.StateProvinceCode = dbImport.FieldGetStringTrim("SMPS2BCASP");
                     }
                     ccat.PostalCode = dbImport.FieldGetStringTrim("SMPS2BCAPC");
                     ccat.CountryCode = dbImport.FieldGetStringTrim("SMPS2BCACC");

                     ccdt.Address = ccat;

                     bst.CreditCard = ccdt;

                     sct2.BillShipper = bst;
                 }

                 if (!dbImport.FieldGetStringTrim("SMPS2BRA").Equals(String.Empty)) {
                     BillReceiverType brt = new BillReceiverType();

                     // The receiver is attached only when its account number is not the literal
                     // "XXXXX". With "XXXXX", the BillReceiverType created above is discarded and
                     // the postal code is not read.
                     if (!dbImport.FieldGetStringTrim("SMPS2BRA").Equals("XXXXX"))
                     {
                         brt.AccountNumber = dbImport.FieldGetStringTrim("SMPS2BRA");

                         BillReceiverAddressType barat = new BillReceiverAddressType();
                         barat.PostalCode = dbImport.FieldGetStringTrim("SMPS2BRP");

                         brt.Address = barat;

                         sct2.BillReceiver = brt;
                     }
                 }

                 if (!dbImport.FieldGetStringTrim("SMPS2BTA").Equals(String.Empty))
                 {
                     BillThirdPartyChargeType btp = new BillThirdPartyChargeType();
                     btp.AccountNumber = dbImport.FieldGetStringTrim("SMPS2BTA");

                     AccountAddressType aat = new AccountAddressType();
                     aat.PostalCode = dbImport.FieldGetStringTrim("SMPS2BTAP");
                     aat.CountryCode = dbImport.FieldGetStringTrim("SMPS2BTAC");

                     btp.Address = aat;

                     sct2.BillThirdParty = btp;
                 }

                 if (!dbImport.FieldGetStringTrim("SMPS2CB").Equals(String.Empty))
                 {
                     sct2.ConsigneeBilledIndicator = "";
                 }

                 sct[1] = sct2;
             }
             #endregion DutiesAndTaxes

             // The two-slot array is assigned even when both charges were skipped.
             payInfoType.ShipmentCharge = sct;

             if (!dbImport.FieldGetStringTrim("SMPSD").Equals(String.Empty))
             {
                 payInfoType.SplitDutyVATIndicator = "";
             }

             shipmentType.PaymentInformation = payInfoType;

             // FRS payment information is triggered by its payment type code. The account number
             // and postal code and country are copied with it unchecked.
             if (!dbImport.FieldGetStringTrim("SMFPTYCO").Equals(String.Empty))
             {
                 FRSPaymentInfoType fsrPayInfoT = new FRSPaymentInfoType();

                 PaymentType pt = new PaymentType();
                 pt.Code = dbImport.FieldGetStringTrim("SMFPTYCO");
                 pt.Description = dbImport.FieldGetStringTrim("SMFPTYDE");

                 fsrPayInfoT.Type = pt;
                 fsrPayInfoT.AccountNumber = dbImport.FieldGetStringTrim("SMFPAN");

                 AccountAddressType aat = new AccountAddressType();

                     aat.PostalCode = dbImport.FieldGetStringTrim("SMFPADPC");

                     aat.CountryCode = dbImport.FieldGetStringTrim("SMFPADCC");

                 fsrPayInfoT.Address = aat;

                 shipmentType.FRSPaymentInformation = fsrPayInfoT;
             }
             #endregion PaymentInformation

             if (!dbImport.FieldGetStringTrim("SMGN").Equals(String.Empty)) {
                 shipmentType.GoodsNotInFreeCirculationIndicator = "";
             }

             #region ShipmentRatingOptions
             // Rating options are created only when at least one of the three rating flags is set.
             // Inside, each flag is tested again, so only the flags actually set are emitted.
             if (!dbImport.FieldGetStringTrim("SMSRNR").Equals(String.Empty) ||
                 !dbImport.FieldGetStringTrim("SMSRFS").Equals(String.Empty) ||
                 !dbImport.FieldGetStringTrim("SMSRRC").Equals(String.Empty)) 
            {
                 RateInfoType rit = new RateInfoType();

                 if (!dbImport.FieldGetStringTrim("SMSRNR").Equals(String.Empty)) {
                     rit.NegotiatedRatesIndicator = "";
                 }

                 if (!dbImport.FieldGetStringTrim("SMSRFS").Equals(String.Empty))
                 {
                     rit.FRSShipmentIndicator = "";
                 }
                 if (!dbImport.FieldGetStringTrim("SMSRRC").Equals(String.Empty))
                 {
                     rit.RateChartIndicator = "";
                 }

                 shipmentType.ShipmentRatingOptions = rit;
            }
            #endregion ShipmentRatingOptions

             if (!dbImport.FieldGetStringTrim("SMMR").Equals(String.Empty))
             {
                 shipmentType.MovementReferenceNumber = dbImport.FieldGetStringTrim("SMMR");
             }


             #region ReferenceNumber
             List<ReferenceNumberType> RefNumbers = new List<ReferenceNumberType>();
             // The loop runs for i = 1 and 2, reading fields such as SMPFRN1VA and SMPFRN2VA. A
             // reference number is created only when its value field is non-empty, and its code
             // and bar code flag are optional.
             for (int i = 1; i < 3; i++) {

                 if (!dbImport.FieldGetStringTrim("SMPFRN" + i + "VA").Equals(String.Empty))
                 {
                     ReferenceNumberType rnt = new ReferenceNumberType();

                     if (!String.IsNullOrEmpty(dbImport.FieldGetStringTrim("SMPFRN" + i + "CO")))
                     {
                         rnt.Code = dbImport.FieldGetStringTrim("SMPFRN" + i + "CO");
                     }

                     rnt.Value = dbImport.FieldGetStringTrim("SMPFRN" + i + "VA");

                     if (!dbImport.FieldGetStringTrim("SMPFRN" + i + "BC").Equals(String.Empty))
                     {
                         rnt.BarCodeIndicator = "";
                     }

                     RefNumbers.Add(rnt);
                 }
             }

             // The list is copied into an array only when at least one reference number was found.
             // Otherwise ReferenceNumber stays null.
             if (RefNumbers.Count > 0)
             {
                 ReferenceNumberType[] rtype = new ReferenceNumberType[RefNumbers.Count];
                 Int32 i = 0;

                 foreach (ReferenceNumberType rt in RefNumbers) {
                     rtype[i] = rt;
                     i++;
                 }

                 shipmentType.ReferenceNumber = rtype;
             }
             #endregion ReferenceNumber

             #region Service
             ServiceType st = new ServiceType();
             // The service code is always sent, and its description only when present.
             st.Code = dbImport.FieldGetStringTrim("SMPFSTCO");
             if (!dbImport.FieldGetStringTrim("SMPFSTDE").Equals(String.Empty))
             {
                 st.Description = dbImport.FieldGetStringTrim("SMPFSTDE");
             }

             shipmentType.Service = st;
             #endregion Service

             // InvoiceLineTotal reads the same SMPFILCC/SMPFILMV fields that
             // getShipmentServiceOptions uses for the COD amount, which is sent only with SMPFCOFC.
             if (!dbImport.FieldGetStringTrim("SMPFILCC").Equals(String.Empty))
             {
                 CurrencyMonetaryType cmt = new CurrencyMonetaryType();
                 cmt.CurrencyCode = dbImport.FieldGetStringTrim("SMPFILCC");
                 cmt.MonetaryValue = dbImport.FieldGetStringTrim("SMPFILMV");
                 shipmentType.InvoiceLineTotal = cmt;
             }

             // Piece count, sub-classification, cost center and package id are each sent only when
             // their field is non-empty.
             if (!dbImport.FieldGetStringTrim("SMPFNP").Equals(String.Empty))
             {
                 shipmentType.NumOfPiecesInShipment = dbImport.FieldGetStringTrim("SMPFNP");
             }

             if (!dbImport.FieldGetStringTrim("SMMLL").Equals(String.Empty))
             {
                 shipmentType.MILabelCN22Indicator = "";
             }

             if (!dbImport.FieldGetStringTrim("SMSCF").Equals(String.Empty))
             {
                 shipmentType.SubClassification = dbImport.FieldGetStringTrim("SMSCF");
             }

             if (!dbImport.FieldGetStringTrim("SMPFCC").Equals(String.Empty))
             {
                 shipmentType.CostCenter = dbImport.FieldGetStringTrim("SMPFCC");
             }

             if (!dbImport.FieldGetStringTrim("SMPFPID").Equals(String.Empty))
             {
                 shipmentType.PackageID = dbImport.FieldGetStringTrim("SMPFPID");
             }

            if (!dbImport.FieldGetStringTrim("SMIRI").Equals(String.Empty))
            { 
                 shipmentType.PackageID = dbImport.FieldGetStringTrim("SMIRI");
             }

             #region ShipmentServiceOptions
             // These fields are the only ones that decide whether the service options are
             // built at all. A new option read inside getShipmentServiceOptions also needs a test
             // here, or it will never reach the request.
             if (!dbImport.FieldGetStringTrim("SMPFCOFC").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFNONC").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFLDEMAD").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFIFFT").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFDCTY").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFLMCO").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFPNEMA").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFSDI").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFROD").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFICI").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFCIR").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFUCN").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFEFI").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFHFP").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFDAU").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFLFP").Equals(String.Empty) ||
                !dbImport.FieldGetStringTrim("SMPFLFD").Equals(String.Empty)) 
            {
                 // The product table is used only inside this call, and only when SMPFIFFT is
                 // non-empty.
                 shipmentType.ShipmentServiceOptions = this.getShipmentServiceOptions(dbImport, dbImportProdcut);
            }
             #endregion ShipmentServiceOptions

            #region Package
            // GoTop restarts the package table. Every record becomes one PackageType in table
            // order. The loop ends at Eof or when Skip cannot move further.
            dbImportPackage.GoTop();

            List<PackageType> Packages = new List<PackageType>();
             
            while (!dbImportPackage.Eof()) 
            {
                PackageType pt = new PackageType();

                if (!dbImportPackage.FieldGetStringTrim("SMPADE").Equals(String.Empty))
                {
                    pt.Description = dbImportPackage.FieldGetStringTrim("SMPADE");
                }

                // The packaging code is always sent, and its description only when non-empty.
                PackagingType pat = new PackagingType();
                pat.Code = dbImportPackage.FieldGetStringTrim("SMPAPCO");

                if (!dbImportPackage.FieldGetStringTrim("SMPAPDE").Equals(String.Empty))
                {
                    pat.Description = dbImportPackage.FieldGetStringTrim("SMPAPDE");
                }

                pt.Packaging = pat;

                 #region Dimensions
                // Dimensions are triggered by the unit code. Length, width and height are then
                // copied as strings without their own checks.
                if (!dbImportPackage.FieldGetStringTrim("SMPADIUCO").Equals(String.Empty))
                {
                     DimensionsType dt = new DimensionsType();

                     ShipUnitOfMeasurementType suomt = new ShipUnitOfMeasurementType();
                     suomt.Code = dbImportPackage.FieldGetStringTrim("SMPADIUCO");
                     if (!dbImportPackage.FieldGetStringTrim("SMPADIUDE").Equals(String.Empty))
                     {
                        suomt.Description = dbImportPackage.FieldGetStringTrim("SMPADIUDE");
                     }

                     dt.UnitOfMeasurement = suomt;

                     dt.Length = dbImportPackage.FieldGetStringTrim("SMPADILE");
                     dt.Width = dbImportPackage.FieldGetStringTrim("SMPADIWI");
                     dt.Height = dbImportPackage.FieldGetStringTrim("SMPADIHE");

                     pt.Dimensions = dt;
                 }
                 #endregion Dimensions

                 #region PackageWeight
                 // Package weight is triggered by its unit code, and the weight value is copied
                 // with it.
                 if (!dbImportPackage.FieldGetStringTrim("SMPAPWUCO").Equals(String.Empty))
                 {
                     PackageWeightType pwt = new PackageWeightType();

                     ShipUnitOfMeasurementType suomt = new ShipUnitOfMeasurementType();
                     suomt.Code = dbImportPackage.FieldGetStringTrim("SMPAPWUCO");
                     if (!dbImportPackage.FieldGetStringTrim("SMPAPWUDE").Equals(String.Empty))
                     {
                         suomt.Description = dbImportPackage.FieldGetStringTrim("SMPAPWUDE");
                     }
                     pwt.UnitOfMeasurement = suomt;
                     pwt.Weight = dbImportPackage.FieldGetStringTrim("SMPAPWWE");

                     pt.PackageWeight = pwt;
                 }
                 #endregion PackageWeight

                 if (!dbImportPackage.FieldGetStringTrim("SMPALPI").Equals(String.Empty))
                 {
                     pt.LargePackageIndicator = "";
                 }

                 #region PackageReferenceNumber
                 // One reference number per package is triggered by its value. Unlike the shipment
                 // level, the bar code indicator gets the field's own value rather than an empty
                 // string.
                 if (!dbImportPackage.FieldGetStringTrim("SMPAREVA").Equals(String.Empty))
                 {
                     ReferenceNumberType[] rnt = new ReferenceNumberType[1];
                     ReferenceNumberType rnt1 = new ReferenceNumberType();

                     if (!dbImportPackage.FieldGetStringTrim("SMPARECO").Equals(String.Empty))
                     {
                         rnt1.Code = dbImportPackage.FieldGetStringTrim("SMPARECO");
                     }

                     rnt1.Value = dbImportPackage.FieldGetStringTrim("SMPAREVA");

                     if (!dbImportPackage.FieldGetStringTrim("SMPAREBI").Equals(String.Empty))
                     {
                         rnt1.BarCodeIndicator = dbImportPackage.FieldGetStringTrim("SMPAREBI");
                     }

                     rnt[0] = rnt1;
                     pt.ReferenceNumber = rnt;
                 }
                 #endregion PackageReferenceNumber

                 if (!dbImportPackage.FieldGetStringTrim("SMPAAHI").Equals(String.Empty))
                 {
                     pt.AdditionalHandlingIndicator = "";
                 }

                 #region PackageServiceOptions
                 // Package service options are created only when one of these eight fields is
                 // non-empty. Each is tested again inside, so a new package option needs its
                 // trigger added to this list as well as its own block.
                 if (!dbImportPackage.FieldGetStringTrim("SMPAOTDT").Equals(String.Empty) ||
                     !dbImportPackage.FieldGetStringTrim("SMPAODTCO").Equals(String.Empty) ||
                     !dbImportPackage.FieldGetStringTrim("SMPAOCOCO").Equals(String.Empty) ||
                     !dbImportPackage.FieldGetStringTrim("SMPAOVCN").Equals(String.Empty) ||
                     !dbImportPackage.FieldGetStringTrim("SMPAOSRI").Equals(String.Empty) ||
                     !dbImportPackage.FieldGetStringTrim("SMPAOPNC").Equals(String.Empty) ||
                     !dbImportPackage.FieldGetStringTrim("SMPAODRS").Equals(String.Empty) ||
                     !dbImportPackage.FieldGetStringTrim("SMPAOUCI").Equals(String.Empty)) 
                {
                     PackageServiceOptionsType pso = new PackageServiceOptionsType();

                     #region DeliveryConfirmation
                     if (!dbImportPackage.FieldGetStringTrim("SMPAOTDT").Equals(String.Empty))
                     {
                         DeliveryConfirmationType dct = new DeliveryConfirmationType();
                         dct.DCISType = dbImportPackage.FieldGetStringTrim("SMPAOTDT");
                         dct.DCISNumber = dbImportPackage.FieldGetStringTrim("SMPAOTDN");

                         pso.DeliveryConfirmation = dct;
                     }
                     #endregion DeliveryConfirmation

                     #region DeclaredValue
                     // The declared value type code is the trigger. Description, currency and
                     // amount are copied with it.
                     if (!dbImportPackage.FieldGetStringTrim("SMPAODTCO").Equals(String.Empty)) { 
                         PackageDeclaredValueType pdvt = new PackageDeclaredValueType();

                         DeclaredValueType dvt = new DeclaredValueType();
                         dvt.Code = dbImportPackage.FieldGetStringTrim("SMPAODTCO");
                         dvt.Description = dbImportPackage.FieldGetStringTrim("SMPAODTDE");

                         pdvt.Type = dvt;
                         pdvt.CurrencyCode = dbImportPackage.FieldGetStringTrim("SMPAODTCC");
                         pdvt.MonetaryValue = dbImportPackage.FieldGetStringTrim("SMPAODTMO");

                         pso.DeclaredValue = pdvt;
                      }
                      #endregion DeclaredValue

                     #region COD   
                         // Package COD is triggered by its funds code, and its amount is read from
                         // the package record's own currency and value fields.
                         if (!dbImportPackage.FieldGetStringTrim("SMPAOCOCO").Equals(String.Empty))
                         {
                             PSOCODType pct = new PSOCODType();
                             pct.CODFundsCode = dbImportPackage.FieldGetStringTrim("SMPAOCOCO");

                             CurrencyMonetaryType cmt = new CurrencyMonetaryType();
                             cmt.CurrencyCode = dbImportPackage.FieldGetStringTrim("SMPAOCOCC");
                             cmt.MonetaryValue = dbImportPackage.FieldGetStringTrim("SMPAOCOMO");

                             pct.CODAmount = cmt;

                             pso.COD = pct;
                         }
                     #endregion COD

                     #region VerbalConfirmation
                     // Verbal confirmation carries only a contact name, which is also its trigger.
                     if (!dbImportPackage.FieldGetStringTrim("SMPAOVCN").Equals(String.Empty)) {
                         VerbalConfirmationType vct = new VerbalConfirmationType();

                         ContactInfoType cit = new ContactInfoType();
                         cit.Name = dbImportPackage.FieldGetStringTrim("SMPAOVCN");

                         vct.ContactInfo = cit;

                         pso.VerbalConfirmation = vct;
                     }
                     #endregion VerbalConfirmation

                     if (!dbImportPackage.FieldGetStringTrim("SMPAOSRI").Equals(String.Empty)) {
                         pso.ShipperReleaseIndicator = "";
                     }

                     #region Notification
                     // Package notification sends one e-mail address, triggered by the
                     // notification code. The other e-mail details are copied even when empty.
                     if (!dbImportPackage.FieldGetStringTrim("SMPAOPNC").Equals(String.Empty))
                     {
                         PSONotificationType psont = new PSONotificationType();
                         psont.NotificationCode = dbImportPackage.FieldGetStringTrim("SMPAOPNC");

                         EmailDetailsType edt = new EmailDetailsType();
                         string[] psemail = new string[] { dbImportPackage.FieldGetStringTrim("SMPAOPNE") };
                         edt.EMailAddress = psemail;
                         edt.UndeliverableEMailAddress = dbImportPackage.FieldGetStringTrim("SMPAOPNU");
                         edt.FromEMailAddress = dbImportPackage.FieldGetStringTrim("SMPAOPNF");
                         edt.FromName = dbImportPackage.FieldGetStringTrim("SMPAOPNR");
                         edt.Memo = dbImportPackage.FieldGetStringTrim("SMPAOPNM");
                         edt.Subject = dbImportPackage.FieldGetStringTrim("SMPAOPNS");
                         edt.SubjectCode = dbImportPackage.FieldGetStringTrim("SMPAOPNO");

                         psont.EMail = edt;

                         pso.Notification  = psont;
                    }
                    #endregion Notification

                     #region DryIce
                     // Dry ice is triggered by its regulation set. Weight and unit are copied with
                     // it, and the medical use flag is added only when SMPAODRM is non-empty.
                     if (!dbImportPackage.FieldGetStringTrim("SMPAODRS").Equals(String.Empty))
                     {
                         DryIceType dit = new DryIceType();
                         dit.RegulationSet = dbImportPackage.FieldGetStringTrim("SMPAODRS");

                         DryIceWeightType diwt = new DryIceWeightType();

                         ShipUnitOfMeasurementType suomt = new ShipUnitOfMeasurementType();
                         suomt.Code = dbImportPackage.FieldGetStringTrim("SMPAODRC");
                         suomt.Description = dbImportPackage.FieldGetStringTrim("SMPAODRD");

                         diwt.UnitOfMeasurement = suomt;
                         diwt.Weight = dbImportPackage.FieldGetStringTrim("SMPAODRW");

                         dit.DryIceWeight = diwt;

                         if (!dbImportPackage.FieldGetStringTrim("SMPAODRM").Equals(String.Empty)) {
                             dit.MedicalUseIndicator = "";
                         }

                         pso.DryIce = dit;
                     }
                     #endregion DryIce

                     if (!dbImportPackage.FieldGetStringTrim("SMPAOUCI").Equals(String.Empty))
                     {
                         pso.UPSPremiumCareIndicator = "";
                     }

                     pt.PackageServiceOptions = pso;
                 }
                 #endregion PackageServiceOptions

                 #region Commodity
                 // Commodity is triggered by its freight class, with both NMFC codes copied
                 // unchecked.
                 if (!dbImportPackage.FieldGetStringTrim("SMPACOFC").Equals(String.Empty)) {
                     CommodityType ct = new CommodityType();
                     ct.FreightClass = dbImportPackage.FieldGetStringTrim("SMPACOFC");

                     NMFCType nt = new NMFCType();
                     nt.PrimeCode = dbImportPackage.FieldGetStringTrim("SMPACOPC");
                     nt.SubCode = dbImportPackage.FieldGetStringTrim("SMPACOSC");

                     ct.NMFC = nt;

                     pt.Commodity = ct;
                 }
                 #endregion Commodity

                Packages.Add(pt);

                if (!dbImportPackage.Skip()) {
                    break;
                }
            }

             // The packages are copied into an array only when at least one package record exists.
             // With an empty package table, Package stays null.
             if (Packages.Count > 0)
             {
                 PackageType[] pctypes = new PackageType[Packages.Count];
                 Int32 i = 0;

                 foreach (PackageType pt1 in Packages) {
                     pctypes[i] = pt1;
                     i++;
                 }
                 shipmentType.Package = pctypes;
             }
             #endregion Package
          return shipmentType;
       }
    }
}
