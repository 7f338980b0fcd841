/*
 * Builds one shipping rate request for the UPS Rate web service from two local Advantage tables,
 * sends it, and writes the answer into two other tables. All the work runs in the RateServ
 * constructor. It opens one local connection and reads every shipment-level value from the first
 * record of the import table. Each qualifying record of the package import table becomes one
 * package, and the request's security header, proxy and URL are set after that. Inside one try
 * block it saves the request and response as XML files beside the tables, then appends a result
 * row to the export table and one row per rated package to the package export table. A failure
 * puts a message in the export table's ERRMESS column, and the remaining tables and the connection
 * are closed at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvavoLib;
using System.Data.Sql;
using System.Data.SqlClient;

namespace UPSClient.Rate
{
    /// <summary>
    /// Has no fields. An instance exists only to run its constructor, which does the whole request
    /// and export in one pass and reports back only through the tables and the XML files.
    /// </summary>
    class RateServ
    {

        /// <summary>
        /// uebergabePfad is both the connection's data source and a plain string prefix for every
        /// table and XML file name, so it must end with a path separator: "C:\Transfer\" plus
        /// "RATEIN" gives "C:\Transfer\RATEIN". proxyAdresse and proxyUser are compared with Equals
        /// further down, so they must not be null. An empty string for either selects the system
        /// defaults.
        /// </summary>
        public RateServ(string url, string uebergabePfad, string importDatei, string exportDatei, string accessLicenseNumber, string upsUsername, string upsPassword, string proxyAdresse, string proxyUser, string proxyPw, string importDateiPackage, string exportDateiPackage)
        {


            SplashFenster infoFenster = new SplashFenster { Text = "Cyvavo Informatik UPS WebService" };
            infoFenster.Show();
            // DoEvents lets the splash window paint before the database and network work below
            // blocks this thread.
            System.Windows.Forms.Application.DoEvents();
            // Open connection
            Advantage.Data.Provider.AdsConnection con = new Advantage.Data.Provider.AdsConnection();
            //connect without database container to the local ade file
            con.ConnectionString = "Data Source =" + uebergabePfad + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
            // This one connection is shared by all four tables opened below, so it has to stay
            // open until the last table is closed at the end.
            con.Open();
            // Only the first record of the import table is used: after GoTop nothing moves its
            // record pointer, so every shipment-level field below comes from that one row.
            AdsDbServer import = new AdsDbServer(uebergabePfad + importDatei, con);
            AdsDbServer importPackage = new AdsDbServer(uebergabePfad + importDateiPackage, con);
            import.GoTop();

            // The service object is created here but configured only once the request tree is
            // complete. Everything from here to the security header only fills request.
            RateWebService.RateService service = new RateWebService.RateService();
            RateWebService.RateRequest request = new RateWebService.RateRequest();
            RateWebService.RequestType requestOption = new RateWebService.RequestType();
            string[] requestOptioninfo = new string[1]; requestOptioninfo[0] = "Rate"; requestOption.RequestOption = requestOptioninfo;
            RateWebService.TransactionReferenceType referenceNumber = new RateWebService.TransactionReferenceType();
            // The RETRCC value goes out as the transaction reference, and the copy echoed in the
            // response is written back to the export column of the same name. This lets one
            // request be matched to its result row.
            referenceNumber.CustomerContext = import.FieldGetStringTrim("RETRCC");
            requestOption.TransactionReference = referenceNumber;

            request.Request = requestOption;

            // The pattern used throughout: an optional element is built only when its key field,
            // here the code, is non-empty after trimming. Otherwise the property stays null. The
            // description is copied along without its own check, so an empty description is sent
            // as an empty string.
            if (!import.FieldGetStringTrim("PTCO").Equals(String.Empty))
            {
                RateWebService.CodeDescriptionType pickupType = new RateWebService.CodeDescriptionType();
                pickupType.Code = import.FieldGetStringTrim("PTCO");
                pickupType.Description = import.FieldGetStringTrim("PTDE");
                request.PickupType=pickupType;
            }
                
            // Customer classification follows the same rule: CCCO decides whether the element
            // exists, and CCDE is copied unchecked.
            if (!import.FieldGetStringTrim("CCCO").Equals(String.Empty))
            {
                request.CustomerClassification = new RateWebService.CodeDescriptionType();
                request.CustomerClassification.Code = import.FieldGetStringTrim("CCCO");
                request.CustomerClassification.Description = import.FieldGetStringTrim("CCDE");
            }
                

            // Shipment

            RateWebService.ShipmentType shipment = new RateWebService.ShipmentType();

            //Shipper
            RateWebService.ShipperType shipper = new RateWebService.ShipperType();
            // The shipper's name and number are assigned unconditionally, unlike the names of
            // ShipTo and ShipFrom, so the shipper always carries both, as empty strings when the
            // columns are empty.
            shipper.Name = import.FieldGetStringTrim("SSNA");
            shipper.ShipperNumber = import.FieldGetStringTrim("SSSN");
            RateWebService.AddressType shipperAdress = new RateWebService.AddressType();
            // The address lines are sent only if the first one is filled. The array then always
            // has three entries, so a one-line address goes out as that line plus two empty
            // strings.
            if (!import.FieldGetStringTrim("SSADAL").Equals(String.Empty))
            {
                shipperAdress.AddressLine = new string[3] { import.FieldGetStringTrim("SSADAL"), 
                                                import.FieldGetStringTrim("SSADAL2"), 
                                                import.FieldGetStringTrim("SSADAL3") };
            }
            if (!import.FieldGetStringTrim("SSADCI").Equals(String.Empty))
            {
                shipperAdress.City = import.FieldGetStringTrim("SSADCI");
            }
            if (!import.FieldGetStringTrim("SSADSP").Equals(String.Empty))
            {
                shipperAdress.StateProvinceCode = import.FieldGetStringTrim("SSADSP");
            }
               
            if (!import.FieldGetStringTrim("SSADPC").Equals(String.Empty))
                shipperAdress.PostalCode = import.FieldGetStringTrim("SSADPC");
            if (!import.FieldGetStringTrim("SSADCC").Equals(String.Empty))
            shipperAdress.CountryCode = import.FieldGetStringTrim("SSADCC");
            // The address object is attached even when every field above was empty. The shipper
            // then carries an address whose properties are all null.
            shipper.Address = shipperAdress;
            shipment.Shipper = shipper;

            //ShipTo
            RateWebService.ShipToType shipTo = new RateWebService.ShipToType();

            // ShipTo repeats the shipper's layout with the ST column prefix, but here the name is
            // optional too. The address object is again attached whether or not any of its fields
            // were set.
            if (!import.FieldGetStringTrim("STNA").Equals(String.Empty))
            {
                shipTo.Name = import.FieldGetStringTrim("STNA");
            }

            RateWebService.ShipToAddressType shipToAddress = new RateWebService.ShipToAddressType();
            if (!import.FieldGetStringTrim("STADAL").Equals(String.Empty))
            {
                shipToAddress.AddressLine = new string[3] { import.FieldGetStringTrim("STADAL"),
                                                import.FieldGetStringTrim("STADAL2"),
                                                import.FieldGetStringTrim("STADAL3") };
            }
            if (!import.FieldGetStringTrim("STADCI").Equals(String.Empty))
            {
                shipToAddress.City = import.FieldGetStringTrim("STADCI");
            }
            if (!import.FieldGetStringTrim("STADSP").Equals(String.Empty))
            {
                shipToAddress.StateProvinceCode = import.FieldGetStringTrim("STADSP");
            }

            if (!import.FieldGetStringTrim("STADPC").Equals(String.Empty))
                shipToAddress.PostalCode = import.FieldGetStringTrim("STADPC");
            if (!import.FieldGetStringTrim("STADCC").Equals(String.Empty))
                shipToAddress.CountryCode = import.FieldGetStringTrim("STADCC");
            shipTo.Address = shipToAddress;
            shipment.ShipTo = shipTo;

            //ShipFrom
            RateWebService.ShipFromType shipFrom = new RateWebService.ShipFromType();

            if (!import.FieldGetStringTrim("SFNA").Equals(String.Empty))
            {
                shipFrom.Name = import.FieldGetStringTrim("SFNA");
            }

            // ShipFrom uses ShipAddressType, while ShipTo uses ShipToAddressType, but both get the
            // same five fields. A change to one party's address block usually needs the same
            // change in the other two.
            RateWebService.ShipAddressType shipFromAddress = new RateWebService.ShipAddressType();
            if (!import.FieldGetStringTrim("SFADAL").Equals(String.Empty))
            {
                shipFromAddress.AddressLine = new string[3] { import.FieldGetStringTrim("SFADAL"),
                                                import.FieldGetStringTrim("SFADAL2"),
                                                import.FieldGetStringTrim("SFADAL3") };
            }
            if (!import.FieldGetStringTrim("SFADCI").Equals(String.Empty))
            {
                shipFromAddress.City = import.FieldGetStringTrim("SFADCI");
            }
            if (!import.FieldGetStringTrim("SFADSP").Equals(String.Empty))
            {
                shipFromAddress.StateProvinceCode = import.FieldGetStringTrim("SFADSP");
            }

            if (!import.FieldGetStringTrim("SFADPC").Equals(String.Empty))
                shipFromAddress.PostalCode = import.FieldGetStringTrim("SFADPC");
            if (!import.FieldGetStringTrim("SFADCC").Equals(String.Empty))
                shipFromAddress.CountryCode = import.FieldGetStringTrim("SFADCC");
            shipFrom.Address = shipFromAddress;
            shipment.ShipFrom = shipFrom;

            //PaymentInformation
            if (!import.FieldGetStringTrim("SPITYCO").Equals(String.Empty))
            {
                // Payment information exists only when the payment type code is set. The account
                // number is then copied without a check. The payer address is added only when its
                // country code is filled, and it carries the postal code with it.
                RateWebService.FRSPaymentInfoType paymentInformation = new RateWebService.FRSPaymentInfoType();
                RateWebService.CodeDescriptionType paymentInformationType = new RateWebService.CodeDescriptionType();
                paymentInformationType.Code = import.FieldGetStringTrim("SPITYCO");
                paymentInformationType.Description = import.FieldGetStringTrim("SPITYDE");
                paymentInformation.Type = paymentInformationType;
                paymentInformation.AccountNumber = import.FieldGetStringTrim("SPIAN");
                if (!import.FieldGetStringTrim("SPIADCC").Equals(String.Empty))
                {
                    RateWebService.PayerAddressType payerAddress = new RateWebService.PayerAddressType();
                    payerAddress.CountryCode = import.FieldGetStringTrim("SPIADCC");
                    payerAddress.PostalCode = import.FieldGetStringTrim("SPIADPC");
                    paymentInformation.Address = payerAddress;
                }
                shipment.FRSPaymentInformation = paymentInformation;
            }
               

            //Service
            if (!import.FieldGetStringTrim("SSECO").Equals(String.Empty))
            {
                // Without SSECO no Service element is sent at all. SSEDE alone is never used.
                RateWebService.CodeDescriptionType shipmentService = new RateWebService.CodeDescriptionType();
                shipmentService.Code = import.FieldGetStringTrim("SSECO");
                shipmentService.Description = import.FieldGetStringTrim("SSEDE");
                shipment.Service = shipmentService;
            }
                

            // ShipmentIndicationType
            if (!import.FieldGetStringTrim("SSICO").Equals(String.Empty))
            {
                // ShipmentIndicationType is an array property, so the single indication from the
                // import record is wrapped in a one-element array. The record can supply only one
                // indication.
                RateWebService.IndicationType shipindicationtype = new RateWebService.IndicationType();
                shipindicationtype.Code = import.FieldGetStringTrim("SSICO");
                shipindicationtype.Description = import.FieldGetStringTrim("SSIDE");
                RateWebService.IndicationType[] shipmentindicationtypearray = new RateWebService.IndicationType[] { shipindicationtype };
                shipment.ShipmentIndicationType=shipmentindicationtypearray;
            }


            // alternateDeliveryAddress
            if (!import.FieldGetStringTrim("SAAAL").Equals(String.Empty))
            {
                // The alternate delivery address depends on its first address line, unlike the
                // other addresses, where the lines are optional. Once it exists, all three lines
                // and the name are copied unchecked, while city, state, postal and country codes
                // stay null when empty.
                RateWebService.AlternateDeliveryAddressType alernateDeliveryAddress = new RateWebService.AlternateDeliveryAddressType();

                RateWebService.ADRType address = new RateWebService.ADRType();
                address.AddressLine = new string[3] { import.FieldGetStringTrim("SAAAL"),
                                                import.FieldGetStringTrim("SAAL2"),
                                                import.FieldGetStringTrim("SAAL3") };
                if (!import.FieldGetStringTrim("SAACI").Equals(String.Empty))
                {
                    address.City = import.FieldGetStringTrim("SAACI");
                }
                if (!import.FieldGetStringTrim("SAASP").Equals(String.Empty))
                {
                    address.StateProvinceCode = import.FieldGetStringTrim("SAASP");
                }
                if (!import.FieldGetStringTrim("SAAPC").Equals(String.Empty))
                {
                    address.PostalCode = import.FieldGetStringTrim("SAAPC");
                }
                if (!import.FieldGetStringTrim("SAACC").Equals(String.Empty))
                {
                    address.CountryCode = import.FieldGetStringTrim("SAACC");
                }

                alernateDeliveryAddress.Address = address;

                alernateDeliveryAddress.Name = import.FieldGetStringTrim("SANA");
                
                shipment.AlternateDeliveryAddress = alernateDeliveryAddress;
            }

            if (!import.FieldGetStringTrim("SNP").Equals(String.Empty))
            {
                // NumOfPieces is sent as the raw text of SNP. Nothing here compares it with the
                // number of packages built below.
                shipment.NumOfPieces = import.FieldGetStringTrim("SNP");
            }


            // Packages

            importPackage.GoTop();
            // Packages are collected in this list while the package table is read from its first
            // record, then copied into the array that the request type needs.
            List<RateWebService.PackageType> packageliste = new List<RateWebService.PackageType>();
            // The loop ends on Eof or when Skip returns false, whichever comes first.
            while (!importPackage.Eof())
            {
                RateWebService.PackageType package = new RateWebService.PackageType();



                // A package record whose packaging type code is empty is passed over completely:
                // none of its other columns are read and no package is added. Example: three
                // records where the second has an empty SPAPTCO yield two packages, the first and
                // the third.
                if (!importPackage.FieldGetStringTrim("SPAPTCO").Equals(String.Empty))
                {
                    RateWebService.CodeDescriptionType packagePackagingType = new RateWebService.CodeDescriptionType();
                    packagePackagingType.Code = importPackage.FieldGetStringTrim("SPAPTCO");
                    packagePackagingType.Description = importPackage.FieldGetStringTrim("SPAPTDE");
                    package.PackagingType = packagePackagingType;

                    // Dimensions are built only when a unit code is present. Length, width and
                    // height are each optional, so a package can carry a unit with no measures.
                    if (!importPackage.FieldGetStringTrim("SPADIUMCO").Equals(String.Empty))
                    {
                        RateWebService.DimensionsType packageDim = new RateWebService.DimensionsType();
                        // packagePackagingType serves as a scratch variable, and every reuse
                        // starts with a new object. Setting Code on the old object instead would
                        // overwrite the packaging type already attached to the package. The weight
                        // unit and the dry ice unit below rely on the same rule.
                        packagePackagingType = new RateWebService.CodeDescriptionType();
                        packagePackagingType.Code = importPackage.FieldGetStringTrim("SPADIUMCO");
                        packagePackagingType.Description = importPackage.FieldGetStringTrim("SPADIUMDE");
                        packageDim.UnitOfMeasurement = packagePackagingType;

                        if (!importPackage.FieldGetStringTrim("SPADILE").Equals(String.Empty))
                        {
                            packageDim.Length = importPackage.FieldGetStringTrim("SPADILE");
                        }
                        if (!importPackage.FieldGetStringTrim("SPADIWI").Equals(String.Empty))
                        {
                            packageDim.Width = importPackage.FieldGetStringTrim("SPADIWI");
                        }
                        if (!importPackage.FieldGetStringTrim("SPADIHE").Equals(String.Empty))
                        {
                            packageDim.Height = importPackage.FieldGetStringTrim("SPADIHE");
                        }
                        package.Dimensions = packageDim;
                            

                    }


                    // Once the packaging type is set, the weight element and its unit are always
                    // attached, with code and description copied unchecked. Only the weight value
                    // itself depends on SPAPWWE being filled.
                    RateWebService.PackageWeightType packageWeight = new RateWebService.PackageWeightType();
                    packagePackagingType = new RateWebService.CodeDescriptionType();
                    packagePackagingType.Code = importPackage.FieldGetStringTrim("SPAPWUMCO");
                    packagePackagingType.Description = importPackage.FieldGetStringTrim("SPAPWUMDE");
                    packageWeight.UnitOfMeasurement = packagePackagingType;
                    if (!importPackage.FieldGetStringTrim("SPAPWWE").Equals(String.Empty))
                    {
                        packageWeight.Weight = importPackage.FieldGetStringTrim("SPAPWWE");
                    }
                    package.PackageWeight = packageWeight;



                    // A commodity needs a freight class. Its NMFC part is added only when the
                    // prime code is set, and the sub code is then copied without a check.
                    if (!importPackage.FieldGetStringTrim("SPACOFC").Equals(String.Empty))
                    {
                        RateWebService.CommodityType packageCommodity = new RateWebService.CommodityType();
                        packageCommodity.FreightClass = importPackage.FieldGetStringTrim("SPACOFC");
                        if (!importPackage.FieldGetStringTrim("SPACONMPC").Equals(String.Empty))
                        {
                            RateWebService.NMFCCommodityType packageCommodityNMFC = new RateWebService.NMFCCommodityType();
                            packageCommodityNMFC.PrimeCode = importPackage.FieldGetStringTrim("SPACONMPC");
                            packageCommodityNMFC.SubCode = importPackage.FieldGetStringTrim("SPACONMSC");
                            packageCommodity.NMFC = packageCommodityNMFC;
                        }
                        package.Commodity = packageCommodity;
                    }

                    if (!importPackage.FieldGetStringTrim("SPALP").Equals(String.Empty))
                    {
                        package.LargePackageIndicator = importPackage.FieldGetStringTrim("SPALP");
                    }


                    //PackageServiceOptionsType
                    RateWebService.PackageServiceOptionsType packageServiceOptions = new RateWebService.PackageServiceOptionsType();
                    // Each option block below sets this flag, so the options object is attached
                    // only when at least one option was filled.
                    bool istPackageServiceOptions = false;

                    if (!importPackage.FieldGetStringTrim("SPAPODCD").Equals(String.Empty))
                    {
                        istPackageServiceOptions = true;
                        RateWebService.DeliveryConfirmationType deliveryConfirmation = new RateWebService.DeliveryConfirmationType();
                        // The delivery confirmation carries only the DCIS type taken from
                        // SPAPODCD.
                        deliveryConfirmation.DCISType = importPackage.FieldGetStringTrim("SPAPODCD");
                        packageServiceOptions.DeliveryConfirmation = deliveryConfirmation;
                    }

                    if (!importPackage.FieldGetStringTrim("SPAPODCC").Equals(String.Empty))
                    {
                        istPackageServiceOptions = true;
                        RateWebService.CODType cod = new RateWebService.CODType();
                        // Package COD depends on its funds code. Currency and amount are copied
                        // even when empty.
                        cod.CODFundsCode = importPackage.FieldGetStringTrim("SPAPODCC");
                        RateWebService.CODAmountType codAmount = new RateWebService.CODAmountType();
                        codAmount.CurrencyCode = importPackage.FieldGetStringTrim("SPAPODCCC");
                        codAmount.MonetaryValue = importPackage.FieldGetStringTrim("SPAPODCCM");
                        cod.CODAmount = codAmount;
                        packageServiceOptions.COD = cod;
                    }

                    if (!importPackage.FieldGetStringTrim("SPAPODVCC").Equals(String.Empty))
                    {
                        istPackageServiceOptions = true;
                        RateWebService.InsuredValueType insValue = new RateWebService.InsuredValueType();
                        // The declared value and the shipper declared value below each depend on
                        // their currency code, with the monetary value copied unchecked.
                        insValue.CurrencyCode = importPackage.FieldGetStringTrim("SPAPODVCC");
                        insValue.MonetaryValue = importPackage.FieldGetStringTrim("SPAPODVCM");
                        packageServiceOptions.DeclaredValue = insValue;
                    }

                    if (!importPackage.FieldGetStringTrim("SPAPOSDCC").Equals(String.Empty))
                    {
                        istPackageServiceOptions = true;
                        RateWebService.ShipperDeclaredValueType shipValue = new RateWebService.ShipperDeclaredValueType();
                        shipValue.CurrencyCode = importPackage.FieldGetStringTrim("SPAPOSDCC");
                        shipValue.MonetaryValue = importPackage.FieldGetStringTrim("SPAPOSDCM");
                        packageServiceOptions.ShipperDeclaredValue = shipValue;
                    }

                    // Insurance is created if any of its three currency codes is filled. Each of
                    // the three values is then added only when its own code is filled. Example:
                    // only SPAPOIEC set gives an insurance element holding just the extended
                    // value, with the other two left null.
                    if (!importPackage.FieldGetStringTrim("SPAPOIBC").Equals(String.Empty) || 
                        !importPackage.FieldGetStringTrim("SPAPOIEC").Equals(String.Empty) ||
                        !importPackage.FieldGetStringTrim("SPAPOTTC").Equals(String.Empty))
                    {
                        istPackageServiceOptions = true;
                        RateWebService.InsuranceType insurence = new RateWebService.InsuranceType();
                        if (!importPackage.FieldGetStringTrim("SPAPOIBC").Equals(String.Empty))
                        {
                            RateWebService.InsuranceValueType insuranceValue = new RateWebService.InsuranceValueType();
                            insuranceValue.CurrencyCode = importPackage.FieldGetStringTrim("SPAPOIBC");
                            insuranceValue.MonetaryValue = importPackage.FieldGetStringTrim("SPAPOIBM");
                            insurence.BasicFlexibleParcelIndicator = insuranceValue;
                        }

                        if (!importPackage.FieldGetStringTrim("SPAPOIEC").Equals(String.Empty))
                        {
                            RateWebService.InsuranceValueType insuranceValue = new RateWebService.InsuranceValueType();
                            insuranceValue.CurrencyCode = importPackage.FieldGetStringTrim("SPAPOIEC");
                            insuranceValue.MonetaryValue = importPackage.FieldGetStringTrim("SPAPOIEM");
                            insurence.ExtendedFlexibleParcelIndicator = insuranceValue;
                        }

                        if (!importPackage.FieldGetStringTrim("SPAPOTTC").Equals(String.Empty))
                        {
                            RateWebService.InsuranceValueType insuranceValue = new RateWebService.InsuranceValueType();
                            insuranceValue.CurrencyCode = importPackage.FieldGetStringTrim("SPAPOTTC");
                            insuranceValue.MonetaryValue = importPackage.FieldGetStringTrim("SPAPOTTM");
                            insurence.TimeInTransitFlexibleParcelIndicator = insuranceValue;
                        }

                        packageServiceOptions.Insurance = insurence;
                    }

                    if (!importPackage.FieldGetStringTrim("SPAPOPCI").Equals(String.Empty))
                    {
                        istPackageServiceOptions = true;
                        // The premium care indicator is sent as the raw column text.
                        packageServiceOptions.UPSPremiumCareIndicator = importPackage.FieldGetStringTrim("SPAPOPCI");
                    }

                    if (!importPackage.FieldGetStringTrim("SPAPODWW").Equals(String.Empty))
                    {
                        istPackageServiceOptions = true;
                        // Dry ice depends on its weight. The unit code and description are taken
                        // unchecked, while the medical use, audit and regulation fields are each
                        // optional.
                        RateWebService.DryIceType dryIce = new RateWebService.DryIceType();
                        RateWebService.DryIceWeightType dryIceWeight = new RateWebService.DryIceWeightType();
                        packagePackagingType = new RateWebService.CodeDescriptionType();
                        packagePackagingType.Code = importPackage.FieldGetStringTrim("SPAPODWUC");
                        packagePackagingType.Description = importPackage.FieldGetStringTrim("SPAPODWUD");
                        dryIceWeight.UnitOfMeasurement = packagePackagingType;
                        dryIceWeight.Weight = importPackage.FieldGetStringTrim("SPAPODWW");
                        dryIce.DryIceWeight = dryIceWeight;
                        if (!importPackage.FieldGetStringTrim("SPAPODM").Equals(String.Empty))
                        {
                            dryIce.MedicalUseIndicator = importPackage.FieldGetStringTrim("SPAPODM");
                        }
                        if (!importPackage.FieldGetStringTrim("SPAPODA").Equals(String.Empty))
                        {
                            dryIce.AuditRequired = importPackage.FieldGetStringTrim("SPAPODA");
                        }
                        if (!importPackage.FieldGetStringTrim("SPAPODR").Equals(String.Empty))
                        {
                            dryIce.RegulationSet = importPackage.FieldGetStringTrim("SPAPODR");
                        }
                        packageServiceOptions.DryIce = dryIce;
                    }

                    // The flag keeps an empty options object off packages that request no service
                    // option.
                    if (istPackageServiceOptions)
                    {
                        package.PackageServiceOptions = packageServiceOptions;
                    }
                    

                    if (!importPackage.FieldGetStringTrim("SPAAH").Equals(String.Empty))
                    {
                        package.AdditionalHandlingIndicator = importPackage.FieldGetStringTrim("SPAAH");
                    }
                    
                    // Only packages that passed the packaging-type check reach the list, with
                    // whatever optional parts their record supplied.
                    packageliste.Add(package);
                }
                    
                // Skip moves to the next package record, and a false result ends the loop before
                // Eof is checked again.
                if (!importPackage.Skip())
                    break;
            }

            // With no qualifying package records, shipment.Package stays null. The copy keeps list
            // order, so packages appear in the request in table order, the same array
            // packageliste.ToArray() would give.
            if (packageliste.Count > 0)
            {
                RateWebService.PackageType[] packageArray = new RateWebService.PackageType[packageliste.Count];
                int Posi = 0;
                foreach (RateWebService.PackageType pak in packageliste)
                {
                    packageArray[Posi] = pak;
                    Posi++;
                }
                shipment.Package = packageArray;
            }

            // The package import table is closed here because nothing below reads it. The main
            // import table stays open for the shipment options and is closed only at the end.
            importPackage.Close();

            //ShipmentServiceOptions
            bool istShipmentServiceOptions = false;
                    // Shipment-level service options use the same flag pattern as the package
                    // options, all read from the first import record, and are attached only if
                    // some option was set.
                    RateWebService.ShipmentServiceOptionsType shipmentServiceOptions = new RateWebService.ShipmentServiceOptionsType();
                    if (!import.FieldGetStringTrim("SSOSP").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        // The Saturday pickup and delivery indicators, and the single-value
                        // indicators further down, are sent as the raw column text when non-empty.
                        shipmentServiceOptions.SaturdayPickupIndicator = import.FieldGetStringTrim("SSOSP");
                    }

                    if (!import.FieldGetStringTrim("SSOSD").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        shipmentServiceOptions.SaturdayDeliveryIndicator = import.FieldGetStringTrim("SSOSD");
                    }

                    if (!import.FieldGetStringTrim("SSOCF").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        // Shipment COD depends on its funds code. Currency and amount come along
                        // unchecked, as with the package COD.
                        RateWebService.CODType ShipCod = new RateWebService.CODType();
                        ShipCod.CODFundsCode = import.FieldGetStringTrim("SSOCF");
                        RateWebService.CODAmountType CodAmount = new RateWebService.CODAmountType();
                        CodAmount.CurrencyCode = import.FieldGetStringTrim("SSOCAC");
                        CodAmount.MonetaryValue = import.FieldGetStringTrim("SSOCAM");
                        ShipCod.CODAmount = CodAmount;
                        shipmentServiceOptions.COD = ShipCod;
                    }

                    if (!import.FieldGetStringTrim("SSODCDT").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        RateWebService.DeliveryConfirmationType delivery = new RateWebService.DeliveryConfirmationType();
                        // Delivery confirmation at shipment level takes only the DCIS type, like
                        // the package-level one.
                        delivery.DCISType = import.FieldGetStringTrim("SSODCDT");
                        shipmentServiceOptions.DeliveryConfirmation = delivery;
                    }

                    if (!import.FieldGetStringTrim("SSORD").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        shipmentServiceOptions.ReturnOfDocumentIndicator = import.FieldGetStringTrim("SSORD");
                    }

                    if (!import.FieldGetStringTrim("SSOCI").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        shipmentServiceOptions.UPScarbonneutralIndicator = import.FieldGetStringTrim("SSOCI");
                    }

                    if (!import.FieldGetStringTrim("SSOCO").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        shipmentServiceOptions.CertificateOfOriginIndicator = import.FieldGetStringTrim("SSOCO");
                    }

                    // Pickup options are created when either indicator is filled, and each
                    // indicator is set only if its own column is filled. Delivery options and
                    // restricted articles below work the same way.
                    if (!import.FieldGetStringTrim("SSOPOL").Equals(String.Empty) || !import.FieldGetStringTrim("SSOPOH").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        RateWebService.PickupOptionsType pickupOption = new RateWebService.PickupOptionsType();
                        if (!import.FieldGetStringTrim("SSOPOL").Equals(String.Empty))
                        {
                            pickupOption.LiftGateAtPickupIndicator = import.FieldGetStringTrim("SSOPOL");
                        }
                        if (!import.FieldGetStringTrim("SSOPOH").Equals(String.Empty))
                        {
                            pickupOption.HoldForPickupIndicator = import.FieldGetStringTrim("SSOPOH");
                        }

                        shipmentServiceOptions.PickupOptions = pickupOption;
                    }

                    if (!import.FieldGetStringTrim("SSODOL").Equals(String.Empty) || !import.FieldGetStringTrim("SSODOD").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        RateWebService.DeliveryOptionsType deliveryOption = new RateWebService.DeliveryOptionsType();
                        if (!import.FieldGetStringTrim("SSODOL").Equals(String.Empty))
                        {
                            deliveryOption.LiftGateAtDeliveryIndicator = import.FieldGetStringTrim("SSODOL");
                        }
                        if (!import.FieldGetStringTrim("SSODOD").Equals(String.Empty))
                        {
                            deliveryOption.DropOffAtUPSFacilityIndicator = import.FieldGetStringTrim("SSODOD");
                        }

                        shipmentServiceOptions.DeliveryOptions = deliveryOption;
                    }

                    if (!import.FieldGetStringTrim("SSORAAB").Equals(String.Empty) || 
                        !import.FieldGetStringTrim("SSORADS").Equals(String.Empty) ||
                        !import.FieldGetStringTrim("SSORAPI").Equals(String.Empty) ||
                        !import.FieldGetStringTrim("SSORAPL").Equals(String.Empty) ||
                        !import.FieldGetStringTrim("SSORASE").Equals(String.Empty) ||
                        !import.FieldGetStringTrim("SSORASP").Equals(String.Empty) ||
                        !import.FieldGetStringTrim("SSORATO").Equals(String.Empty))
                    {
                        // Any one of the seven article columns creates the restricted articles
                        // object. Only the indicators whose columns are filled are set on it.
                        istShipmentServiceOptions = true;
                        RateWebService.RestrictedArticlesType restrictedArticles = new RateWebService.RestrictedArticlesType();
                        if (!import.FieldGetStringTrim("SSORAAB").Equals(String.Empty))
                        {
                            restrictedArticles.AlcoholicBeveragesIndicator = import.FieldGetStringTrim("SSORAAB");    
                        }

                        if (!import.FieldGetStringTrim("SSORADS").Equals(String.Empty))
                        {
                            restrictedArticles.DiagnosticSpecimensIndicator = import.FieldGetStringTrim("SSORADS");
                        }

                        if (!import.FieldGetStringTrim("SSORAPI").Equals(String.Empty))
                        {
                            restrictedArticles.PerishablesIndicator = import.FieldGetStringTrim("SSORAPI");
                        }

                        if (!import.FieldGetStringTrim("SSORAPL").Equals(String.Empty))
                        {
                            restrictedArticles.PlantsIndicator = import.FieldGetStringTrim("SSORAPL");
                        }

                        if (!import.FieldGetStringTrim("SSORASE").Equals(String.Empty))
                        {
                            restrictedArticles.SeedsIndicator = import.FieldGetStringTrim("SSORASE");
                        }

                        if (!import.FieldGetStringTrim("SSORASP").Equals(String.Empty))
                        {
                            restrictedArticles.SpecialExceptionsIndicator = import.FieldGetStringTrim("SSORASP");
                        }

                        if (!import.FieldGetStringTrim("SSORATO").Equals(String.Empty))
                        {
                            restrictedArticles.TobaccoIndicator = import.FieldGetStringTrim("SSORATO");
                        }


                        shipmentServiceOptions.RestrictedArticles = restrictedArticles;
                    }

                    if (!import.FieldGetStringTrim("SSOSE").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        shipmentServiceOptions.ShipperExportDeclarationIndicator = import.FieldGetStringTrim("SSOSE");
                    }

                    if (!import.FieldGetStringTrim("SSOCR").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        shipmentServiceOptions.CommercialInvoiceRemovalIndicator = import.FieldGetStringTrim("SSOCR");
                    }

                    if (!import.FieldGetStringTrim("SSOICCO").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        // Import control and return service each take a code and description pair.
                        // The code decides whether the element exists.
                        RateWebService.ImportControlType importControll = new RateWebService.ImportControlType();
                        importControll.Code = import.FieldGetStringTrim("SSOICCO");
                        importControll.Description = import.FieldGetStringTrim("SSOICDE");
                        shipmentServiceOptions.ImportControl = importControll;
                    }

                    if (!import.FieldGetStringTrim("SSORSCO").Equals(String.Empty))
                    {
                        istShipmentServiceOptions = true;
                        RateWebService.ReturnServiceType returnSetvice = new RateWebService.ReturnServiceType();
                        returnSetvice.Code = import.FieldGetStringTrim("SSORSCO");
                        returnSetvice.Description = import.FieldGetStringTrim("SSORSDE");
                        shipmentServiceOptions.ReturnService = returnSetvice;
                    }

                    if (istShipmentServiceOptions)
                    {
                        // The options object is attached only when the flag shows at least one
                        // option was filled.
                        shipment.ShipmentServiceOptions = shipmentServiceOptions;
                    }

                    //ShipmentRatingOptionsType
                    if (!import.FieldGetStringTrim("SSRNR").Equals(String.Empty) ||
                        !import.FieldGetStringTrim("SSRFS").Equals(String.Empty) ||
                        !import.FieldGetStringTrim("SSRRC").Equals(String.Empty))
                    {

                        // Rating options go to a separate property and do not touch
                        // istShipmentServiceOptions. Any of the three columns creates the object,
                        // and each indicator is set only when its own column is filled.
                        RateWebService.ShipmentRatingOptionsType shipmentRatingOption = new RateWebService.ShipmentRatingOptionsType();
                        if (!import.FieldGetStringTrim("SSRNR").Equals(String.Empty))
                        {
                            shipmentRatingOption.NegotiatedRatesIndicator = import.FieldGetStringTrim("SSRNR");
                        }

                        if (!import.FieldGetStringTrim("SSRFS").Equals(String.Empty))
                        {
                            shipmentRatingOption.FRSShipmentIndicator = import.FieldGetStringTrim("SSRFS");
                        }

                        if (!import.FieldGetStringTrim("SSRRC").Equals(String.Empty))
                        {
                            shipmentRatingOption.RateChartIndicator = import.FieldGetStringTrim("SSRRC");
                        }
                        shipment.ShipmentRatingOptions = shipmentRatingOption;
                    }

                    // InvoiceLineTotalType
                    if (!import.FieldGetStringTrim("SILCC").Equals(String.Empty) && 
                        !import.FieldGetStringTrim("SILMV").Equals(String.Empty) &&
                        Convert.ToDecimal(import.FieldGetStringTrim("SILMV"))!=0)
                    {
                        // Reached only when the currency and value are both filled and the value
                        // converts to a nonzero decimal. The && chain stops before
                        // Convert.ToDecimal when the value is empty, and Convert.ToDecimal parses
                        // with the current culture. "0" or "0.00" gives 0 and omits the element,
                        // while "125.50" includes it, with the original text sent unchanged.
                        RateWebService.InvoiceLineTotalType invoiceLine = new RateWebService.InvoiceLineTotalType();
                        invoiceLine.CurrencyCode = import.FieldGetStringTrim("SILCC");
                        invoiceLine.MonetaryValue = import.FieldGetStringTrim("SILMV");
                        shipment.InvoiceLineTotal = invoiceLine;
                    }

            // The shipment is attached last. The request is complete from here on and is not
            // changed again.
            request.Shipment = shipment;

            // UPSSecurity
            RateWebService.UPSSecurity upss = new RateWebService.UPSSecurity();
            // The security header carries the license number in the access token and the user name
            // and password in the username token. Assigning UPSSecurityValue makes the proxy class
            // send the header with the call.
            RateWebService.UPSSecurityServiceAccessToken upsSvcAccessToken = new RateWebService.UPSSecurityServiceAccessToken();
            upsSvcAccessToken.AccessLicenseNumber = accessLicenseNumber;
            upss.ServiceAccessToken = upsSvcAccessToken;

            RateWebService.UPSSecurityUsernameToken upsSecUsrnameToken = new RateWebService.UPSSecurityUsernameToken();
            upsSecUsrnameToken.Username = upsUsername;
            upsSecUsrnameToken.Password = upsPassword;
            upss.UsernameToken = upsSecUsrnameToken;


            service.UPSSecurityValue = upss;
            // The HTTP call to the service uses the default credentials of the account running the
            // program.
            service.Credentials = System.Net.CredentialCache.DefaultCredentials;
            // An empty proxy address uses the system's configured proxy. Otherwise a WebProxy is
            // built with bypassOnLocal set to true, so local addresses skip it. An empty proxy
            // user uses the default credentials, and any other value is paired with proxyPw.
            service.Proxy = (proxyAdresse.Equals(String.Empty)) ? System.Net.WebRequest.GetSystemWebProxy() : new System.Net.WebProxy(proxyAdresse, true);
            service.Proxy.Credentials = (proxyUser.Equals(String.Empty)) ? System.Net.CredentialCache.DefaultCredentials : new System.Net.NetworkCredential(proxyUser, proxyPw);
            // The URL parameter replaces the proxy class's built-in endpoint, so the same code can
            // target different service addresses.
            service.Url = url;

            // Both export tables are opened before the try, so the catch blocks can write their
            // error row into the same export table.
            AdsDbServer export = new AdsDbServer(uebergabePfad + exportDatei, con);
            AdsDbServer exportPackages = new AdsDbServer(uebergabePfad + exportDateiPackage, con);
            // Records whether the success path has already appended its result row. The general
            // catch reads it so that a failure after the append does not add a second row.
            bool exportAppended = false;

            try
            {
                // Test
                System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(RateWebService.RateRequest));
                // The request is serialized to RateRequestSend.xml before the call, so it is on
                // disk even when the call fails. XmlWriter.Create replaces any earlier file of
                // that name, so only the latest run is kept.
                System.Xml.XmlWriterSettings xmlWriterSetting = new System.Xml.XmlWriterSettings();
                xmlWriterSetting.Indent = true;
                System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(uebergabePfad + "RateRequestSend.xml", xmlWriterSetting);
                xmlSerializer.Serialize(xmlWriter, request);
                xmlWriter.Close();
                //Ende

                RateWebService.RateResponse rateResponse = service.ProcessRate(request);
                //Test
                xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(RateWebService.RateResponse));
                // The response is written to RateRequestReturn.xml with the same indented
                // settings, and only after ProcessRate returned without throwing.
                xmlWriter = System.Xml.XmlWriter.Create(uebergabePfad + "RateRequestReturn.xml", xmlWriterSetting);
                xmlSerializer.Serialize(xmlWriter, rateResponse);
                xmlWriter.Close();

                // One result row per run is appended here and filled column by column. The status
                // code is written without a null check, so the response is expected to carry it.
                export.Append();
                exportAppended = true;
                export.FieldputString("RERSC", rateResponse.Response.ResponseStatus.Code);
                if (rateResponse.Response.ResponseStatus.Description != null)
                    export.FieldputString("RERSD", rateResponse.Response.ResponseStatus.Description);

                if (rateResponse.Response.Alert != null)
                {
                    // At most nine alerts are stored, in columns suffixed 1 to 9. With twelve
                    // alerts only the first nine are written, and with a null array nothing is.
                    for (int i = 0; i < Math.Min(rateResponse.Response.Alert.Length,9); i++)
                    {
                        export.FieldputString("REALCO" + (i + 1).ToString(), rateResponse.Response.Alert[i].Code);
                        if (rateResponse.Response.Alert[i].Description != null)
                            export.FieldputString("REALDE" + (i + 1).ToString(), rateResponse.Response.Alert[i].Description);
                    }
                }

                // The echoed reference goes back to RETRCC, the column it was read from in the
                // import table.
                if (rateResponse.Response.TransactionReference.CustomerContext != null)
                    export.FieldputString("RETRCC", rateResponse.Response.TransactionReference.CustomerContext);


                // Only the first rated shipment of the response is exported, and any further ones
                // are ignored.
                RateWebService.RatedShipmentType rateResult = rateResponse.RatedShipment[0];
                export.FieldputString("RSSC", rateResult.Service.Code);
                if (rateResult.Service.Description!=null)
                    export.FieldputString("RSSD", rateResult.Service.Description);
                if (rateResult.RateChart != null)
                    export.FieldputString("RSRC", rateResult.RateChart);
                // ji is the one-based column suffix. After the ninth alert it becomes 10 and the
                // loop stops, which gives the same nine-column limit as the response alerts by a
                // different route.
                int ji = 1;
                if (rateResult.RatedShipmentAlert != null)
                {
                    foreach (RateWebService.RatedShipmentInfoType alert in rateResult.RatedShipmentAlert)
                    {
                        export.FieldputString("RSRACO" + ji.ToString(), alert.Code);
                        if (alert.Description != null)
                            export.FieldputString("RSRADE" + ji.ToString(), alert.Description);
                        ji++;
                        if (ji > 9)
                            break;
                    }
                }

                // Billing weight, its unit and the transportation charges are read without null
                // checks, so the response is expected to contain them whenever the call succeeds.
                export.FieldputString("RSBWUC", rateResult.BillingWeight.UnitOfMeasurement.Code);
                if (rateResult.BillingWeight.UnitOfMeasurement.Description != null)
                    export.FieldputString("RSBWUD", rateResult.BillingWeight.UnitOfMeasurement.Description);
                export.FieldputString("RSBWW", rateResult.BillingWeight.Weight);
                export.FieldputString("RSTCCC", rateResult.TransportationCharges.CurrencyCode);
                export.FieldputString("RSTCMC", rateResult.TransportationCharges.MonetaryValue);
                if (rateResult.FRSShipmentData != null)
                {
                    // Once FRS shipment data is present, its gross, discount and net charges and
                    // the discount percentage are all read without further checks.
                    export.FieldputString("RSFRTCGC", rateResult.FRSShipmentData.TransportationCharges.GrossCharge.CurrencyCode);
                    export.FieldputString("RSFRTCGM", rateResult.FRSShipmentData.TransportationCharges.GrossCharge.MonetaryValue);
                    export.FieldputString("RSFRTCDC", rateResult.FRSShipmentData.TransportationCharges.DiscountAmount.CurrencyCode);
                    export.FieldputString("RSFRTCDM", rateResult.FRSShipmentData.TransportationCharges.DiscountAmount.MonetaryValue);
                    export.FieldputString("RSFRTCDP", rateResult.FRSShipmentData.TransportationCharges.DiscountPercentage);
                    export.FieldputString("RSFRTCNC", rateResult.FRSShipmentData.TransportationCharges.NetCharge.CurrencyCode);
                    export.FieldputString("RSFRTCNM", rateResult.FRSShipmentData.TransportationCharges.NetCharge.MonetaryValue);
                }

                
                // Service option charges and total charges are each written only when the response
                // contains them.
                if (rateResult.ServiceOptionsCharges != null)
                {
                    export.FieldputString("RSSOCC", rateResult.ServiceOptionsCharges.CurrencyCode);
                    export.FieldputString("RSSOMV", rateResult.ServiceOptionsCharges.MonetaryValue);
                }
                    
                if (rateResult.TotalCharges != null)
                {
                    export.FieldputString("RSTCCCO", rateResult.TotalCharges.CurrencyCode);
                    export.FieldputString("RSTCMVA", rateResult.TotalCharges.MonetaryValue);
                }
                    
                 // Negotiated charges are written only when both the container and its total
                 // charge are present.
                 if (rateResult.NegotiatedRateCharges!=null && rateResult.NegotiatedRateCharges.TotalCharge!=null)
                {
                    export.FieldputString("RSNCTOCC", rateResult.NegotiatedRateCharges.TotalCharge.CurrencyCode);
                    export.FieldputString("RSNCTOMV", rateResult.NegotiatedRateCharges.TotalCharge.MonetaryValue);
                }

                if (rateResult.GuaranteedDelivery != null)
                {
                    // The transit days and the delivery-by time are each optional within the
                    // guaranteed delivery element.
                    if (rateResult.GuaranteedDelivery.BusinessDaysInTransit != null)
                        export.FieldputString("RSGDBD", rateResult.GuaranteedDelivery.BusinessDaysInTransit);
                    if (rateResult.GuaranteedDelivery.DeliveryByTime != null)
                        export.FieldputString("RSGDDB", rateResult.GuaranteedDelivery.DeliveryByTime);
                }



                // Each rated package appends one row to the package export table, in the order the
                // response lists them. Nothing written here links a package row to the result row.
                foreach (RateWebService.RatedPackageType rated in rateResult.RatedPackage)
                {
                    exportPackages.Append();
                    if (rated.Accessorial != null)
                    {
                        // At most three accessorials are stored per package. After the third, i
                        // becomes 4 and the loop stops.
                        int i = 1;
                        foreach (RateWebService.AccessorialType acc in rated.Accessorial)
                        {
                            exportPackages.FieldputString("RSRPACCO" + i.ToString(), acc.Code);
                            if (acc.Description != null)
                                exportPackages.FieldputString("RSRPACDE" + i.ToString(), acc.Description);
                            i++;
                            if (i > 3)
                                break;
                        }
                    }

                    // Transportation, service option and total charges are each written only when
                    // present on that package.
                    if (rated.TransportationCharges != null)
                    {
                        exportPackages.FieldputString("RSRPTCCC", rated.TransportationCharges.CurrencyCode);
                        exportPackages.FieldputString("RSRPTCDE", rated.TransportationCharges.MonetaryValue);
                    }

                    if (rated.ServiceOptionsCharges != null)
                    {
                        exportPackages.FieldputString("RSRPSCCC", rated.ServiceOptionsCharges.CurrencyCode);
                        exportPackages.FieldputString("RSRPSCDE", rated.ServiceOptionsCharges.MonetaryValue);
                    }


                    if (rated.TotalCharges != null)
                    {
                        exportPackages.FieldputString("RSRPTOCC", rated.TotalCharges.CurrencyCode);
                        exportPackages.FieldputString("RSRPTOMV", rated.TotalCharges.MonetaryValue);
                    }

                    if (rated.Weight != null)
                    {
                        exportPackages.FieldputString("RSRPWE", rated.Weight);
                    }

                    if (rated.BillingWeight != null)
                    {
                        // Inside a package's billing weight each part is checked on its own,
                        // unlike the shipment-level billing weight, which is read unchecked.
                        if (rated.BillingWeight.UnitOfMeasurement.Code != null)
                            exportPackages.FieldputString("RSRPBWUC", rated.BillingWeight.UnitOfMeasurement.Code);
                        if (rated.BillingWeight.UnitOfMeasurement.Description != null)
                            exportPackages.FieldputString("RSRPBWUD", rated.BillingWeight.UnitOfMeasurement.Description);
                        if (rated.BillingWeight.Weight != null)
                            exportPackages.FieldputString("RSRPBWW", rated.BillingWeight.Weight);
                    }
                }


            }
            catch (System.Web.Services.Protocols.SoapException e)
            {
                //Handle error.
                ErrorHandler eh = new ErrorHandler(e, uebergabePfad, false);
                // A SoapException can only come from ProcessRate, which runs before the success
                // path appends its row, so a new row is appended here every time.
                export.Append();
                // A SOAP fault's message text is in its Detail element, so that text is stored
                // instead of e.Message. A fault without a Detail element stores e.Message.
                export.FieldputString("ERRMESS", e.Detail != null ? e.Detail.InnerText : e.Message);
            }
            catch (Exception e)
            {
                //Handle error.

                ErrorHandler eh = new ErrorHandler(e, uebergabePfad, false);
                // exportAppended is set right after the success path's Append, so this appends
                // only for failures that happen before that point, such as while writing the XML
                // files.
                if (!exportAppended)
                    export.Append();
                // Any other failure, including a missing element in the response, stores the
                // exception message. If this happens after the success path has already appended,
                // the message goes into that partly filled row instead of a new one.
                export.FieldputString("ERRMESS", e.Message);
            }

            // The package export and export tables are closed first, then the main import table,
            // and the shared connection last, because every table was opened on it.
            exportPackages.Close();
            export.Close();
            import.Close();
            con.Close();
        }
    }
}
