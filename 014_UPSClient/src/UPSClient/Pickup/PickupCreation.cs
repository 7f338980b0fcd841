/*
 * Creates a pickup. The constructor reads the first record of the import table in the exchange
 * folder and maps its fields into a PickupCreationRequest: the shipper account with an optional
 * charge card, the pickup date and address, a counted list of pieces, the total weight and
 * optional freight options. It sends the request through the SOAP proxy and appends one export
 * record with the status, up to eight alerts, the PRN and any rate result. The request and the
 * response are also written as XML files into the folder, with the card number and security code
 * masked in the request file. If any exception occurs, an ErrorHandler is created and a record
 * holding only ERRMESS is appended instead.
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
    class PickupCreation
    {
        /// <summary>
        /// uebergabePfad must end with a path separator, because file names are appended to it
        /// directly; proxyAdresse and proxyUser must not be null, because Equals is called on them.
        /// </summary>
        public PickupCreation(String url, String uebergabePfad, String importDatei, String exportDatei, String accessLicenseNumber, String upsUsername, String upsPassword, String proxyAdresse, String proxyUser, String proxyPw)
        {
            // Statusfenster anzeigen
            SplashFenster fSplash = new SplashFenster();
            fSplash.Text = "Cyvavo Informatik UPS WebService";
            fSplash.Show();
            // DoEvents lets the splash window paint before the blocking work below starts.
            Application.DoEvents();
            
            //Input-Datei Pfad setzen
            AdsConnection oAdsConnection = new AdsConnection();
            oAdsConnection.ConnectionString = "Data Source =" + uebergabePfad
            + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
            oAdsConnection.Open();
            AdsDbServer oAdsDbServerSendung = new AdsDbServer(uebergabePfad + importDatei, oAdsConnection);
            // Every FieldGet call below reads from this first record; any further records in the
            // import table are ignored.
            oAdsDbServerSendung.GoTop();

            UPSClient.PickupWebReference.PickupService UPSWebService = new UPSClient.PickupWebReference.PickupService();

            //Request aufbauen
            UPSClient.PickupWebReference.PickupCreationRequest MyWSRequest = new UPSClient.PickupWebReference.PickupCreationRequest();
            UPSClient.PickupWebReference.RequestType MyRequest = new UPSClient.PickupWebReference.RequestType();
            // A single-space RequestOption keeps the element present without a real option value.
            MyRequest.RequestOption = new String[] { " " };
            UPSClient.PickupWebReference.TransactionReferenceType MyTransactionReference = new UPSClient.PickupWebReference.TransactionReferenceType();
            MyTransactionReference.CustomerContext = oAdsDbServerSendung.FieldGetStringTrim("RETRCC");
            MyRequest.TransactionReference = MyTransactionReference;
            MyWSRequest.Request = MyRequest;
            MyWSRequest.RatePickupIndicator = oAdsDbServerSendung.FieldGetStringTrim("RPINDIC");

            //Shipper
            UPSClient.PickupWebReference.ShipperType MyShipper = new UPSClient.PickupWebReference.ShipperType();
            UPSClient.PickupWebReference.AccountType MyAccount = new UPSClient.PickupWebReference.AccountType();
            MyAccount.AccountNumber = oAdsDbServerSendung.FieldGetStringTrim("SHACAN");
            MyAccount.AccountCountryCode = oAdsDbServerSendung.FieldGetStringTrim("SHAACC");
            MyShipper.Account = MyAccount;
            //Shipper-ChargeCard
            if (!oAdsDbServerSendung.FieldGetStringTrim("SHACCCN").Equals(""))
            {
                UPSClient.PickupWebReference.ChargeCardType MyChargeCard = new UPSClient.PickupWebReference.ChargeCardType();
                MyChargeCard.CardHolderName = oAdsDbServerSendung.FieldGetStringTrim("SHACCCHN");
                MyChargeCard.CardType = oAdsDbServerSendung.FieldGetStringTrim("SHACCCT");
                MyChargeCard.CardNumber = oAdsDbServerSendung.FieldGetStringTrim("SHACCCN");
                MyChargeCard.ExpirationDate = oAdsDbServerSendung.FieldGetStringTrim("SHACCED");
                MyChargeCard.SecurityCode = oAdsDbServerSendung.FieldGetStringTrim("SHACCSC");
                UPSClient.PickupWebReference.ChargeCardAddressType MyCardAddress = new UPSClient.PickupWebReference.ChargeCardAddressType();
                String[] MyCardAddressLines = new String[3];
                if (!oAdsDbServerSendung.FieldGetStringTrim("SHACCCCA1").Equals(""))
                {
                    MyCardAddressLines[0] = oAdsDbServerSendung.FieldGetStringTrim("SHACCCCA1");
                    if (!oAdsDbServerSendung.FieldGetStringTrim("SHACCCCA2").Equals(""))
                    {
                        MyCardAddressLines[1] = oAdsDbServerSendung.FieldGetStringTrim("SHACCCCA2");
                        if (!oAdsDbServerSendung.FieldGetStringTrim("SHACCCCA3").Equals(""))
                            MyCardAddressLines[2] = oAdsDbServerSendung.FieldGetStringTrim("SHACCCCA3");
                    }
                }
                MyCardAddress.AddressLine = MyCardAddressLines;
                MyCardAddress.City = oAdsDbServerSendung.FieldGetStringTrim("SHACCCCC");
                MyCardAddress.StateProvince = oAdsDbServerSendung.FieldGetStringTrim("SHACCCCSP");
                MyCardAddress.PostalCode = oAdsDbServerSendung.FieldGetStringTrim("SHACCCCPC");
                MyCardAddress.CountryCode = oAdsDbServerSendung.FieldGetStringTrim("SHACCCCCO");
                MyChargeCard.CardAddress = MyCardAddress;
                MyShipper.ChargeCard = MyChargeCard;
            }
            MyWSRequest.Shipper = MyShipper;

            //PickupDateInfo
            UPSClient.PickupWebReference.PickupDateInfoType MyPickupDateInfo = new UPSClient.PickupWebReference.PickupDateInfoType();
            MyPickupDateInfo.CloseTime = oAdsDbServerSendung.FieldGetStringTrim("PDICT");
            MyPickupDateInfo.ReadyTime = oAdsDbServerSendung.FieldGetStringTrim("PDIRT");
            MyPickupDateInfo.PickupDate = oAdsDbServerSendung.FieldGetStringTrim("PDIPD");
            MyWSRequest.PickupDateInfo = MyPickupDateInfo;

            //PickupAddress
            UPSClient.PickupWebReference.PickupAddressType MyPickupAddress = new UPSClient.PickupWebReference.PickupAddressType();
            MyPickupAddress.CompanyName = oAdsDbServerSendung.FieldGetStringTrim("PACN");
            MyPickupAddress.ContactName = oAdsDbServerSendung.FieldGetStringTrim("PACON");
            // The same cascading rule applies here: PAAL2 is used only when PAAL1 is set, and
            // PAAL3 only when both are set; unused slots of the three-element array stay null.
            String[] MyPickupAddressLines = new String[3];
            if (!oAdsDbServerSendung.FieldGetStringTrim("PAAL1").Equals(""))
            {
                MyPickupAddressLines[0] = oAdsDbServerSendung.FieldGetStringTrim("PAAL1");
                if (!oAdsDbServerSendung.FieldGetStringTrim("PAAL2").Equals(""))
                {
                    MyPickupAddressLines[1] = oAdsDbServerSendung.FieldGetStringTrim("PAAL2");
                    if (!oAdsDbServerSendung.FieldGetStringTrim("PAAL3").Equals(""))
                        MyPickupAddressLines[2] = oAdsDbServerSendung.FieldGetStringTrim("PAAL3");
                }
            }
            MyPickupAddress.AddressLine = MyPickupAddressLines;
            MyPickupAddress.Room = oAdsDbServerSendung.FieldGetStringTrim("PARO");
            MyPickupAddress.Floor = oAdsDbServerSendung.FieldGetStringTrim("PAFL");
            MyPickupAddress.City = oAdsDbServerSendung.FieldGetStringTrim("PACI");
            MyPickupAddress.StateProvince = oAdsDbServerSendung.FieldGetStringTrim("PASP");
            MyPickupAddress.Urbanization = oAdsDbServerSendung.FieldGetStringTrim("PAUR");
            MyPickupAddress.PostalCode = oAdsDbServerSendung.FieldGetStringTrim("PAPC");
            MyPickupAddress.CountryCode = oAdsDbServerSendung.FieldGetStringTrim("PACC");
            MyPickupAddress.ResidentialIndicator = oAdsDbServerSendung.FieldGetStringTrim("PARI");
            MyPickupAddress.PickupPoint = oAdsDbServerSendung.FieldGetStringTrim("PAPP");
            // A phone element is attached only when PAPHNU holds a number; an extension alone in
            // PAHHEX does not produce one.
            if (!oAdsDbServerSendung.FieldGetStringTrim("PAPHNU").Equals(""))
            {
                UPSClient.PickupWebReference.PhoneType MyPhone = new UPSClient.PickupWebReference.PhoneType();
                MyPhone.Extension = oAdsDbServerSendung.FieldGetStringTrim("PAHHEX");
                MyPhone.Number = oAdsDbServerSendung.FieldGetStringTrim("PAPHNU");
                MyPickupAddress.Phone = MyPhone;
            }
            MyWSRequest.PickupAddress = MyPickupAddress;
            MyWSRequest.AlternateAddressIndicator = oAdsDbServerSendung.FieldGetStringTrim("AAI");

            //PickupPiece
            int anzahlPieces = oAdsDbServerSendung.FieldGetInt("PPANZAHL");
            UPSClient.PickupWebReference.PickupPieceType[] MyPickupPieces = new UPSClient.PickupWebReference.PickupPieceType[anzahlPieces];
            for (int i = 0; i < anzahlPieces; i++)
            {
                UPSClient.PickupWebReference.PickupPieceType MyPickupPiece = new UPSClient.PickupWebReference.PickupPieceType();
                MyPickupPiece.ServiceCode = oAdsDbServerSendung.FieldGetStringTrim("PPSC" + (i + 1));
                MyPickupPiece.Quantity = oAdsDbServerSendung.FieldGetStringTrim("PPQQ" + (i + 1));
                MyPickupPiece.DestinationCountryCode = oAdsDbServerSendung.FieldGetStringTrim("PPDCC" + (i + 1));
                MyPickupPiece.ContainerCode = oAdsDbServerSendung.FieldGetStringTrim("PPCC" + (i + 1));
                MyPickupPieces[i] = MyPickupPiece;
            }
            MyWSRequest.PickupPiece = MyPickupPieces;

            //TotalWeight
            UPSClient.PickupWebReference.WeightType MyTotalWeight = new UPSClient.PickupWebReference.WeightType();
            MyTotalWeight.UnitOfMeasurement = oAdsDbServerSendung.FieldGetStringTrim("TWUOM");
            MyTotalWeight.Weight = oAdsDbServerSendung.FieldGetStringTrim("TWW");
            MyWSRequest.TotalWeight = MyTotalWeight;
            MyWSRequest.OverweightIndicator = oAdsDbServerSendung.FieldGetStringTrim("OI");
            MyWSRequest.PaymentMethod = oAdsDbServerSendung.FieldGetStringTrim("PM");
            MyWSRequest.SpecialInstruction = oAdsDbServerSendung.FieldGetStringTrim("SI");
            MyWSRequest.ReferenceNumber = oAdsDbServerSendung.FieldGetStringTrim("RN");

            //FreightOptions nur übergeben, wenn etwas gesetzt ist
            UPSClient.PickupWebReference.FreightOptionsType MyFreightOptions = new UPSClient.PickupWebReference.FreightOptionsType();
            bool freightOptionsGesetzt = false;
            // The service options group is created when any of its three indicators is non-empty;
            // all three are then copied, including the empty ones.
            if (!oAdsDbServerSendung.FieldGetStringTrim("FOSSOOLGI").Equals("") || !oAdsDbServerSendung.FieldGetStringTrim("FOSSODAUF").Equals("") || !oAdsDbServerSendung.FieldGetStringTrim("FOSSHFP").Equals(""))
            {
                freightOptionsGesetzt = true;
                UPSClient.PickupWebReference.ShipmentServiceOptionsType MyServiceOptions = new UPSClient.PickupWebReference.ShipmentServiceOptionsType();
                MyServiceOptions.OriginLiftGateIndicator = oAdsDbServerSendung.FieldGetStringTrim("FOSSOOLGI");
                MyServiceOptions.DropoffAtUPSFacilityIndicator = oAdsDbServerSendung.FieldGetStringTrim("FOSSODAUF");
                MyServiceOptions.HoldForPickupIndicator = oAdsDbServerSendung.FieldGetStringTrim("FOSSHFP");
                MyFreightOptions.ShipmentServiceOptions = MyServiceOptions;
            }
            // The origin service center code and the origin country code are each set on their
            // own, so either one alone is enough to send FreightOptions.
            if (!oAdsDbServerSendung.FieldGetStringTrim("FOOSCC").Equals(""))
            {
                freightOptionsGesetzt = true;
                MyFreightOptions.OriginServiceCenterCode = oAdsDbServerSendung.FieldGetStringTrim("FOOSCC");
            }
            if (!oAdsDbServerSendung.FieldGetStringTrim("FOOSCOC").Equals(""))
            {
                freightOptionsGesetzt = true;
                MyFreightOptions.OriginServiceCountryCode = oAdsDbServerSendung.FieldGetStringTrim("FOOSCOC");
            }
            // The destination address is built when any one of city, state, postal code or country
            // is present, and all four are then copied.
            if (!oAdsDbServerSendung.FieldGetStringTrim("FODACI").Equals("") || !oAdsDbServerSendung.FieldGetStringTrim("FODASP").Equals("") || !oAdsDbServerSendung.FieldGetStringTrim("FODAPC").Equals("") || !oAdsDbServerSendung.FieldGetStringTrim("FODACC").Equals(""))
            {
                freightOptionsGesetzt = true;
                UPSClient.PickupWebReference.DestinationAddressType MyDestinationAddress = new UPSClient.PickupWebReference.DestinationAddressType();
                MyDestinationAddress.City = oAdsDbServerSendung.FieldGetStringTrim("FODACI");
                MyDestinationAddress.StateProvince = oAdsDbServerSendung.FieldGetStringTrim("FODASP");
                MyDestinationAddress.PostalCode = oAdsDbServerSendung.FieldGetStringTrim("FODAPC");
                MyDestinationAddress.CountryCode = oAdsDbServerSendung.FieldGetStringTrim("FODACC");
                MyFreightOptions.DestinationAddress = MyDestinationAddress;
            }
            // The hazmat indicator or any single pallet dimension or unit field triggers the whole
            // nested structure of detail, pallet, dimensions and unit, with empty strings in the
            // fields that are not set.
            if (!oAdsDbServerSendung.FieldGetStringTrim("FOSDHAZ").Equals("") || !oAdsDbServerSendung.FieldGetStringTrim("FOSDPIDH").Equals("") || !oAdsDbServerSendung.FieldGetStringTrim("FOSDPIDL").Equals("") || !oAdsDbServerSendung.FieldGetStringTrim("FOSDPIDW").Equals("") || !oAdsDbServerSendung.FieldGetStringTrim("FOSDPIDUOC").Equals("") || !oAdsDbServerSendung.FieldGetStringTrim("FOSDPIDUOD").Equals(""))
            {
                freightOptionsGesetzt = true;
                UPSClient.PickupWebReference.ShipmentDetailType MyShipmentDetail = new UPSClient.PickupWebReference.ShipmentDetailType();
                MyShipmentDetail.HazmatIndicator = oAdsDbServerSendung.FieldGetStringTrim("FOSDHAZ");
                UPSClient.PickupWebReference.PalletInformationType MyPalletInformation = new UPSClient.PickupWebReference.PalletInformationType();
                UPSClient.PickupWebReference.DimensionsType MyDimensions = new UPSClient.PickupWebReference.DimensionsType();
                MyDimensions.Height = oAdsDbServerSendung.FieldGetStringTrim("FOSDPIDH");
                MyDimensions.Length = oAdsDbServerSendung.FieldGetStringTrim("FOSDPIDL");
                MyDimensions.Width = oAdsDbServerSendung.FieldGetStringTrim("FOSDPIDW");
                UPSClient.PickupWebReference.UnitOfMeasurementType MyUnitOfMeasurement = new UPSClient.PickupWebReference.UnitOfMeasurementType();
                MyUnitOfMeasurement.Code = oAdsDbServerSendung.FieldGetStringTrim("FOSDPIDUOC");
                MyUnitOfMeasurement.Description = oAdsDbServerSendung.FieldGetStringTrim("FOSDPIDUOD");
                MyDimensions.UnitOfMeasurement = MyUnitOfMeasurement;
                MyPalletInformation.Dimensions = MyDimensions;
                MyShipmentDetail.PalletInformation = MyPalletInformation;
                MyFreightOptions.ShipmentDetail = MyShipmentDetail;
            }
            if (freightOptionsGesetzt)
            {
                MyWSRequest.FreightOptions = MyFreightOptions;
            }

            //WS- Setzen URL und Zugangsisdaten
            UPSWebService.UPSSecurityValue = new UPSClient.PickupWebReference.UPSSecurity();
            UPSWebService.UPSSecurityValue.ServiceAccessToken = new UPSClient.PickupWebReference.UPSSecurityServiceAccessToken();
            UPSWebService.UPSSecurityValue.ServiceAccessToken.AccessLicenseNumber = accessLicenseNumber;
            UPSWebService.UPSSecurityValue.UsernameToken = new UPSClient.PickupWebReference.UPSSecurityUsernameToken();
            UPSWebService.UPSSecurityValue.UsernameToken.Username = upsUsername;
            UPSWebService.UPSSecurityValue.UsernameToken.Password = upsPassword;
            UPSWebService.Credentials = CredentialCache.DefaultCredentials;
            // An empty proxy address selects the system proxy; otherwise a WebProxy that bypasses
            // local addresses is used.
            if (proxyAdresse.Equals(""))
            {
                UPSWebService.Proxy = WebRequest.GetSystemWebProxy();
            }
            else
            {
                UPSWebService.Proxy = new WebProxy(proxyAdresse, true);
            }
            // An empty proxy user selects the default credentials of the process; otherwise
            // proxyUser and proxyPw are used.
            if (proxyUser.Equals(""))
            {
                UPSWebService.Proxy.Credentials = CredentialCache.DefaultCredentials;
            }
            else
            {
                UPSWebService.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPw);
            }
            UPSWebService.Url = url;

            //Input Datei für Access
            AdsDbServer oAdsDbServer = new AdsDbServer(uebergabePfad + exportDatei, oAdsConnection);
            try
            {
                //NOTE- for debugging purposes only
                //Request serialisieren
                XmlSerializer serializerRequest = new XmlSerializer(typeof(UPSClient.PickupWebReference.PickupCreationRequest));

                System.Xml.XmlWriterSettings xmlSettings = new System.Xml.XmlWriterSettings();
                xmlSettings.Indent = true;

                System.Xml.XmlWriter xmlWriter;
                // The file name is fixed, so each run overwrites the previous request file.
                xmlWriter = System.Xml.XmlWriter.Create(uebergabePfad + "PickupCreationRequestSend.xml");

                //Kartendaten nicht in die Datei schreiben
                UPSClient.PickupWebReference.ChargeCardType chargeCard = MyWSRequest.Shipper.ChargeCard;
                String cardNumber = null;
                String securityCode = null;
                if (chargeCard != null)
                {
                    cardNumber = chargeCard.CardNumber;
                    securityCode = chargeCard.SecurityCode;
                    chargeCard.CardNumber = "****";
                    chargeCard.SecurityCode = "***";
                }
                serializerRequest.Serialize(xmlWriter, MyWSRequest);
                if (chargeCard != null)
                {
                    chargeCard.CardNumber = cardNumber;
                    chargeCard.SecurityCode = securityCode;
                }
                xmlWriter.Close();

                // This is a blocking SOAP call; a service fault arrives as SoapException, while
                // other failures reach the general catch.
                UPSClient.PickupWebReference.PickupCreationResponse MyWSResponse = UPSWebService.ProcessPickupCreation(MyWSRequest);

                // The response file and the export record are produced only for a non-null
                // response; a null result leaves the export table without a new record.
                if (MyWSResponse != null)
                {
                    //Response serialisieren
                    XmlSerializer serializer = new XmlSerializer(typeof(UPSClient.PickupWebReference.PickupCreationResponse));

                    xmlWriter = System.Xml.XmlWriter.Create(uebergabePfad + "PickupCreationRequestReturn.xml");

                    serializer.Serialize(xmlWriter, MyWSResponse);
                    xmlWriter.Close();

                    // Append adds an empty record, which the FieldputString calls below fill; each
                    // value is written only when it is not null, so missing parts leave their
                    // fields empty.
                    oAdsDbServer.Append();
                    //Response-Status
                    if (MyWSResponse.Response != null)
                    {
                        if (MyWSResponse.Response.ResponseStatus != null)
                        {
                            if (MyWSResponse.Response.ResponseStatus.Code != null) oAdsDbServer.FieldputString("RERSC", MyWSResponse.Response.ResponseStatus.Code);
                            if (MyWSResponse.Response.ResponseStatus.Description != null) oAdsDbServer.FieldputString("RERSD", MyWSResponse.Response.ResponseStatus.Description);
                        }
                        //Response-Alert
                        if ((MyWSResponse.Response.Alert != null) && (MyWSResponse.Response.Alert.Length > 0))
                        {
                            // At most eight alerts are kept, with suffixes 1 to 8; a ninth alert
                            // and any after it are dropped.
                            for (int i = 0; i < Math.Min(MyWSResponse.Response.Alert.Length, 8); i++)
                            {
                                if (MyWSResponse.Response.Alert[i].Code != null) oAdsDbServer.FieldputString("REALCO" + (i + 1), MyWSResponse.Response.Alert[i].Code);
                                if (MyWSResponse.Response.Alert[i].Description != null) oAdsDbServer.FieldputString("REALDE" + (i + 1), MyWSResponse.Response.Alert[i].Description);
                            }
                        }
                        //Response-TransactionReference
                        if ((MyWSResponse.Response.TransactionReference != null) && ((MyWSResponse.Response.TransactionReference.CustomerContext != null)))
                            oAdsDbServer.FieldputString("RETRCC", MyWSResponse.Response.TransactionReference.CustomerContext);
                    }
                    //PRN
                    if (MyWSResponse.PRN != null) oAdsDbServer.FieldputString("PRN", MyWSResponse.PRN);
                    //RateStatus
                    if (MyWSResponse.RateStatus != null)
                    {
                        if (MyWSResponse.RateStatus.Code != null) oAdsDbServer.FieldputString("RSCO", MyWSResponse.RateStatus.Code);
                        if (MyWSResponse.RateStatus.Description != null) oAdsDbServer.FieldputString("RSDE", MyWSResponse.RateStatus.Description);
                    }
                    //RateResult
                    if (MyWSResponse.RateResult != null)
                    {
                        if (MyWSResponse.RateResult.RateType != null) oAdsDbServer.FieldputString("RRRT", MyWSResponse.RateResult.RateType);
                        if (MyWSResponse.RateResult.CurrencyCode != null) oAdsDbServer.FieldputString("RRCC", MyWSResponse.RateResult.CurrencyCode);
                        //Response-ChargeDetail
                        if ((MyWSResponse.RateResult.ChargeDetail != null) && (MyWSResponse.RateResult.ChargeDetail.Length > 0))
                        {
                            // Unlike the alerts, the charge details have no upper limit: entry i
                            // writes RRCDCC, RRCDCD, RRCDCA and RRCDTA with suffix i+1, so the
                            // export table needs a numbered field set for every entry returned.
                            for (int i = 0; i < MyWSResponse.RateResult.ChargeDetail.Length; i++)
                            {
                                if (MyWSResponse.RateResult.ChargeDetail[i].ChargeCode != null) oAdsDbServer.FieldputString("RRCDCC" + (i + 1), MyWSResponse.RateResult.ChargeDetail[i].ChargeCode);
                                if (MyWSResponse.RateResult.ChargeDetail[i].ChargeDescription != null) oAdsDbServer.FieldputString("RRCDCD" + (i + 1), MyWSResponse.RateResult.ChargeDetail[i].ChargeDescription);
                                if (MyWSResponse.RateResult.ChargeDetail[i].ChargeAmount != null) oAdsDbServer.FieldputString("RRCDCA" + (i + 1), MyWSResponse.RateResult.ChargeDetail[i].ChargeAmount);
                                if (MyWSResponse.RateResult.ChargeDetail[i].TaxAmount != null) oAdsDbServer.FieldputString("RRCDTA" + (i + 1), MyWSResponse.RateResult.ChargeDetail[i].TaxAmount);
                            }
                        }
                        //Response-TotalTax
                        if (MyWSResponse.RateResult.TotalTax != null) oAdsDbServer.FieldputString("RRTT", MyWSResponse.RateResult.TotalTax);
                        //Response-GrandTotalOfAllCharge
                        if (MyWSResponse.RateResult.GrandTotalOfAllCharge != null) oAdsDbServer.FieldputString("RRGT", MyWSResponse.RateResult.GrandTotalOfAllCharge);
                    }
                }
            }
            catch (System.Web.Services.Protocols.SoapException e)
            {
                new ErrorHandler(e, uebergabePfad);
                oAdsDbServer.Append();
                // When the fault has a detail element, its inner text is stored; otherwise the
                // exception message is stored.
                oAdsDbServer.FieldputString("ERRMESS", e.Detail != null ? e.Detail.InnerText : e.Message);
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex, uebergabePfad);
                // Exceptions other than SOAP faults, such as file, proxy or network errors, also
                // append an error record, so the caller always finds a record with ERRMESS on
                // failure.
                oAdsDbServer.Append();
                oAdsDbServer.FieldputString("ERRMESS", ex.Message);
            }
            oAdsDbServer.Close();

            // The tables are closed before the connection they share.
            oAdsDbServerSendung.Close();
            oAdsConnection.Close();
        }
    }
}
