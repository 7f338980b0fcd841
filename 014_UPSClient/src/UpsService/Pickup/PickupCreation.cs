/*
 * Books a UPS pickup. The current record of a local Advantage import table is turned into a
 * PickupCreationRequest and sent to the Pickup web service. The reply (status, alerts, pickup
 * reference, rate status and charge lines) or an error text is appended as one record to an export
 * table. Everything runs in the constructor in a fixed order: splash and connection first, then
 * the request built field by field, then the security header and proxy. Inside a try come the
 * request dump with the card data masked, the call, the response dump and the export writes.
 * Optional parts such as the charge card, phone and freight options are attached only when their
 * trigger fields are non-blank.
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
    class PickupCreation {

        public PickupCreation(string url, string uebergabePfad, string importDatei, string exportDatei,
            string accessLicenseNumber, string upsUsername, string upsPassword,
            string proxyAdresse, string proxyUser, string proxyPw) {
            SplashFenster splashFenster = new SplashFenster();
            splashFenster.Text = "Cyvavo Informatik UPS WebService";
            splashFenster.Show();
            // DoEvents lets the splash window paint before the blocking database and web calls
            // begin.
            Application.DoEvents();
            AdsConnection con = new AdsConnection();
            // uebergabePfad serves as data source and is joined directly to the table and XML file
            // names, so it needs its trailing separator.
            con.ConnectionString = "Data Source =" + uebergabePfad + ";Advantage Server Type =ADS_LOCAL_SERVER;" +
                "Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
            con.Open();
            AdsDbServer importDatenbank = new AdsDbServer(uebergabePfad + importDatei, con);
            // Every field below comes from this top record; later records are not read.
            importDatenbank.GoTop();

            PickupService service = new PickupService();
            PickupCreationRequest request = new PickupCreationRequest();
            request.Request = new RequestType();
            request.Request.RequestOption = new string[] { " " };
            request.Request.TransactionReference = new TransactionReferenceType();
            request.Request.TransactionReference.CustomerContext =
                importDatenbank.FieldGetStringTrim("RETRCC");
            request.RatePickupIndicator = importDatenbank.FieldGetStringTrim("RPINDIC");
            request.Shipper = new ShipperType();
            request.Shipper.Account = new AccountType();
            request.Shipper.Account.AccountNumber = importDatenbank.FieldGetStringTrim("SHACAN");
            request.Shipper.Account.AccountCountryCode = importDatenbank.FieldGetStringTrim("SHAACC");
            // The card block is built only when the card number field is non-blank. Otherwise
            // Shipper.ChargeCard stays null, and the masking step before serialization skips it
            // too.
            if (!importDatenbank.FieldGetStringTrim("SHACCCN").Equals(string.Empty)) {
                request.Shipper.ChargeCard = new ChargeCardType();
                request.Shipper.ChargeCard.CardHolderName = importDatenbank.FieldGetStringTrim("SHACCCHN");
                request.Shipper.ChargeCard.CardType = importDatenbank.FieldGetStringTrim("SHACCCT");
                request.Shipper.ChargeCard.CardNumber = importDatenbank.FieldGetStringTrim("SHACCCN");
                request.Shipper.ChargeCard.ExpirationDate = importDatenbank.FieldGetStringTrim("SHACCED");
                request.Shipper.ChargeCard.SecurityCode = importDatenbank.FieldGetStringTrim("SHACCSC");
                request.Shipper.ChargeCard.CardAddress = new ChargeCardAddressType();
                string[] ChargeCardCAAddressLine = new string[3];
                if (!importDatenbank.FieldGetStringTrim("SHACCCCA1").Equals(string.Empty)) {
                    ChargeCardCAAddressLine[0] = importDatenbank.FieldGetStringTrim("SHACCCCA1");
                    if (!importDatenbank.FieldGetStringTrim("SHACCCCA2").Equals(string.Empty)) {
                        ChargeCardCAAddressLine[1] = importDatenbank.FieldGetStringTrim("SHACCCCA2");
                        if (!importDatenbank.FieldGetStringTrim("SHACCCCA3").Equals(string.Empty)) {
                            ChargeCardCAAddressLine[2] = importDatenbank.FieldGetStringTrim("SHACCCCA3");
                        }
                    }
                }
                request.Shipper.ChargeCard.CardAddress.AddressLine = ChargeCardCAAddressLine;
                request.Shipper.ChargeCard.CardAddress.City = importDatenbank.FieldGetStringTrim("SHACCCCC");
                request.Shipper.ChargeCard.CardAddress.StateProvince = importDatenbank.FieldGetStringTrim("SHACCCCSP");
                request.Shipper.ChargeCard.CardAddress.PostalCode = importDatenbank.FieldGetStringTrim("SHACCCCPC");
                request.Shipper.ChargeCard.CardAddress.CountryCode = importDatenbank.FieldGetStringTrim("SHACCCCCO");
            }
            request.PickupDateInfo = new PickupDateInfoType();
            request.PickupDateInfo.CloseTime = importDatenbank.FieldGetStringTrim("PDICT");
            request.PickupDateInfo.ReadyTime = importDatenbank.FieldGetStringTrim("PDIRT");
            request.PickupDateInfo.PickupDate = importDatenbank.FieldGetStringTrim("PDIPD");
            request.PickupAddress = new PickupAddressType();
            request.PickupAddress.CompanyName = importDatenbank.FieldGetStringTrim("PACN");
            request.PickupAddress.ContactName = importDatenbank.FieldGetStringTrim("PACON");
            // Same stop-at-first-blank rule as the card address: a blank PAAL1 leaves all three
            // slots null even if PAAL2 or PAAL3 hold text.
            string[] PickupAddressAddressLine = new string[3];
            if (!importDatenbank.FieldGetStringTrim("PAAL1").Equals(string.Empty)) {
                PickupAddressAddressLine[0] = importDatenbank.FieldGetStringTrim("PAAL1");
                if (!importDatenbank.FieldGetStringTrim("PAAL2").Equals(string.Empty)) {
                    PickupAddressAddressLine[1] = importDatenbank.FieldGetStringTrim("PAAL2");
                    if (!importDatenbank.FieldGetStringTrim("PAAL3").Equals(string.Empty)) {
                        PickupAddressAddressLine[2] = importDatenbank.FieldGetStringTrim("PAAL3");
                    }
                }
            }
            request.PickupAddress.AddressLine = PickupAddressAddressLine;
            request.PickupAddress.Room = importDatenbank.FieldGetStringTrim("PARO");
            request.PickupAddress.Floor = importDatenbank.FieldGetStringTrim("PAFL");
            request.PickupAddress.City = importDatenbank.FieldGetStringTrim("PACI");
            request.PickupAddress.StateProvince = importDatenbank.FieldGetStringTrim("PASP");
            request.PickupAddress.Urbanization = importDatenbank.FieldGetStringTrim("PAUR");
            request.PickupAddress.PostalCode = importDatenbank.FieldGetStringTrim("PAPC");
            request.PickupAddress.CountryCode = importDatenbank.FieldGetStringTrim("PACC");
            request.PickupAddress.ResidentialIndicator = importDatenbank.FieldGetStringTrim("PARI");
            request.PickupAddress.PickupPoint = importDatenbank.FieldGetStringTrim("PAPP");
            // Phone is attached only when PAPHNU is non-blank; the extension is then taken from
            // PAHHEX whether it is blank or not.
            if (!importDatenbank.FieldGetStringTrim("PAPHNU").Equals(string.Empty)) {
                request.PickupAddress.Phone = new PhoneType();
                request.PickupAddress.Phone.Extension = importDatenbank.FieldGetStringTrim("PAHHEX");
                request.PickupAddress.Phone.Number = importDatenbank.FieldGetStringTrim("PAPHNU");
            }
            request.AlternateAddressIndicator = importDatenbank.FieldGetStringTrim("AAI");
            // PPANZAHL decides how many pieces are sent, each reading fields with suffix 1..n; a
            // count of 2 reads PPSC1, PPQQ1, PPDCC1, PPCC1 and then the same fields with suffix 2.
            // A count of 0 sends an empty array. This runs before the try, so an exception here,
            // such as a negative count that array creation rejects, reaches the caller and is not
            // written to ERRMESS.
            int PickupPieceAnzahl = importDatenbank.FieldGetInt("PPANZAHL");
            PickupPieceType[] requestPickupPiece = new PickupPieceType[PickupPieceAnzahl];
            for (int i = 0; i < PickupPieceAnzahl; i++) {
                requestPickupPiece[i] = new PickupPieceType();
                requestPickupPiece[i].ServiceCode = importDatenbank.FieldGetStringTrim("PPSC" + (i + 1));
                requestPickupPiece[i].Quantity = importDatenbank.FieldGetStringTrim("PPQQ" + (i + 1));
                requestPickupPiece[i].DestinationCountryCode = importDatenbank.FieldGetStringTrim("PPDCC" + (i + 1));
                requestPickupPiece[i].ContainerCode = importDatenbank.FieldGetStringTrim("PPCC" + (i + 1));
            }
            request.PickupPiece = requestPickupPiece;
            request.TotalWeight = new WeightType();
            request.TotalWeight.UnitOfMeasurement = importDatenbank.FieldGetStringTrim("TWUOM");
            request.TotalWeight.Weight = importDatenbank.FieldGetStringTrim("TWW");
            request.OverweightIndicator = importDatenbank.FieldGetStringTrim("OI");
            request.PaymentMethod = importDatenbank.FieldGetStringTrim("PM");
            request.SpecialInstruction = importDatenbank.FieldGetStringTrim("SI");
            request.ReferenceNumber = importDatenbank.FieldGetStringTrim("RN");
            // Notification is always attached, even when every address field is blank.
            request.Notification = new NotificationType();
            // Up to five confirmation addresses, filled by the same stop-at-first-blank rule. If
            // NOCEA1 and NOCEA2 are set but NOCEA3 is blank, NOCEA4 and NOCEA5 are ignored.
            string[] NotificationEmailAddress = new string[5];
            if (!importDatenbank.FieldGetStringTrim("NOCEA1").Equals(string.Empty)) {
                NotificationEmailAddress[0] = importDatenbank.FieldGetStringTrim("NOCEA1");
                if (!importDatenbank.FieldGetStringTrim("NOCEA2").Equals(string.Empty)) {
                    NotificationEmailAddress[1] = importDatenbank.FieldGetStringTrim("NOCEA2");
                    if (!importDatenbank.FieldGetStringTrim("NOCEA3").Equals(string.Empty)) {
                        NotificationEmailAddress[2] = importDatenbank.FieldGetStringTrim("NOCEA3");
                        if (!importDatenbank.FieldGetStringTrim("NOCEA4").Equals(string.Empty)) {
                            NotificationEmailAddress[3] = importDatenbank.FieldGetStringTrim("NOCEA4");
                            if (!importDatenbank.FieldGetStringTrim("NOCEA5").Equals(string.Empty)) {
                                NotificationEmailAddress[4] = importDatenbank.FieldGetStringTrim("NOCEA5");
                            }
                        }
                    }
                }
            }
            request.Notification.ConfirmationEmailAddress = NotificationEmailAddress;
            request.Notification.UndeliverableEmailAddress = importDatenbank.FieldGetStringTrim("NOUEA");
            // Freight options are collected in a local object and attached only if at least one
            // group below had a non-blank trigger field, which the flag records. With only FOOSCC
            // set, FreightOptions carries just OriginServiceCenterCode and the other members stay
            // null.
            FreightOptionsType freightOptions = new FreightOptionsType();
            bool FreightOptionsUsed = false;
            // If any one of the three indicators is non-blank, all three are copied, blank ones
            // included.
            if (!importDatenbank.FieldGetStringTrim("FOSSOOLGI").Equals(string.Empty) ||
                !importDatenbank.FieldGetStringTrim("FOSSODAUF").Equals(string.Empty) ||
                !importDatenbank.FieldGetStringTrim("FOSSHFP").Equals(string.Empty)) {
                FreightOptionsUsed = true;
                freightOptions.ShipmentServiceOptions = new ShipmentServiceOptionsType();
                freightOptions.ShipmentServiceOptions.OriginLiftGateIndicator =
                    importDatenbank.FieldGetStringTrim("FOSSOOLGI");
                freightOptions.ShipmentServiceOptions.DropoffAtUPSFacilityIndicator =
                    importDatenbank.FieldGetStringTrim("FOSSODAUF");
                freightOptions.ShipmentServiceOptions.
                    HoldForPickupIndicator = importDatenbank.FieldGetStringTrim("FOSSHFP");
            }
            if (!importDatenbank.FieldGetStringTrim("FOOSCC").Equals(string.Empty)) {
                FreightOptionsUsed = true;
                freightOptions.OriginServiceCenterCode = importDatenbank.FieldGetStringTrim("FOOSCC");
            }
            if (!importDatenbank.FieldGetStringTrim("FOOSCOC").Equals(string.Empty)) {
                FreightOptionsUsed = true;
                freightOptions.OriginServiceCountryCode = importDatenbank.FieldGetStringTrim("FOOSCOC");
            }
            // Any one non-blank destination field creates DestinationAddress and copies all four
            // fields.
            if (!importDatenbank.FieldGetStringTrim("FODACI").Equals(string.Empty) ||
                !importDatenbank.FieldGetStringTrim("FODASP").Equals(string.Empty) ||
                !importDatenbank.FieldGetStringTrim("FODAPC").Equals(string.Empty) ||
                !importDatenbank.FieldGetStringTrim("FODACC").Equals(string.Empty)) {
                FreightOptionsUsed = true;
                freightOptions.DestinationAddress = new DestinationAddressType();
                freightOptions.DestinationAddress.City = importDatenbank.FieldGetStringTrim("FODACI");
                freightOptions.DestinationAddress.StateProvince = importDatenbank.FieldGetStringTrim("FODASP");
                freightOptions.DestinationAddress.PostalCode = importDatenbank.FieldGetStringTrim("FODAPC");
                freightOptions.DestinationAddress.CountryCode = importDatenbank.FieldGetStringTrim("FODACC");
            }
            // Any one of these six fields creates the whole ShipmentDetail, including the nested
            // pallet, dimensions and unit objects, so blank values are sent inside it.
            if (!importDatenbank.FieldGetStringTrim("FOSDHAZ").Equals(string.Empty) ||
                !importDatenbank.FieldGetStringTrim("FOSDPIDH").Equals(string.Empty) ||
                !importDatenbank.FieldGetStringTrim("FOSDPIDL").Equals(string.Empty) ||
                !importDatenbank.FieldGetStringTrim("FOSDPIDW").Equals(string.Empty) ||
                !importDatenbank.FieldGetStringTrim("FOSDPIDUOC").Equals(string.Empty) ||
                !importDatenbank.FieldGetStringTrim("FOSDPIDUOD").Equals(string.Empty)) {
                FreightOptionsUsed = true;
                freightOptions.ShipmentDetail = new ShipmentDetailType();
                freightOptions.ShipmentDetail.HazmatIndicator = importDatenbank.FieldGetStringTrim("FOSDHAZ");
                freightOptions.ShipmentDetail.PalletInformation = new PalletInformationType();
                freightOptions.ShipmentDetail.PalletInformation.Dimensions = new DimensionsType();
                freightOptions.ShipmentDetail.PalletInformation.Dimensions.Height =
                    importDatenbank.FieldGetStringTrim("FOSDPIDH");
                freightOptions.ShipmentDetail.PalletInformation.Dimensions.Length =
                    importDatenbank.FieldGetStringTrim("FOSDPIDL");
                freightOptions.ShipmentDetail.PalletInformation.Dimensions.Width =
                    importDatenbank.FieldGetStringTrim("FOSDPIDW");
                freightOptions.ShipmentDetail.PalletInformation.Dimensions.UnitOfMeasurement =
                    new UnitOfMeasurementType();
                freightOptions.ShipmentDetail.PalletInformation.Dimensions.UnitOfMeasurement.Code =
                    importDatenbank.FieldGetStringTrim("FOSDPIDUOC");
                freightOptions.ShipmentDetail.PalletInformation.Dimensions.UnitOfMeasurement.Description =
                    importDatenbank.FieldGetStringTrim("FOSDPIDUOD");
            }
            if (FreightOptionsUsed) {
                request.FreightOptions = freightOptions;
            }
            // The access license number and the UPS user name and password travel in the SOAP
            // security header, separate from the HTTP and proxy credentials set below.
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
            // used with local addresses bypassed.
            if (proxyAdresse.Equals(string.Empty)) {
                service.Proxy = WebRequest.GetSystemWebProxy();
            } else {
                service.Proxy = new WebProxy(proxyAdresse, true);
            }
            // A blank proxy user means the default credentials; otherwise the given user and
            // password are sent to the proxy.
            if (proxyUser.Equals(string.Empty)) {
                service.Proxy.Credentials = CredentialCache.DefaultCredentials;
            } else {
                service.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPw);
            }
            service.Url = url;

            // Opened before the try so that both catch blocks can append their error row to it.
            AdsDbServer exportDatenbank = new AdsDbServer(uebergabePfad + exportDatei, con);
            try {
                PickupCreationResponse response;
                XmlSerializer xmlRequest = new XmlSerializer(typeof(PickupCreationRequest));
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                XmlWriter xmlWriter = XmlWriter.Create(uebergabePfad + "PickupCreationRequestSend.xml");
                // The card number and security code are swapped for fixed masks only while the
                // request is serialized. The saved originals are put back before the call, so the
                // dump never holds them but the service gets the real values. If Serialize throws,
                // the call is skipped and control goes straight to a catch block.
                ChargeCardType chargeCard = request.Shipper.ChargeCard;
                string cardNumber = null;
                string securityCode = null;
                if (chargeCard != null) {
                    cardNumber = chargeCard.CardNumber;
                    securityCode = chargeCard.SecurityCode;
                    chargeCard.CardNumber = "****";
                    chargeCard.SecurityCode = "***";
                }
                xmlRequest.Serialize(xmlWriter, request);
                xmlWriter.Close();
                if (chargeCard != null) {
                    chargeCard.CardNumber = cardNumber;
                    chargeCard.SecurityCode = securityCode;
                }
                // The reply is written to PickupCreationRequestReturn.xml and to the export table
                // only when it is not null; a null reply leaves no export row and no response
                // file.
                response = service.ProcessPickupCreation(request);
                if (response != null) {
                    XmlSerializer xmlResponse = new XmlSerializer(typeof(PickupCreationResponse));
                    xmlWriter = XmlWriter.Create(uebergabePfad + "PickupCreationRequestReturn.xml");
                    xmlResponse.Serialize(xmlWriter, response);
                    xmlWriter.Close();

                    // One row is appended per successful call. Every field is guarded against
                    // null, so missing parts of the reply leave that row's defaults.
                    exportDatenbank.Append();
                    if (response.Response != null) {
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
                            // REALDE1..REALDE8. Each column is written only when its value is not
                            // null.
                            for (int i = 0; i < Math.Min(response.Response.Alert.Length, 8); i++) {
                                if (response.Response.Alert[i].Code != null) {
                                    exportDatenbank.FieldputString("REALCO" + (i + 1), response.Response.Alert[i].Code);
                                }
                                if (response.Response.Alert[i].Description != null) {
                                    exportDatenbank.FieldputString("REALDE" + (i + 1), response.Response.Alert[i].Description);
                                }
                            }
                        }
                        if (response.Response.TransactionReference != null &&
                            response.Response.TransactionReference.CustomerContext != null) {
                            exportDatenbank.FieldputString("RETRCC", response.Response.TransactionReference.CustomerContext);
                        }
                    }
                    // The pickup reference returned by the service is stored in the PRN column.
                    if (response.PRN != null) {
                        exportDatenbank.FieldputString("PRN", response.PRN);
                    }
                    if (response.RateStatus != null) {
                        if (response.RateStatus.Code != null) {
                            exportDatenbank.FieldputString("RSCO", response.RateStatus.Code);
                        }
                        if (response.RateStatus.Description != null) {
                            exportDatenbank.FieldputString("RSDE", response.RateStatus.Description);
                        }
                    }
                    if (response.RateResult != null) {
                        if (response.RateResult.RateType != null) {
                            exportDatenbank.FieldputString("RRRT", response.RateResult.RateType);
                        }
                        if (response.RateResult.CurrencyCode != null) {
                            exportDatenbank.FieldputString("RRCC", response.RateResult.CurrencyCode);
                        }
                        if (response.RateResult.ChargeDetail != null && response.RateResult.ChargeDetail.Length > 0) {
                            // Each line i goes to RRCDCC/RRCDCD/RRCDCA/RRCDTA with suffix i+1, as
                            // long as the export table has that RRCDCC field; further lines are
                            // dropped.
                            for (int i = 0; i < response.RateResult.ChargeDetail.Length && exportDatenbank.FieldNumber("RRCDCC" + (i + 1)) > 0; i++) {
                                // Each null part of a charge line is skipped on its own, so a line
                                // may fill only some of its four columns.
                                if (response.RateResult.ChargeDetail[i].ChargeCode != null) {
                                    exportDatenbank.FieldputString("RRCDCC" + (i + 1), response.RateResult.ChargeDetail[i].ChargeCode);
                                }
                                if (response.RateResult.ChargeDetail[i].ChargeDescription != null) {
                                    exportDatenbank.FieldputString("RRCDCD" + (i + 1), response.RateResult.ChargeDetail[i].ChargeDescription);
                                }
                                if (response.RateResult.ChargeDetail[i].ChargeAmount != null) {
                                    exportDatenbank.FieldputString("RRCDCA" + (i + 1), response.RateResult.ChargeDetail[i].ChargeAmount);
                                }
                                if (response.RateResult.ChargeDetail[i].TaxAmount != null) {
                                    exportDatenbank.FieldputString("RRCDTA" + (i + 1), response.RateResult.ChargeDetail[i].TaxAmount);
                                }
                            }
                        }
                        // The totals are written after the charge lines, whether or not any charge
                        // line was stored.
                        if (response.RateResult.TotalTax != null) {
                            exportDatenbank.FieldputString("RRTT", response.RateResult.TotalTax);
                        }
                        if (response.RateResult.GrandTotalOfAllCharge != null) {
                            exportDatenbank.FieldputString("RRGT", response.RateResult.GrandTotalOfAllCharge);
                        }
                    }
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
            // Reached on both paths: the export table, the import table, the connection they
            // share, then the splash window.
            exportDatenbank.Close();
            importDatenbank.Close();
            con.Close();
            splashFenster.Close();
        }
    }
}
