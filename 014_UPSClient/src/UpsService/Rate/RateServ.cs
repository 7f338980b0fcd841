/*
 * Reads one shipment record and its package records from local Advantage tables, turns them into a
 * rate request for the generated rate web service proxy, sends it, and writes the reply into two
 * export tables. All of the work runs inside the RateServ constructor in a fixed order: open the
 * connection, read the import tables, build the request, attach the security header and proxy,
 * call the service, then write the results. The request and the response are also saved as
 * indented XML files in the transfer folder. If an exception is thrown during the call or the
 * export, a handler writes an ERRMESS record in place of the result fields.
 */
namespace UpsService.Rate
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Windows.Forms;
    using Advantage.Data.Provider;
    using CyvavoLib;
    using System.Xml;
    using System.Xml.Serialization;
    using UpsService.RateWebService;
    using System.Net;
    using System.Web.Services.Protocols;

    /// <summary>
    /// Holds no fields, so creating an instance performs the whole exchange, and the results are
    /// left in the export tables and XML files in the transfer folder.
    /// </summary>
    internal class RateServ
    {
        #region Konstruktor

        public RateServ(string url,
            string uebergabePfad,
            string importDatei,
            string exportDatei,
            string accessLicenseNumber,
            string upsUsername,
            string upsPassword,
            string proxyAdresse,
            string proxyUser,
            string proxyPw,
            string importDateiPackage,
            string exportDateiPackage)
        {
            // Zuerst einen Splashscreen anzeigen.
            SplashFenster Splash = new SplashFenster();
            Splash.Text = "Cyvavo Informatik UPS WebService";
            Splash.Show();
            // DoEvents lets the splash window paint before the long synchronous work below blocks
            // the UI thread; the window stays open until the last line of the constructor.
            Application.DoEvents();

            // Verbunden mit dem Datenbankserver öffnen.
            AdsConnection Db = new AdsConnection();
            // The connection uses the local server with CDX tables and compatible locking; the
            // import and export tables are all opened through this one connection.
            Db.ConnectionString = "Data Source =" + uebergabePfad + ";" +
                "Advantage Server Type =ADS_LOCAL_SERVER;" +
                "Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
            // Every AdsDbServer below is bound to this connection, so Open has to succeed before
            // any of them is created.
            Db.Open();
            // Inob supplies every shipment-level field and InobPackage supplies one record per
            // package; both file names take uebergabePfad as their prefix.
            AdsDbServer Inob = new AdsDbServer(uebergabePfad + importDatei, Db);
            AdsDbServer InobPackage = new AdsDbServer(uebergabePfad + importDateiPackage, Db);
            // Only the record at the top of the shipment import table is read; this constructor
            // ignores any further records there.
            Inob.GoTop();

            RateWebService.RateService Service = new RateWebService.RateService();
            RateWebService.RateRequest Request = new RateWebService.RateRequest();

            RateWebService.RequestType Reqt = new RequestType();
            Reqt.RequestOption = new string[] { "Rate" };

            RateWebService.TransactionReferenceType TransR = new RateWebService.TransactionReferenceType();
            // RETRCC goes out as customer context, and the context from the response is written
            // back to RETRCC in the export table, so a result can be matched to its request.
            TransR.CustomerContext = Inob.FieldGetStringTrim("RETRCC");
            Reqt.TransactionReference = TransR;
            Request.Request = Reqt;

            // Optional elements here and below follow one rule: an element is created only when
            // its key field (here PTCO) is not empty, so a blank key leaves the property null; the
            // paired description is copied as read, even when it is blank.
            if (!Inob.FieldGetStringTrim("PTCO").Equals(string.Empty))
            {
                RateWebService.CodeDescriptionType PickT = new RateWebService.CodeDescriptionType();
                PickT.Code = Inob.FieldGetStringTrim("PTCO");
                PickT.Description = Inob.FieldGetStringTrim("PTDE");
                Request.PickupType = PickT;
            }

            if (!Inob.FieldGetStringTrim("CCCO").Equals(string.Empty))
            {
                Request.CustomerClassification = new RateWebService.CodeDescriptionType();
                Request.CustomerClassification.Code = Inob.FieldGetStringTrim("CCCO");
                Request.CustomerClassification.Description = Inob.FieldGetStringTrim("CCDE");
            }

            RateWebService.ShipmentType Shi = new RateWebService.ShipmentType();

            // The shipper name and number are copied unconditionally, unlike the ship-to and
            // ship-from names, which are set only when not empty.
            RateWebService.ShipperType Ship = new RateWebService.ShipperType();
            Ship.Name = Inob.FieldGetStringTrim("SSNA");
            Ship.ShipperNumber = Inob.FieldGetStringTrim("SSSN");

            RateWebService.AddressType Addr = new RateWebService.AddressType();
            if (!Inob.FieldGetStringTrim("SSADAL").Equals(string.Empty))
            {
                Addr.AddressLine = new string[] {
                    Inob.FieldGetStringTrim("SSADAL"),
                    Inob.FieldGetStringTrim("SSADAL2"),
                    Inob.FieldGetStringTrim("SSADAL3")
                };
            }
            if (!Inob.FieldGetStringTrim("SSADCI").Equals(string.Empty))
            {
                Addr.City = Inob.FieldGetStringTrim("SSADCI");
            }
            if (!Inob.FieldGetStringTrim("SSADSP").Equals(string.Empty))
            {
                Addr.StateProvinceCode = Inob.FieldGetStringTrim("SSADSP");
            }
            if (!Inob.FieldGetStringTrim("SSADPC").Equals(string.Empty))
            {
                Addr.PostalCode = Inob.FieldGetStringTrim("SSADPC");
            }
            if (!Inob.FieldGetStringTrim("SSADCC").Equals(string.Empty))
            {
                Addr.CountryCode = Inob.FieldGetStringTrim("SSADCC");
            }
            Ship.Address = Addr;
            Shi.Shipper = Ship;

            RateWebService.ShipToType ShipT = new RateWebService.ShipToType();
            if (!Inob.FieldGetStringTrim("STNA").Equals(string.Empty))
            {
                ShipT.Name = Inob.FieldGetStringTrim("STNA");
            }
            // Ship-to uses its own ShipToAddressType, so the shipper's AddressType object cannot
            // be shared here; each of its fields is set only when not empty.
            RateWebService.ShipToAddressType ShipTA = new RateWebService.ShipToAddressType();
            if (!Inob.FieldGetStringTrim("STADAL").Equals(string.Empty))
            {
                ShipTA.AddressLine = new string[] {
                    Inob.FieldGetStringTrim("STADAL"),
                    Inob.FieldGetStringTrim("STADAL2"),
                    Inob.FieldGetStringTrim("STADAL3")
                };
            }
            if (!Inob.FieldGetStringTrim("STADCI").Equals(string.Empty))
            {
                ShipTA.City = Inob.FieldGetStringTrim("STADCI");
            }
            if (!Inob.FieldGetStringTrim("STADSP").Equals(string.Empty))
            {
                ShipTA.StateProvinceCode = Inob.FieldGetStringTrim("STADSP");
            }
            if (!Inob.FieldGetStringTrim("STADPC").Equals(string.Empty))
            {
                ShipTA.PostalCode = Inob.FieldGetStringTrim("STADPC");
            }
            if (!Inob.FieldGetStringTrim("STADCC").Equals(string.Empty))
            {
                ShipTA.CountryCode = Inob.FieldGetStringTrim("STADCC");
            }
            ShipT.Address = ShipTA;
            Shi.ShipTo = ShipT;

            RateWebService.ShipFromType ShipF = new RateWebService.ShipFromType();
            if (!Inob.FieldGetStringTrim("SFNA").Equals(string.Empty))
            {
                ShipF.Name = Inob.FieldGetStringTrim("SFNA");
            }
            // A fresh AddressType is required because Ship.Address still points at the previous
            // instance; writing the ship-from fields into that object would overwrite the
            // shipper's address as well.
            Addr = new RateWebService.AddressType();
            if (!Inob.FieldGetStringTrim("SFADAL").Equals(string.Empty))
            {
                Addr.AddressLine = new string[] {
                    Inob.FieldGetStringTrim("SFADAL"),
                    Inob.FieldGetStringTrim("SFADAL2"),
                    Inob.FieldGetStringTrim("SFADAL3")
                };
            }
            if (!Inob.FieldGetStringTrim("SFADCI").Equals(string.Empty))
            {
                Addr.City = Inob.FieldGetStringTrim("SFADCI");
            }
            if (!Inob.FieldGetStringTrim("SFADSP").Equals(string.Empty))
            {
                Addr.StateProvinceCode = Inob.FieldGetStringTrim("SFADSP");
            }
            if (!Inob.FieldGetStringTrim("SFADPC").Equals(string.Empty))
            {
                Addr.PostalCode = Inob.FieldGetStringTrim("SFADPC");
            }
            if (!Inob.FieldGetStringTrim("SFADCC").Equals(string.Empty))
            {
                Addr.CountryCode = Inob.FieldGetStringTrim("SFADCC");
            }
            ShipF.Address = Addr;
            Shi.ShipFrom = ShipF;

            // Payment information depends on SPITYCO, and the account number is then copied as
            // read. A payer address is added only when SPIADCC is filled, and SPIADPC is copied
            // with it whether or not it is empty.
            if (!Inob.FieldGetStringTrim("SPITYCO").Equals(string.Empty))
            {
                RateWebService.FRSPaymentInfoType SPI = new RateWebService.FRSPaymentInfoType();
                RateWebService.CodeDescriptionType SPIT = new RateWebService.CodeDescriptionType();
                SPIT.Code = Inob.FieldGetStringTrim("SPITYCO");
                SPIT.Description = Inob.FieldGetStringTrim("SPITYDE");
                SPI.Type = SPIT;
                SPI.AccountNumber = Inob.FieldGetStringTrim("SPIAN");
                if (!Inob.FieldGetStringTrim("SPIADCC").Equals(string.Empty))
                {
                    RateWebService.PayerAddressType SPIA = new RateWebService.PayerAddressType();
                    SPIA.CountryCode = Inob.FieldGetStringTrim("SPIADCC");
                    SPIA.PostalCode = Inob.FieldGetStringTrim("SPIADPC");
                    SPI.Address = SPIA;
                }
                Shi.FRSPaymentInformation = SPI;
            }

            // The shipment service is set only when SSECO is filled; its description is copied
            // along as read.
            if (!Inob.FieldGetStringTrim("SSECO").Equals(string.Empty))
            {
                RateWebService.CodeDescriptionType SSE = new RateWebService.CodeDescriptionType();
                SSE.Code = Inob.FieldGetStringTrim("SSECO");
                SSE.Description = Inob.FieldGetStringTrim("SSEDE");
                Shi.Service = SSE;
            }
            if (!Inob.FieldGetStringTrim("SSICO").Equals(string.Empty))
            {
                RateWebService.IndicationType SSI = new RateWebService.IndicationType();
                SSI.Code = Inob.FieldGetStringTrim("SSICO");
                SSI.Description = Inob.FieldGetStringTrim("SSIDE");
                // The shipment indication is sent as a one-element array; a blank SSICO leaves the
                // array null rather than empty.
                Shi.ShipmentIndicationType = new RateWebService.IndicationType[] { SSI };
            }
            // The alternate delivery address is keyed on SAAAL alone. Once it is present, SANA and
            // all three address lines are copied as read, while city, state, postal code and
            // country code stay optional.
            if (!Inob.FieldGetStringTrim("SAAAL").Equals(string.Empty))
            {
                RateWebService.AlternateDeliveryAddressType SA = new RateWebService.AlternateDeliveryAddressType();
                RateWebService.ADRType SAA = new RateWebService.ADRType();
                SAA.AddressLine = new string[] {
                    Inob.FieldGetStringTrim("SAAAL"),
                    Inob.FieldGetStringTrim("SAAL2"),
                    Inob.FieldGetStringTrim("SAAL3")
                };
                if (!Inob.FieldGetStringTrim("SAACI").Equals(string.Empty))
                {
                    SAA.City = Inob.FieldGetStringTrim("SAACI");
                }
                if (!Inob.FieldGetStringTrim("SAASP").Equals(string.Empty))
                {
                    SAA.StateProvinceCode = Inob.FieldGetStringTrim("SAASP");
                }
                if (!Inob.FieldGetStringTrim("SAAPC").Equals(string.Empty))
                {
                    SAA.PostalCode = Inob.FieldGetStringTrim("SAAPC");
                }
                if (!Inob.FieldGetStringTrim("SAACC").Equals(string.Empty))
                {
                    SAA.CountryCode = Inob.FieldGetStringTrim("SAACC");
                }
                SA.Address = SAA;
                SA.Name = Inob.FieldGetStringTrim("SANA");
                Shi.AlternateDeliveryAddress = SA;
            }
            if (!Inob.FieldGetStringTrim("SNP").Equals(string.Empty))
            {
                // NumOfPieces is passed as the string read, with no numeric check.
                Shi.NumOfPieces = Inob.FieldGetStringTrim("SNP");
            }

            // Every package record is scanned from the top; the loop ends at Eof or as soon as
            // Skip returns false, whichever comes first.
            InobPackage.GoTop();
            // A list collects the packages because the number accepted is known only when the scan
            // ends; it is copied into an array afterwards.
            List<RateWebService.PackageType> SSPs = new List<RateWebService.PackageType>();
            while (!InobPackage.Eof())
            {
                RateWebService.PackageType SSP = new RateWebService.PackageType();

                // A package record whose SPAPTCO is empty contributes nothing at all, not even
                // weight or options, but the cursor still moves on below. With three records where
                // the second has a blank code, two packages are sent.
                if (!InobPackage.FieldGetStringTrim("SPAPTCO").Equals(string.Empty))
                {
                    RateWebService.CodeDescriptionType SSPPT = new RateWebService.CodeDescriptionType();
                    SSPPT.Code = InobPackage.FieldGetStringTrim("SPAPTCO");
                    SSPPT.Description = InobPackage.FieldGetStringTrim("SPAPTDE");
                    SSP.PackagingType = SSPPT;

                    if (!InobPackage.FieldGetStringTrim("SPADIUMCO").Equals(string.Empty))
                    {
                        RateWebService.DimensionsType SPD = new RateWebService.DimensionsType();
                        // SSPPT is given a new object instead of being changed in place, because
                        // SSP.PackagingType still refers to the first one; changing its Code would
                        // change the packaging type too.
                        SSPPT = new RateWebService.CodeDescriptionType();
                        SSPPT.Code = InobPackage.FieldGetStringTrim("SPADIUMCO");
                        SSPPT.Description = InobPackage.FieldGetStringTrim("SPADIUMDE");
                        SPD.UnitOfMeasurement = SSPPT;
                        // Dimensions need SPADIUMCO. Length, width and height are then each set
                        // only when filled, so a dimensions element can carry a unit with fewer
                        // than three measures.
                        if (!InobPackage.FieldGetStringTrim("SPADILE").Equals(string.Empty))
                        {
                            SPD.Length = InobPackage.FieldGetStringTrim("SPADILE");
                        }
                        if (!InobPackage.FieldGetStringTrim("SPADIWI").Equals(string.Empty))
                        {
                            SPD.Width = InobPackage.FieldGetStringTrim("SPADIWI");
                        }
                        if (!InobPackage.FieldGetStringTrim("SPADIHE").Equals(string.Empty))
                        {
                            SPD.Height = InobPackage.FieldGetStringTrim("SPADIHE");
                        }
                        SSP.Dimensions = SPD;
                    }

                    RateWebService.PackageWeightType SPW = new RateWebService.PackageWeightType();
                    // Every accepted package gets a weight. The unit code and description are
                    // copied even when blank, and only the Weight value itself is conditional.
                    SSPPT = new RateWebService.CodeDescriptionType();
                    SSPPT.Code = InobPackage.FieldGetStringTrim("SPAPWUMCO");
                    SSPPT.Description = InobPackage.FieldGetStringTrim("SPAPWUMDE");
                    SPW.UnitOfMeasurement = SSPPT;
                    if (!InobPackage.FieldGetStringTrim("SPAPWWE").Equals(string.Empty))
                    {
                        SPW.Weight = InobPackage.FieldGetStringTrim("SPAPWWE");
                    }
                    SSP.PackageWeight = SPW;

                    // Commodity data is keyed on the freight class; the NMFC prime code and sub
                    // code travel together, keyed on the prime code.
                    if (!InobPackage.FieldGetStringTrim("SPACOFC").Equals(string.Empty))
                    {
                        RateWebService.CommodityType SPC = new RateWebService.CommodityType();
                        SPC.FreightClass = InobPackage.FieldGetStringTrim("SPACOFC");
                        if (!InobPackage.FieldGetStringTrim("SPACONMPC").Equals(string.Empty))
                        {
                            RateWebService.NMFCCommodityType SPN = new RateWebService.NMFCCommodityType();
                            SPN.PrimeCode = InobPackage.FieldGetStringTrim("SPACONMPC");
                            SPN.SubCode = InobPackage.FieldGetStringTrim("SPACONMSC");
                            SPC.NMFC = SPN;
                        }
                        SSP.Commodity = SPC;
                    }

                    if (!InobPackage.FieldGetStringTrim("SPALP").Equals(string.Empty))
                    {
                        SSP.LargePackageIndicator = InobPackage.FieldGetStringTrim("SPALP");
                    }

                    // PSOVerwendet records whether any package option was filled. Each option
                    // block below sets it, and the options object is attached only when it is
                    // true, so a package without options has PackageServiceOptions left null.
                    RateWebService.PackageServiceOptionsType PSO = new RateWebService.PackageServiceOptionsType();
                    bool PSOVerwendet = false;

                    if (!InobPackage.FieldGetStringTrim("SPAPODCD").Equals(string.Empty))
                    {
                        PSOVerwendet = true;
                        RateWebService.DeliveryConfirmationType SPD = new RateWebService.DeliveryConfirmationType();
                        SPD.DCISType = InobPackage.FieldGetStringTrim("SPAPODCD");
                        PSO.DeliveryConfirmation = SPD;
                    }

                    // Package COD is keyed on the funds code; its currency and amount are copied
                    // as read.
                    if (!InobPackage.FieldGetStringTrim("SPAPODCC").Equals(string.Empty))
                    {
                        PSOVerwendet = true;
                        RateWebService.CODType SPC = new RateWebService.CODType();
                        SPC.CODFundsCode = InobPackage.FieldGetStringTrim("SPAPODCC");
                        RateWebService.CODAmountType SPCA = new RateWebService.CODAmountType();
                        SPCA.CurrencyCode = InobPackage.FieldGetStringTrim("SPAPODCCC");
                        SPCA.MonetaryValue = InobPackage.FieldGetStringTrim("SPAPODCCM");
                        SPC.CODAmount = SPCA;
                        PSO.COD = SPC;
                    }

                    // Declared value and shipper declared value each depend on their currency
                    // code, with the amount copied as read.
                    if (!InobPackage.FieldGetStringTrim("SPAPODVCC").Equals(string.Empty))
                    {
                        PSOVerwendet = true;
                        RateWebService.InsuredValueType SPIV = new RateWebService.InsuredValueType();
                        SPIV.CurrencyCode = InobPackage.FieldGetStringTrim("SPAPODVCC");
                        SPIV.MonetaryValue = InobPackage.FieldGetStringTrim("SPAPODVCM");
                        PSO.DeclaredValue = SPIV;
                    }

                    if (!InobPackage.FieldGetStringTrim("SPAPOSDCC").Equals(string.Empty))
                    {
                        PSOVerwendet = true;
                        RateWebService.ShipperDeclaredValueType SPSDV = new RateWebService.ShipperDeclaredValueType();
                        SPSDV.CurrencyCode = InobPackage.FieldGetStringTrim("SPAPOSDCC");
                        SPSDV.MonetaryValue = InobPackage.FieldGetStringTrim("SPAPOSDCM");
                        PSO.ShipperDeclaredValue = SPSDV;
                    }

                    // Diese 3 Tags bilden das Tag Insurance 
                    if (!InobPackage.FieldGetStringTrim("SPAPOIBC").Equals(string.Empty) ||
                        !InobPackage.FieldGetStringTrim("SPAPOIEC").Equals(string.Empty) ||
                        !InobPackage.FieldGetStringTrim("SPAPOTTC").Equals(string.Empty))
                    {
                        // The outer test creates the insurance object as soon as one of the three
                        // currency codes is set; the inner tests then fill only the matching
                        // indicators, so the unfilled ones stay null.
                        PSOVerwendet = true;
                        RateWebService.InsuranceType SPIns = new RateWebService.InsuranceType();

                        if (!InobPackage.FieldGetStringTrim("SPAPOIBC").Equals(string.Empty))
                        {
                            RateWebService.InsuranceValueType SPIVT = new RateWebService.InsuranceValueType();
                            SPIVT.CurrencyCode = InobPackage.FieldGetStringTrim("SPAPOIBC");
                            SPIVT.MonetaryValue = InobPackage.FieldGetStringTrim("SPAPOIBM");
                            SPIns.BasicFlexibleParcelIndicator = SPIVT;
                        }
                        if (!InobPackage.FieldGetStringTrim("SPAPOIEC").Equals(string.Empty))
                        {
                            RateWebService.InsuranceValueType SPIVT = new RateWebService.InsuranceValueType();
                            SPIVT.CurrencyCode = InobPackage.FieldGetStringTrim("SPAPOIEC");
                            SPIVT.MonetaryValue = InobPackage.FieldGetStringTrim("SPAPOIEM");
                            SPIns.ExtendedFlexibleParcelIndicator = SPIVT;
                        }
                        if (!InobPackage.FieldGetStringTrim("SPAPOTTC").Equals(string.Empty))
                        {
                            RateWebService.InsuranceValueType SPIVT = new RateWebService.InsuranceValueType();
                            SPIVT.CurrencyCode = InobPackage.FieldGetStringTrim("SPAPOTTC");
                            SPIVT.MonetaryValue = InobPackage.FieldGetStringTrim("SPAPOTTM");
                            SPIns.TimeInTransitFlexibleParcelIndicator = SPIVT;
                        }
                        PSO.Insurance = SPIns;
                    }

                    if (!InobPackage.FieldGetStringTrim("SPAPOPCI").Equals(string.Empty))
                    {
                        PSOVerwendet = true;
                        PSO.UPSPremiumCareIndicator = InobPackage.FieldGetStringTrim("SPAPOPCI");
                    }

                    // Dry ice depends on the weight field. The unit of measure is copied even when
                    // blank, and the medical, audit and regulation fields are optional.
                    if (!InobPackage.FieldGetStringTrim("SPAPODWW").Equals(string.Empty))
                    {
                        PSOVerwendet = true;
                        RateWebService.DryIceType SPD = new RateWebService.DryIceType();
                        RateWebService.DryIceWeightType SPDW = new RateWebService.DryIceWeightType();
                        // Again a new CodeDescriptionType is needed, since the current SSPPT
                        // object is the package weight's unit and changing it would alter that
                        // weight.
                        SSPPT = new RateWebService.CodeDescriptionType();
                        SSPPT.Code = InobPackage.FieldGetStringTrim("SPAPODWUC");
                        SSPPT.Description = InobPackage.FieldGetStringTrim("SPAPODWUD");
                        SPDW.UnitOfMeasurement = SSPPT;
                        SPDW.Weight = InobPackage.FieldGetStringTrim("SPAPODWW");
                        SPD.DryIceWeight = SPDW;
                        if (!InobPackage.FieldGetStringTrim("SPAPODM").Equals(string.Empty))
                        {
                            SPD.MedicalUseIndicator = InobPackage.FieldGetStringTrim("SPAPODM");
                        }
                        if (!InobPackage.FieldGetStringTrim("SPAPODA").Equals(string.Empty))
                        {
                            SPD.AuditRequired = InobPackage.FieldGetStringTrim("SPAPODA");
                        }
                        if (!InobPackage.FieldGetStringTrim("SPAPODR").Equals(string.Empty))
                        {
                            SPD.RegulationSet = InobPackage.FieldGetStringTrim("SPAPODR");
                        }
                        PSO.DryIce = SPD;
                    }

                    if (PSOVerwendet)
                    {
                        SSP.PackageServiceOptions = PSO;
                    }

                    // AdditionalHandlingIndicator is set after the options decision and does not
                    // count toward PSOVerwendet.
                    if (!InobPackage.FieldGetStringTrim("SPAAH").Equals(string.Empty))
                    {
                        SSP.AdditionalHandlingIndicator = InobPackage.FieldGetStringTrim("SPAAH");
                    }

                    // Only packages that passed the SPAPTCO test reach the list.
                    SSPs.Add(SSP);
                }
                // A false result from Skip ends the scan in the same way as Eof.
                if (!InobPackage.Skip())
                {
                    break;
                }
            }
            // Package is set only when at least one package was accepted, so zero accepted records
            // leave it null instead of an empty array; the loop copies the list into the array in
            // read order.
            if (SSPs.Count > 0)
            {
                RateWebService.PackageType[] SSPSD = new RateWebService.PackageType[SSPs.Count];
                int Index = 0;
                foreach (RateWebService.PackageType SSPD in SSPs)
                {
                    SSPSD[Index] = SSPD;
                    Index++;
                }
                Shi.Package = SSPSD;
            }
            // The package import table is closed here, before the web call, while the shipment
            // table Inob stays open until the end.
            InobPackage.Close();

            // The extra brace block below only limits the scope of its locals. VerwendetSSO plays
            // the same role as PSOVerwendet, so shipment options are attached only if at least one
            // of their fields was filled.
            bool VerwendetSSO = false;
            RateWebService.ShipmentServiceOptionsType SSO = new RateWebService.ShipmentServiceOptionsType();
            {
                if (!Inob.FieldGetStringTrim("SSOSP").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    SSO.SaturdayPickupIndicator = Inob.FieldGetStringTrim("SSOSP");
                }

                if (!Inob.FieldGetStringTrim("SSOSD").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    SSO.SaturdayDeliveryIndicator = Inob.FieldGetStringTrim("SSOSD");
                }

                // On-call pickup is keyed on the pickup day; the method is copied as read.
                if (!Inob.FieldGetStringTrim("SSOOSP").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    RateWebService.OnCallPickupType SSOO = new RateWebService.OnCallPickupType();
                    RateWebService.ScheduleType SSOOS = new RateWebService.ScheduleType();
                    SSOOS.PickupDay = Inob.FieldGetStringTrim("SSOOSP");
                    SSOOS.Method = Inob.FieldGetStringTrim("SSOOSM");
                    SSOO.Schedule = SSOOS;
                    SSO.OnCallPickup = SSOO;
                }

                // Shipment-level COD uses the SSO fields and is separate from the package-level
                // COD built for each package above; both can be sent in the same request.
                if (!Inob.FieldGetStringTrim("SSOCF").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    RateWebService.CODType SSOC = new RateWebService.CODType();
                    SSOC.CODFundsCode = Inob.FieldGetStringTrim("SSOCF");
                    RateWebService.CODAmountType SSOCA = new RateWebService.CODAmountType();
                    SSOCA.CurrencyCode = Inob.FieldGetStringTrim("SSOCAC");
                    SSOCA.MonetaryValue = Inob.FieldGetStringTrim("SSOCAM");
                    SSOC.CODAmount = SSOCA;
                    SSO.COD = SSOC;
                }

                if (!Inob.FieldGetStringTrim("SSODCDT").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    RateWebService.DeliveryConfirmationType SSOD = new RateWebService.DeliveryConfirmationType();
                    SSOD.DCISType = Inob.FieldGetStringTrim("SSODCDT");
                    SSO.DeliveryConfirmation = SSOD;
                }

                if (!Inob.FieldGetStringTrim("SSORD").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    SSO.ReturnOfDocumentIndicator = Inob.FieldGetStringTrim("SSORD");
                }

                if (!Inob.FieldGetStringTrim("SSOCI").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    SSO.UPScarbonneutralIndicator = Inob.FieldGetStringTrim("SSOCI");
                }

                if (!Inob.FieldGetStringTrim("SSOCO").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    SSO.CertificateOfOriginIndicator = Inob.FieldGetStringTrim("SSOCO");
                }

                // Pickup options, delivery options and restricted articles each use an OR of their
                // fields to decide whether to create the container, then set only the filled
                // members. For example, an empty SSOPOL with a filled SSOPOH yields PickupOptions
                // holding only HoldForPickupIndicator.
                if (!Inob.FieldGetStringTrim("SSOPOL").Equals(string.Empty) ||
                    !Inob.FieldGetStringTrim("SSOPOH").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    RateWebService.PickupOptionsType SSOPO = new RateWebService.PickupOptionsType();
                    if (!Inob.FieldGetStringTrim("SSOPOL").Equals(string.Empty))
                    {
                        SSOPO.LiftGateAtPickupIndicator = Inob.FieldGetStringTrim("SSOPOL");
                    }
                    if (!Inob.FieldGetStringTrim("SSOPOH").Equals(string.Empty))
                    {
                        SSOPO.HoldForPickupIndicator = Inob.FieldGetStringTrim("SSOPOH");
                    }
                    SSO.PickupOptions = SSOPO;
                }

                if (!Inob.FieldGetStringTrim("SSODOL").Equals(string.Empty) ||
                    !Inob.FieldGetStringTrim("SSODOD").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    RateWebService.DeliveryOptionsType SSODO = new RateWebService.DeliveryOptionsType();
                    if (!Inob.FieldGetStringTrim("SSODOL").Equals(string.Empty))
                    {
                        SSODO.LiftGateAtDeliveryIndicator = Inob.FieldGetStringTrim("SSODOL");
                    }
                    if (!Inob.FieldGetStringTrim("SSODOD").Equals(string.Empty))
                    {
                        SSODO.DropOffAtUPSFacilityIndicator = Inob.FieldGetStringTrim("SSODOD");
                    }
                    SSO.DeliveryOptions = SSODO;
                }

                if (!Inob.FieldGetStringTrim("SSORAAB").Equals(string.Empty) ||
                    !Inob.FieldGetStringTrim("SSORADS").Equals(string.Empty) ||
                    !Inob.FieldGetStringTrim("SSORAPI").Equals(string.Empty) ||
                    !Inob.FieldGetStringTrim("SSORAPL").Equals(string.Empty) ||
                    !Inob.FieldGetStringTrim("SSORASE").Equals(string.Empty) ||
                    !Inob.FieldGetStringTrim("SSORASP").Equals(string.Empty) ||
                    !Inob.FieldGetStringTrim("SSORATO").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    RateWebService.RestrictedArticlesType SSORA = new RateWebService.RestrictedArticlesType();
                    if (!Inob.FieldGetStringTrim("SSORAAB").Equals(string.Empty))
                    {
                        SSORA.AlcoholicBeveragesIndicator = Inob.FieldGetStringTrim("SSORAAB");
                    }
                    if (!Inob.FieldGetStringTrim("SSORADS").Equals(string.Empty))
                    {
                        SSORA.DiagnosticSpecimensIndicator = Inob.FieldGetStringTrim("SSORADS");
                    }
                    if (!Inob.FieldGetStringTrim("SSORAPI").Equals(string.Empty))
                    {
                        SSORA.PerishablesIndicator = Inob.FieldGetStringTrim("SSORAPI");
                    }
                    if (!Inob.FieldGetStringTrim("SSORAPL").Equals(string.Empty))
                    {
                        SSORA.PlantsIndicator = Inob.FieldGetStringTrim("SSORAPL");
                    }
                    if (!Inob.FieldGetStringTrim("SSORASE").Equals(string.Empty))
                    {
                        SSORA.SeedsIndicator = Inob.FieldGetStringTrim("SSORASE");
                    }
                    if (!Inob.FieldGetStringTrim("SSORASP").Equals(string.Empty))
                    {
                        SSORA.SpecialExceptionsIndicator = Inob.FieldGetStringTrim("SSORASP");
                    }
                    if (!Inob.FieldGetStringTrim("SSORATO").Equals(string.Empty))
                    {
                        SSORA.TobaccoIndicator = Inob.FieldGetStringTrim("SSORATO");
                    }
                    SSO.RestrictedArticles = SSORA;
                }

                if (!Inob.FieldGetStringTrim("SSOSE").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    SSO.ShipperExportDeclarationIndicator = Inob.FieldGetStringTrim("SSOSE");
                }

                if (!Inob.FieldGetStringTrim("SSOCR").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    SSO.CommercialInvoiceRemovalIndicator = Inob.FieldGetStringTrim("SSOCR");
                }

                // Import control here and return service below are code and description pairs
                // keyed on their code field.
                if (!Inob.FieldGetStringTrim("SSOICCO").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    RateWebService.ImportControlType SSOI = new RateWebService.ImportControlType();
                    SSOI.Code = Inob.FieldGetStringTrim("SSOICCO");
                    SSOI.Description = Inob.FieldGetStringTrim("SSOICDE");
                    SSO.ImportControl = SSOI;
                }

                if (!Inob.FieldGetStringTrim("SSORSCO").Equals(string.Empty))
                {
                    VerwendetSSO = true;
                    RateWebService.ReturnServiceType SSOR = new RateWebService.ReturnServiceType();
                    SSOR.Code = Inob.FieldGetStringTrim("SSORSCO");
                    SSOR.Description = Inob.FieldGetStringTrim("SSORSDE");
                    SSO.ReturnService = SSOR;
                }

                if (VerwendetSSO)
                {
                    Shi.ShipmentServiceOptions = SSO;
                }
            }

            #region ShipmentRatingOptions

            // Rating options follow the same OR-then-fill pattern but do not depend on
            // VerwendetSSO; they are attached directly to the shipment.
            if (!Inob.FieldGetStringTrim("SSRNR").Equals(string.Empty) ||
                !Inob.FieldGetStringTrim("SSRFS").Equals(string.Empty) ||
                !Inob.FieldGetStringTrim("SSRRC").Equals(string.Empty))
            {
                RateWebService.ShipmentRatingOptionsType SSR = new RateWebService.ShipmentRatingOptionsType();
                if (!Inob.FieldGetStringTrim("SSRNR").Equals(string.Empty))
                {
                    SSR.NegotiatedRatesIndicator = Inob.FieldGetStringTrim("SSRNR");
                }
                if (!Inob.FieldGetStringTrim("SSRFS").Equals(string.Empty))
                {
                    SSR.FRSShipmentIndicator = Inob.FieldGetStringTrim("SSRFS");
                }
                if (!Inob.FieldGetStringTrim("SSRRC").Equals(string.Empty))
                {
                    SSR.RateChartIndicator = Inob.FieldGetStringTrim("SSRRC");
                }

                Shi.ShipmentRatingOptions = SSR;
            }
            #endregion ShipmentRatingOptions

            #region InvoiceLineTotal

            // The invoice total is sent only with a currency code and a nonzero amount. SILMV is
            // parsed with the current culture, so "0.00" parses to zero and the element is left
            // out, as it is when SILMV is blank.
            if (!Inob.FieldGetStringTrim("SILCC").Equals(string.Empty) &&
                !Inob.FieldGetStringTrim("SILMV").Equals(string.Empty) &&
                Convert.ToDecimal(Inob.FieldGetStringTrim("SILMV")) != 0)
            {
                RateWebService.InvoiceLineTotalType SIL = new RateWebService.InvoiceLineTotalType();
                SIL.CurrencyCode = Inob.FieldGetStringTrim("SILCC");
                SIL.MonetaryValue = Inob.FieldGetStringTrim("SILMV");
                Shi.InvoiceLineTotal = SIL;
            }
            #endregion InvoiceLineTotal

            // The shipment is attached only after every section has been built; nothing below
            // changes the request body.
            Request.Shipment = Shi;

            // The security object carries the access license number and a username token built
            // from the constructor arguments. It reaches the proxy through UPSSecurityValue and is
            // not part of RateRequest.
            RateWebService.UPSSecurity secget = new RateWebService.UPSSecurity();

            RateWebService.UPSSecurityServiceAccessToken upsSecurity = new RateWebService.UPSSecurityServiceAccessToken();
            upsSecurity.AccessLicenseNumber = accessLicenseNumber;
            secget.ServiceAccessToken = upsSecurity;

            RateWebService.UPSSecurityUsernameToken upsSecurityUsernameToken = new RateWebService.UPSSecurityUsernameToken();
            upsSecurityUsernameToken.Username = upsUsername;
            upsSecurityUsernameToken.Password = upsPassword;
            secget.UsernameToken = upsSecurityUsernameToken;

            Service.UPSSecurityValue = secget;

            // The service credentials are the current Windows identity and are separate from the
            // security object.
            Service.Credentials = System.Net.CredentialCache.DefaultCredentials;
            // An empty proxyAdresse falls back to the system proxy; otherwise a WebProxy is built
            // with BypassOnLocal set to true, so local addresses are reached directly.
            Service.Proxy = proxyAdresse.Equals(string.Empty) ? WebRequest.GetSystemWebProxy() : new WebProxy(proxyAdresse, true);
            // Proxy credentials are set on whichever proxy was chosen: default credentials when
            // proxyUser is empty, otherwise proxyUser and proxyPw as a NetworkCredential.
            Service.Proxy.Credentials = proxyUser.Equals(string.Empty) ? CredentialCache.DefaultCredentials : new NetworkCredential(proxyUser, proxyPw);
            // The endpoint from url replaces the one built into the proxy, so the same build can
            // target different service addresses.
            Service.Url = url;

            // Both export tables are opened before the try block so that the catch handlers can
            // append an error record to Outob, and both are closed after it on either path.
            AdsDbServer Outob = new AdsDbServer(uebergabePfad + exportDatei, Db);
            AdsDbServer OutobPackage = new AdsDbServer(uebergabePfad + exportDateiPackage, Db);
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(RateWebService.RateRequest));
                XmlWriterSettings xwSettings = new XmlWriterSettings();
                xwSettings.Indent = true;

                // The request is written to RateRequestSend.xml before the call, replacing any
                // earlier file, so it is on disk even when the call fails.
                XmlWriter xml = XmlWriter.Create(uebergabePfad + "RateRequestSend.xml", xwSettings);
                serializer.Serialize(xml, Request);
                xml.Close();

                // ProcessRate is a blocking SOAP call; a fault reply surfaces as a SoapException
                // and transport problems as other exceptions, and both are handled below.
                RateWebService.RateResponse Response = Service.ProcessRate(Request);

                serializer = new XmlSerializer(typeof(RateWebService.RateResponse));
                // RateRequestReturn.xml is written only after a successful call and uses the same
                // indentation settings.
                xml = XmlWriter.Create(uebergabePfad + "RateRequestReturn.xml", xwSettings);
                serializer.Serialize(xml, Response);
                xml.Close();

                // One record is appended for the shipment, and every following response field goes
                // into it. If an exception occurs after this line, the catch handler appends
                // another record, so that run leaves a partly filled result record followed by an
                // ERRMESS record.
                Outob.Append();
                // The status code is written unconditionally, while its description and most
                // optional strings below are written only when not null.
                Outob.FieldputString("RERSC", Response.Response.ResponseStatus.Code);

                if (Response.Response.ResponseStatus.Description != null)
                {
                    Outob.FieldputString("RERSD", Response.Response.ResponseStatus.Description);
                }

                if (Response.Response.Alert != null)
                {
                    // At most nine alerts are stored, in fields REALCO1 to REALCO9 with matching
                    // REALDE descriptions; with 12 alerts, Math.Min gives 9 and the last three are
                    // dropped.
                    for (int i = 0; i < Math.Min(Response.Response.Alert.Length, 9); i++)
                    {
                        Outob.FieldputString("REALCO" + (i + 1).ToString(), Response.Response.Alert[i].Code);
                        if (Response.Response.Alert[i].Description != null)
                        {
                            Outob.FieldputString("REALDE" + (i + 1).ToString(), Response.Response.Alert[i].Description);
                        }
                    }
                }

                if (Response.Response.TransactionReference.CustomerContext != null)
                {
                    Outob.FieldputString("RETRCC", Response.Response.TransactionReference.CustomerContext);
                }

                // Only the first rated shipment of the response is exported; any further entries
                // are ignored.
                RateWebService.RatedShipmentType RS = Response.RatedShipment[0];

                Outob.FieldputString("RSSC", RS.Service.Code);
                if (RS.Service.Description != null)
                {
                    Outob.FieldputString("RSSD", RS.Service.Description);
                }
                if (RS.RateChart != null)
                {
                    Outob.FieldputString("RSRC", RS.RateChart);
                }

                // i1 numbers the field suffix, and the loop stops after the ninth entry: once
                // entry 9 is written, i1 becomes 10, the test i1 > 9 holds and the loop breaks.
                // The same counter is reset to 1 before each later list.
                int i1 = 1;
                if (RS.RatedShipmentAlert != null)
                {
                    foreach (RatedShipmentInfoType RSA in RS.RatedShipmentAlert)
                    {
                        Outob.FieldputString("RSRACO" + i1.ToString(), RSA.Code);
                        if (RSA.Description != null)
                        {
                            Outob.FieldputString("RSRADE" + i1.ToString(), RSA.Description);
                        }
                        i1++;
                        if (i1 > 9)
                        {
                            break;
                        }
                    }
                }

                // The billing weight unit code, the weight and the transportation charges are
                // written without null checks, unlike the optional parts around them.
                Outob.FieldputString("RSBWUC", RS.BillingWeight.UnitOfMeasurement.Code);
                if (RS.BillingWeight.UnitOfMeasurement.Description != null)
                {
                    Outob.FieldputString("RSBWUD", RS.BillingWeight.UnitOfMeasurement.Description);
                }
                Outob.FieldputString("RSBWW", RS.BillingWeight.Weight);

                Outob.FieldputString("RSTCCC", RS.TransportationCharges.CurrencyCode);
                Outob.FieldputString("RSTCMC", RS.TransportationCharges.MonetaryValue);

                // For each accessorial charge, code, description and subtype are written only when
                // present, while currency and amount are written for every entry, under suffixes 1
                // to 9.
                i1 = 1;
                if (RS.AccessorialCharges != null)
                {
                    foreach (ChargesType CT in RS.AccessorialCharges)
                    {
                        if (CT.Code != null)
                        {
                            Outob.FieldputString("RSACCO" + i1.ToString(), CT.Code);
                        }
                        if (CT.Description != null)
                        {
                            Outob.FieldputString("RSACDE" + i1.ToString(), CT.Description);
                        }
                        Outob.FieldputString("RSACCC" + i1.ToString(), CT.CurrencyCode);
                        Outob.FieldputString("RSACMC" + i1.ToString(), CT.MonetaryValue);
                        if (CT.SubType != null)
                        {
                            Outob.FieldputString("RSACST" + i1.ToString(), CT.SubType);
                        }
                        i1++;
                        if (i1 > 9)
                        {
                            break;
                        }
                    }
                }

                // Surcharges follow the same pattern under the RSSC prefix with their own counter,
                // also capped at nine.
                i1 = 1;
                if (RS.SurCharges != null)
                {
                    foreach (ChargesType CT in RS.SurCharges)
                    {
                        if (CT.Code != null)
                        {
                            Outob.FieldputString("RSSCCO" + i1.ToString(), CT.Code);
                        }
                        if (CT.Description != null)
                        {
                            Outob.FieldputString("RSSCDE" + i1.ToString(), CT.Description);
                        }
                        Outob.FieldputString("RSSCCC" + i1.ToString(), CT.CurrencyCode);
                        Outob.FieldputString("RSSCMC" + i1.ToString(), CT.MonetaryValue);
                        if (CT.SubType != null)
                        {
                            Outob.FieldputString("RSSCST" + i1.ToString(), CT.SubType);
                        }
                        i1++;
                        if (i1 > 9)
                        {
                            break;
                        }
                    }
                }

                // When FRS data is present, gross charge, discount amount, discount percentage and
                // net charge are all written; their parts are read without further null checks.
                if (RS.FRSShipmentData != null)
                {
                    Outob.FieldputString("RSFRTCGC", RS.FRSShipmentData.TransportationCharges.GrossCharge.CurrencyCode);
                    Outob.FieldputString("RSFRTCGM", RS.FRSShipmentData.TransportationCharges.GrossCharge.MonetaryValue);
                    Outob.FieldputString("RSFRTCDC", RS.FRSShipmentData.TransportationCharges.DiscountAmount.CurrencyCode);
                    Outob.FieldputString("RSFRTCDM", RS.FRSShipmentData.TransportationCharges.DiscountAmount.MonetaryValue);
                    Outob.FieldputString("RSFRTCDP", RS.FRSShipmentData.TransportationCharges.DiscountPercentage);
                    Outob.FieldputString("RSFRTCNC", RS.FRSShipmentData.TransportationCharges.NetCharge.CurrencyCode);
                    Outob.FieldputString("RSFRTCNM", RS.FRSShipmentData.TransportationCharges.NetCharge.MonetaryValue);
                }

                if (RS.ServiceOptionsCharges != null)
                {
                    Outob.FieldputString("RSSOCC", RS.ServiceOptionsCharges.CurrencyCode);
                    Outob.FieldputString("RSSOMV", RS.ServiceOptionsCharges.MonetaryValue);
                }

                if (RS.TotalCharges != null)
                {
                    Outob.FieldputString("RSTCCCO", RS.TotalCharges.CurrencyCode);
                    Outob.FieldputString("RSTCMVA", RS.TotalCharges.MonetaryValue);
                }

                // Negotiated charges mirror the published ones under RSNC field names, with each
                // part checked separately and the accessorial and surcharge lists again capped at
                // nine.
                if (RS.NegotiatedRateCharges != null)
                {
                    if (RS.NegotiatedRateCharges.TransportationCharges != null)
                    {
                        Outob.FieldputString("RSNCTCCC", RS.NegotiatedRateCharges.TransportationCharges.CurrencyCode);
                        Outob.FieldputString("RSNCTCMV", RS.NegotiatedRateCharges.TransportationCharges.MonetaryValue);
                    }

                    i1 = 1;
                    if (RS.NegotiatedRateCharges.AccessorialCharges != null)
                    {
                        foreach (ChargesType CT in RS.NegotiatedRateCharges.AccessorialCharges)
                        {
                            if (CT.Code != null)
                            {
                                Outob.FieldputString("RSNCACCO" + i1.ToString(), CT.Code);
                            }
                            if (CT.Description != null)
                            {
                                Outob.FieldputString("RSNCACDE" + i1.ToString(), CT.Description);
                            }
                            Outob.FieldputString("RSNCACCC" + i1.ToString(), CT.CurrencyCode);
                            Outob.FieldputString("RSNCACMV" + i1.ToString(), CT.MonetaryValue);
                            if (CT.SubType != null)
                            {
                                Outob.FieldputString("RSNCACST" + i1.ToString(), CT.SubType);
                            }
                            i1++;
                            if (i1 > 9)
                            {
                                break;
                            }
                        }
                    }

                    i1 = 1;
                    if (RS.NegotiatedRateCharges.SurCharges != null && RS.NegotiatedRateCharges.SurCharges.Length > 0)
                    {
                        foreach (ChargesType CT in RS.NegotiatedRateCharges.SurCharges)
                        {
                            if (CT.Code != null)
                            {
                                Outob.FieldputString("RSNCSCCO" + i1.ToString(), CT.Code);
                            }
                            if (CT.Description != null)
                            {
                                Outob.FieldputString("RSNCSCDE" + i1.ToString(), CT.Description);
                            }
                            Outob.FieldputString("RSNCSCCC" + i1.ToString(), CT.CurrencyCode);
                            Outob.FieldputString("RSNCSCMV" + i1.ToString(), CT.MonetaryValue);
                            if (CT.SubType != null)
                            {
                                Outob.FieldputString("RSNCSCST" + i1.ToString(), CT.SubType);
                            }
                            i1++;
                            if (i1 > 9)
                            {
                                break;
                            }
                        }
                    }

                    if (RS.NegotiatedRateCharges.TotalCharge != null)
                    {
                        Outob.FieldputString("RSNCTOCC", RS.NegotiatedRateCharges.TotalCharge.CurrencyCode);
                        Outob.FieldputString("RSNCTOMV", RS.NegotiatedRateCharges.TotalCharge.MonetaryValue);
                    }
                }

                // Within a present guarantee block, transit days and delivery time are each
                // optional.
                if (RS.GuaranteedDelivery != null)
                {
                    if (RS.GuaranteedDelivery.BusinessDaysInTransit != null)
                    {
                        Outob.FieldputString("RSGDBD", RS.GuaranteedDelivery.BusinessDaysInTransit);
                    }
                    if (RS.GuaranteedDelivery.DeliveryByTime != null)
                    {
                        Outob.FieldputString("RSGDDB", RS.GuaranteedDelivery.DeliveryByTime);
                    }
                }

                // Each rated package appends its own record to the package export table, in the
                // order the response lists them, with no limit on their number.
                foreach (RateWebService.RatedPackageType RP in RS.RatedPackage)
                {
                    OutobPackage.Append();
                    if (RP.Accessorial != null)
                    {
                        // Accessorials per package are capped at three: Di reaches 4 after the
                        // third entry and the loop breaks, so only RSRPACCO1 to RSRPACCO3 are
                        // filled.
                        int Di = 1;
                        foreach (AccessorialType AT in RP.Accessorial)
                        {
                            OutobPackage.FieldputString("RSRPACCO" + Di.ToString(), AT.Code);
                            if (AT.Description != null)
                            {
                                OutobPackage.FieldputString("RSRPACDE" + Di.ToString(), AT.Description);
                            }
                            Di++;
                            if (Di > 3)
                            {
                                break;
                            }
                        }
                    }
                    if (RP.TransportationCharges != null)
                    {
                        OutobPackage.FieldputString("RSRPTCCC", RP.TransportationCharges.CurrencyCode);
                        OutobPackage.FieldputString("RSRPTCDE", RP.TransportationCharges.MonetaryValue);
                    }
                    if (RP.ServiceOptionsCharges != null)
                    {
                        OutobPackage.FieldputString("RSRPSCCC", RP.ServiceOptionsCharges.CurrencyCode);
                        OutobPackage.FieldputString("RSRPSCDE", RP.ServiceOptionsCharges.MonetaryValue);
                    }
                    if (RP.TotalCharges != null)
                    {
                        OutobPackage.FieldputString("RSRPTOCC", RP.TotalCharges.CurrencyCode);
                        OutobPackage.FieldputString("RSRPTOMV", RP.TotalCharges.MonetaryValue);
                    }
                    if (RP.Weight != null)
                    {
                        OutobPackage.FieldputString("RSRPWE", RP.Weight);
                    }
                    // Within billing weight, the unit code, unit description and weight are each
                    // checked for null before being written.
                    if (RP.BillingWeight != null)
                    {
                        if (RP.BillingWeight.UnitOfMeasurement.Code != null)
                        {
                            OutobPackage.FieldputString("RSRPBWUC", RP.BillingWeight.UnitOfMeasurement.Code);
                        }
                        if (RP.BillingWeight.UnitOfMeasurement.Description != null)
                        {
                            OutobPackage.FieldputString("RSRPBWUD", RP.BillingWeight.UnitOfMeasurement.Description);
                        }
                        if (RP.BillingWeight.Weight != null)
                        {
                            OutobPackage.FieldputString("RSRPBWW", RP.BillingWeight.Weight);
                        }
                    }
                }
            }
                #region Fehlerbehandlung
            catch (SoapException ex)
            {
                // For a SOAP fault, the detail element text is stored, because the carrier's error
                // description is sent there rather than in the exception message; a fault without
                // detail stores its message. ErrorHandler is created only for the work its
                // constructor does; the instance is not kept.
                new ErrorHandler(ex, uebergabePfad);
                Outob.Append();
                Outob.FieldputString("ERRMESS", ex.Detail != null ? ex.Detail.InnerText : ex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception, whether from writing the XML files, the web call or the
                // export writes, is passed to ErrorHandler and leaves one ERRMESS record holding
                // its message.
                new ErrorHandler(ex, uebergabePfad);
                Outob.Append();
                Outob.FieldputString("ERRMESS", ex.Message);
            }
            #endregion Fehlerbehandlung
            // The export tables are closed first, then the shipment import table, then the
            // connection they all use; the splash window closes last, after all data work is done.
            OutobPackage.Close();
            Outob.Close();

            Inob.Close();
            Db.Close();
            Splash.Close();
        }

        #endregion Konstruktor

        #region Private Methoden
        #endregion Private Methoden
    }
}
