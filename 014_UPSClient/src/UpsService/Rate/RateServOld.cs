/*
 * Prices one shipment by reading a single record from an import table over an Advantage
 * connection, building a rate request from its fields, sending it to the rate web service and
 * writing the answer as one record into an export table in the same directory. Most request values
 * are optional: each is copied only when its import field is non-empty, and a nested option group
 * is attached only when at least one of its members was set. The request and the response are also
 * saved as indented XML files next to the tables. A failure during the call or during the export
 * is caught and stored in an ERRMESS field of a newly appended export record. Everything opened at
 * the start is closed at the end, in reverse order of dependency.
 */
using System;

using Advantage.Data.Provider;

using CyvavoLib;
using System.Net;

using System.Xml.Serialization;
using System.Xml;

namespace UpsService.Rate
{
  /// <summary>
  /// All work happens in the constructor and the class has no fields or other members, so creating
  /// an instance runs the whole read, call and write cycle synchronously on the calling thread.
  /// </summary>
  class RateServOld
  {
    /// <summary>
    /// uebergabePfad is joined directly to importDatei, exportDatei and the XML file names, so it
    /// must end with a directory separator; a prefix ending in a backslash plus "import.dbf" yields
    /// a usable table path, while a prefix without one runs the names together. proxyAdresse and
    /// proxyUser are compared with Equals, so an empty string selects the default proxy or
    /// credentials and null throws NullReferenceException.
    /// </summary>
    public RateServOld(string url, string uebergabePfad, 
      string importDatei, string exportDatei,
      string accessLicenseNumber, string upsUsername, string upsPassword,
      string proxyAdresse, string proxyUser, string proxyPw)
    {
      // The splash window stays open for the whole run. DoEvents lets it paint before the blocking
      // database and network work starts, because no further window messages are processed until
      // the constructor returns.
      SplashFenster splashFenster = new SplashFenster();
      splashFenster.Text = "Cyvavo Informatik UPS WebService";
      splashFenster.Show();
      System.Windows.Forms.Application.DoEvents();

      AdsConnection adsCon = new AdsConnection();
      // The transfer directory is the data source, and tables are then opened by file name
      // relative to the same prefix. The type and locking options are fixed here, so both tables
      // opened below share them.
      adsCon.ConnectionString = @"Data Source =" + uebergabePfad + "" + ";Advantage Server Type =ADS_LOCAL_SERVER;Advantage Table Type =ADS_CDX;LockMode=ADS_COMPATIBLE_LOCKING";
      adsCon.Open();

      // Opened on the shared connection, so it has to be closed before adsCon at the end of the
      // constructor.
      AdsDbServer adsIm = new AdsDbServer(uebergabePfad + importDatei, adsCon);
      // The cursor is never moved after GoTop, so every field read below comes from that one
      // record and one call rates exactly one shipment. Throughout the method a field whose read
      // value equals String.Empty is treated as not supplied.
      adsIm.GoTop();

      // UPS Api
      UpsService.RateWebService.RateService rateServ = new UpsService.RateWebService.RateService();

      // Fill Rate Request
      UpsService.RateWebService.RateRequest rateReq = new UpsService.RateWebService.RateRequest();
      
      // Rate Request (Required)
      UpsService.RateWebService.RequestType rateReqRequest = new UpsService.RateWebService.RequestType();
      // The request carries a single option string and a transaction reference.
      rateReqRequest.RequestOption = new string[1] { "Rate" };
      UpsService.RateWebService.TransactionReferenceType reRequTransRefe = new UpsService.RateWebService.TransactionReferenceType();
      // RETRCC is sent as the customer context, and the context returned in the response is
      // written back under the same field name in the export record, so the value round-trips from
      // input to output.
      reRequTransRefe.CustomerContext = adsIm.FieldGetStringTrim("RETRCC");
      rateReqRequest.TransactionReference = reRequTransRefe;
      rateReq.Request = rateReqRequest;

      // Rate Pickup
      if (!(adsIm.FieldGetStringTrim("PTCO").Equals(String.Empty)))
      {
        // The pickup type is built only when PTCO has content. The description PTDE is copied even
        // when blank, because only the code is tested.
        UpsService.RateWebService.CodeDescriptionType rePicTy = new UpsService.RateWebService.CodeDescriptionType();
        rePicTy.Code = adsIm.FieldGetStringTrim("PTCO");
        rePicTy.Description = adsIm.FieldGetStringTrim("PTDE");
        rateReq.PickupType = rePicTy;
      }

      // Customer Classification
      if (!(adsIm.FieldGetStringTrim("CCCO").Equals(String.Empty)))
      {
        // rateReq is newly created, so this property is normally still null here; the object is
        // created only when CCCO has content, and the element is left unset otherwise.
        if (rateReq.CustomerClassification == null)
        {
          rateReq.CustomerClassification = new UpsService.RateWebService.CodeDescriptionType();
        }
        rateReq.CustomerClassification.Code = adsIm.FieldGetStringTrim("CCCO");
        rateReq.CustomerClassification.Description = adsIm.FieldGetStringTrim("CCDE");
      }

      // Fill Shipment
      UpsService.RateWebService.ShipmentType reShipType = new UpsService.RateWebService.ShipmentType();

      // Shipper (Required)
      UpsService.RateWebService.ShipperType reShipShip = new UpsService.RateWebService.ShipperType();

      // Unlike most fields, the shipper name and shipper number are copied without an emptiness
      // test, so they are always set, even to an empty string.
      reShipShip.Name = adsIm.FieldGetStringTrim("SSNA");

      // Shipper No
      reShipShip.ShipperNumber = adsIm.FieldGetStringTrim("SSSN");

      // Address
      UpsService.RateWebService.AddressType reAddrTyp = new UpsService.RateWebService.AddressType();
      if (!(adsIm.FieldGetStringTrim("SSADAL").Equals(String.Empty)))
      {
        // When the first line has content, all three lines are sent as a three-element array, and
        // blank second or third lines become empty strings in it. When the first line is empty, no
        // lines are sent even if SSADAL2 or SSADAL3 hold text.
        reAddrTyp.AddressLine = new string[3] { adsIm.FieldGetStringTrim("SSADAL"), adsIm.FieldGetStringTrim("SSADAL2"), adsIm.FieldGetStringTrim("SSADAL3") };
      }
      if (!(adsIm.FieldGetStringTrim("SSADCI").Equals(String.Empty)))
      {
        reAddrTyp.City = adsIm.FieldGetStringTrim("SSADCI");
      }
      if (!(adsIm.FieldGetStringTrim("SSADSP").Equals(String.Empty)))
      {
        reAddrTyp.StateProvinceCode = adsIm.FieldGetStringTrim("SSADSP");
      }
      if (!(adsIm.FieldGetStringTrim("SSADPC").Equals(String.Empty)))
      {
        reAddrTyp.PostalCode = adsIm.FieldGetStringTrim("SSADPC");
      }
      if (!(adsIm.FieldGetStringTrim("SSADCC").Equals(String.Empty)))
      {
        reAddrTyp.CountryCode  =adsIm.FieldGetStringTrim("SSADCC");
      }
      
      // The address object is attached even if every test above failed, so the shipper always
      // carries an address object, possibly with no members set.
      reShipShip.Address = reAddrTyp;
      reShipType.Shipper = reShipShip;

      //Ship To
      UpsService.RateWebService.ShipToType reShipTo = new UpsService.RateWebService.ShipToType();
      // Ship-to follows the shipper pattern: the name is optional and the address object is always
      // attached.
      if (!(adsIm.FieldGetStringTrim("STNA").Equals(String.Empty)))
      {
        reShipTo.Name = adsIm.FieldGetStringTrim("STNA");
      }

      // Ship-to uses its own address type, but the rule for the address lines is the same as for
      // the shipper: the first line gates all three.
      UpsService.RateWebService.ShipToAddressType reShipAddr = new UpsService.RateWebService.ShipToAddressType();
      if (!(adsIm.FieldGetStringTrim("STADAL").Equals(String.Empty)))
      {
         reShipAddr.AddressLine = new string[3] { adsIm.FieldGetStringTrim("STADAL"), adsIm.FieldGetStringTrim("STADAL2"), adsIm.FieldGetStringTrim("STADAL3") };
      }
      if (!(adsIm.FieldGetStringTrim("STADCI").Equals(String.Empty)))
      {
         reShipAddr.City = adsIm.FieldGetStringTrim("STADCI");
      }
      if (!(adsIm.FieldGetStringTrim("STADSP").Equals(String.Empty)))
      {
         reShipAddr.StateProvinceCode = adsIm.FieldGetStringTrim("STADSP");
      }
      if (!(adsIm.FieldGetStringTrim("STADPC").Equals(String.Empty)))
      {
         reShipAddr.PostalCode = adsIm.FieldGetStringTrim("STADPC");
      }
      if (!(adsIm.FieldGetStringTrim("STADCC").Equals(String.Empty)))
      {
         reShipAddr.CountryCode = adsIm.FieldGetStringTrim("STADCC");
      }
      reShipTo.Address = reShipAddr;
      reShipType.ShipTo = reShipTo;

      // Ship From
      UpsService.RateWebService.ShipFromType reFromType = new UpsService.RateWebService.ShipFromType();
      // Ship-from repeats the same pattern with the SF field prefix and the plain address type.
      if (!(adsIm.FieldGetStringTrim("SFNA").Equals(String.Empty)))
      {
        reFromType.Name = adsIm.FieldGetStringTrim("SFNA");
      }

      UpsService.RateWebService.AddressType reFromAddr = new UpsService.RateWebService.AddressType();
      if (!(adsIm.FieldGetStringTrim("SFADAL").Equals(String.Empty)))
      {
        reFromAddr.AddressLine = new string[3] { adsIm.FieldGetStringTrim("SFADAL"), adsIm.FieldGetStringTrim("SFADAL2"), adsIm.FieldGetStringTrim("SFADAL3") };
      }
      if (!(adsIm.FieldGetStringTrim("SFADCI").Equals(String.Empty)))
      {
        reFromAddr.City = adsIm.FieldGetStringTrim("SFADCI");
      }
      if (!(adsIm.FieldGetStringTrim("SFADSP").Equals(String.Empty)))
      {
        reFromAddr.StateProvinceCode = adsIm.FieldGetStringTrim("SFADSP");
      }
      if (!(adsIm.FieldGetStringTrim("SFADPC").Equals(String.Empty)))
      {
        reFromAddr.PostalCode = adsIm.FieldGetStringTrim("SFADPC");
      }
      if (!(adsIm.FieldGetStringTrim("SFADCC").Equals(String.Empty)))
      {
        reFromAddr.CountryCode = adsIm.FieldGetStringTrim("SFADCC");
      }
      reFromType.Address = reFromAddr;
      reShipType.ShipFrom = reFromType;

      // FRS Payment Information
      if (!(adsIm.FieldGetStringTrim("SPITYCO").Equals(String.Empty)))
      {
        // Payment information is keyed only by SPITYCO. Once it is present, the type description
        // and account number are copied without checks.
        UpsService.RateWebService.FRSPaymentInfoType reFsrpType = new UpsService.RateWebService.FRSPaymentInfoType();
        UpsService.RateWebService.CodeDescriptionType reFsrpTyTy = new UpsService.RateWebService.CodeDescriptionType();
        reFsrpTyTy.Code = adsIm.FieldGetStringTrim("SPITYCO");
        reFsrpTyTy.Description = adsIm.FieldGetStringTrim("SPITYDE");
        reFsrpType.Type = reFsrpTyTy;

        reFsrpType.AccountNumber = adsIm.FieldGetStringTrim("SPIAN");
        if (!(adsIm.FieldGetStringTrim("SPIADCC").Equals(String.Empty)))
        {
          // A payer address is added only when SPIADCC has content, and the postal code is then
          // copied even if it is blank.
          UpsService.RateWebService.PayerAddressType reFsrpTyAddr = new UpsService.RateWebService.PayerAddressType();
          reFsrpTyAddr.CountryCode = adsIm.FieldGetStringTrim("SPIADCC");
          reFsrpTyAddr.PostalCode = adsIm.FieldGetStringTrim("SPIADPC");
          reFsrpType.Address = reFsrpTyAddr;
        }
        reShipType.FRSPaymentInformation = reFsrpType;
      }

      // Service
      if (!(adsIm.FieldGetStringTrim("SSECO").Equals(String.Empty)))
      {
        // The service code selects the rated service. Without SSECO no service element is set at
        // all.
        UpsService.RateWebService.CodeDescriptionType reSerType = new UpsService.RateWebService.CodeDescriptionType();
        reSerType.Code = adsIm.FieldGetStringTrim("SSECO");
        reSerType.Description = adsIm.FieldGetStringTrim("SSEDE");
        reShipType.Service = reSerType;
      }

      // Indication
      if (!(adsIm.FieldGetStringTrim("SSICO").Equals(String.Empty)))
      {
        // At most one indication is sent, wrapped in a one-element array.
        UpsService.RateWebService.IndicationType reIndType = new UpsService.RateWebService.IndicationType();
        reIndType.Code = adsIm.FieldGetStringTrim("SSICO");
        reIndType.Description = adsIm.FieldGetStringTrim("SSIDE");
        reShipType.ShipmentIndicationType = new UpsService.RateWebService.IndicationType[1] { reIndType };
      }

      // Alternate Delivery Address 
      if (!(adsIm.FieldGetStringTrim("SAAAL").Equals(String.Empty)))
      {
        // The alternate delivery address is gated by SAAAL. Its three address lines are always
        // sent as a fixed array from SAAAL, SAAL2 and SAAL3, while city, state, postal code and
        // country are each optional.
        UpsService.RateWebService.AlternateDeliveryAddressType reAltType = new UpsService.RateWebService.AlternateDeliveryAddressType();
        UpsService.RateWebService.ADRType reAltTypeAddr = new UpsService.RateWebService.ADRType();
        reAltTypeAddr.AddressLine = new string[3] { adsIm.FieldGetStringTrim("SAAAL"), adsIm.FieldGetStringTrim("SAAL2"), adsIm.FieldGetStringTrim("SAAL3") };
        if (!(adsIm.FieldGetStringTrim("SAACI").Equals(String.Empty)))
        {
          reAltTypeAddr.City = adsIm.FieldGetStringTrim("SAACI");
        }
        if (!(adsIm.FieldGetStringTrim("SAASP").Equals(String.Empty)))
        {
          reAltTypeAddr.StateProvinceCode = adsIm.FieldGetStringTrim("SAASP");
        }
        if (!(adsIm.FieldGetStringTrim("SAAPC").Equals(String.Empty)))
        {
          reAltTypeAddr.PostalCode = adsIm.FieldGetStringTrim("SAAPC");
        }
        if (!(adsIm.FieldGetStringTrim("SAACC").Equals(String.Empty)))
        {
          reAltTypeAddr.CountryCode = adsIm.FieldGetStringTrim("SAACC");
        }
        reAltType.Address = reAltTypeAddr;
        // The name SANA is copied unconditionally once the block is entered.
        reAltType.Name = adsIm.FieldGetStringTrim("SANA");
        reShipType.AlternateDeliveryAddress = reAltType;
      }

      // Number of Packages
      if (!(adsIm.FieldGetStringTrim("SNP").Equals(String.Empty)))
      {
        // The piece count is passed through as the raw trimmed string and is not parsed or checked
        // against the number of packages built below.
        reShipType.NumOfPieces = adsIm.FieldGetStringTrim("SNP");
      }

      // Package (Required)
      UpsService.RateWebService.PackageType[] rePacTyp = new UpsService.RateWebService.PackageType[9];
      // Package fields carry a 1-based suffix from 1 to 9, for example SPAPTCO1 to SPAPTCO9, and
      // package i is stored at index i-1. The loop stops at the first package whose SPAPTCO field
      // is empty, so packages must be filled without gaps: with packages 1 and 3 filled and 2
      // empty, only package 1 is built.
      for (int i = 1; i < 10; i++)
      {
        // The object is created before the emptiness test and is simply dropped when the loop
        // breaks.
        UpsService.RateWebService.PackageType rePacType = new UpsService.RateWebService.PackageType();

        if (adsIm.FieldGetStringTrim("SPAPTCO" + i.ToString()).Equals(String.Empty))
        {
          break;
        }

        UpsService.RateWebService.CodeDescriptionType rePacTyTy = new UpsService.RateWebService.CodeDescriptionType();
        // The packaging code gates the whole package, and its description is copied even when
        // blank.
        rePacTyTy.Code = adsIm.FieldGetStringTrim("SPAPTCO" + i.ToString());
        rePacTyTy.Description = adsIm.FieldGetStringTrim("SPAPTDE" + i.ToString());
        rePacType.PackagingType = rePacTyTy;

        // Dimensions
        if (!(adsIm.FieldGetStringTrim("SPADIUMCO" + i.ToString()).Equals(String.Empty)))
        {
          // Dimensions are built only when a unit code is present. Length, width and height are
          // then each set only when their own field has content.
          UpsService.RateWebService.DimensionsType reDimTy = new UpsService.RateWebService.DimensionsType();
          UpsService.RateWebService.CodeDescriptionType reDeTyTyUnCo = new UpsService.RateWebService.CodeDescriptionType();
          reDeTyTyUnCo.Code = adsIm.FieldGetStringTrim("SPADIUMCO" + i.ToString());
          reDeTyTyUnCo.Description = adsIm.FieldGetStringTrim("SPADIUMDE" + i.ToString());
          reDimTy.UnitOfMeasurement = reDeTyTyUnCo;
          if (!(adsIm.FieldGetStringTrim("SPADILE" + i.ToString()).Equals(String.Empty)))
          {
            reDimTy.Length = adsIm.FieldGetStringTrim("SPADILE" + i.ToString());
          }
          if (!(adsIm.FieldGetStringTrim("SPADIWI" + i.ToString()).Equals(String.Empty)))
          {
            reDimTy.Width = adsIm.FieldGetStringTrim("SPADIWI" + i.ToString());
          }
          if (!(adsIm.FieldGetStringTrim("SPADIHE" + i.ToString()).Equals(String.Empty)))
          {
            reDimTy.Height = adsIm.FieldGetStringTrim("SPADIHE" + i.ToString());
          }

          rePacType.Dimensions = reDimTy;
            
        }

        // Package Weight (Requierd)
        UpsService.RateWebService.PackageWeightType rePacTyWe = new UpsService.RateWebService.PackageWeightType();
        // Package weight is always attached. The unit code and description are copied even when
        // blank, and only the weight value itself is optional.
        UpsService.RateWebService.CodeDescriptionType rePacWeUnCo = new UpsService.RateWebService.CodeDescriptionType();
        rePacWeUnCo.Code = adsIm.FieldGetStringTrim("SPAPWUMCO" + i.ToString());
        rePacWeUnCo.Description = adsIm.FieldGetStringTrim("SPAPWUMDE" + i.ToString());
        rePacTyWe.UnitOfMeasurement = rePacWeUnCo;
        if (!(adsIm.FieldGetStringTrim("SPAPWWE" + i.ToString()).Equals(String.Empty)))
        {
          rePacTyWe.Weight = adsIm.FieldGetStringTrim("SPAPWWE" + i.ToString());
        }
        rePacType.PackageWeight = rePacTyWe;

        // Commodity
        if(!(adsIm.FieldGetStringTrim("SPACOFC"+i.ToString()).Equals(String.Empty)))
        {
          // A commodity needs a freight class. The NMFC part is added only with a prime code, and
          // its sub-code is then copied unchecked.
          UpsService.RateWebService.CommodityType reCoType = new UpsService.RateWebService.CommodityType();
          reCoType.FreightClass = adsIm.FieldGetStringTrim("SPACOFC" + i.ToString());
          if(!(adsIm.FieldGetStringTrim("SPACONMPC"+i.ToString()).Equals(String.Empty)))
          {
            UpsService.RateWebService.NMFCCommodityType reNMFCType = new UpsService.RateWebService.NMFCCommodityType();
            reNMFCType.PrimeCode = adsIm.FieldGetStringTrim("SPACONMPC"+i.ToString());
            reNMFCType.SubCode = adsIm.FieldGetStringTrim("SPACONMSC"+i.ToString());
            reCoType.NMFC = reNMFCType;
          }
          rePacType.Commodity = reCoType;
        }

        // Large Package 
        if(!(adsIm.FieldGetStringTrim("SPALP" + i.ToString()).Equals(String.Empty)))
        {
          // The large-package indicator is passed through as read from SPALP.
          rePacType.LargePackageIndicator = adsIm.FieldGetStringTrim("SPALP" + i.ToString());
        }

        // Package Service Options
        UpsService.RateWebService.PackageServiceOptionsType rePacSeOp = new UpsService.RateWebService.PackageServiceOptionsType();
        // reSeOpm becomes true as soon as any option below is filled. The options object is
        // attached only then, so a package without options carries no PackageServiceOptions at
        // all.
        bool reSeOpm = false;

        // Delivery confirmation
        if(!(adsIm.FieldGetStringTrim("SPAPODCD"+i.ToString()).Equals(String.Empty)))
        {
          reSeOpm = true;
          UpsService.RateWebService.DeliveryConfirmationType rePacSeOpDeCoTy = new UpsService.RateWebService.DeliveryConfirmationType();
          // Delivery confirmation is keyed by its DCIS type field.
          rePacSeOpDeCoTy.DCISType = adsIm.FieldGetStringTrim("SPAPODCD" + i.ToString());
          rePacSeOp.DeliveryConfirmation = rePacSeOpDeCoTy;
        }

        // COD Amount
        if(!(adsIm.FieldGetStringTrim("SPAPODCC"+i.ToString()).Equals(String.Empty)))
        {
          reSeOpm = true;
          UpsService.RateWebService.CODType rePacSeOpCODTy = new UpsService.RateWebService.CODType();
          // Once the funds code is present, the COD currency and amount are copied without checks.
          rePacSeOpCODTy.CODFundsCode = adsIm.FieldGetStringTrim("SPAPODCC" + i.ToString());
          UpsService.RateWebService.CODAmountType rePacSeOpCODAmoTy = new UpsService.RateWebService.CODAmountType();
          rePacSeOpCODAmoTy.CurrencyCode = adsIm.FieldGetStringTrim("SPAPODCCC" + i.ToString());
          rePacSeOpCODAmoTy.MonetaryValue = adsIm.FieldGetStringTrim("SPAPODCCM" + i.ToString());
          rePacSeOpCODTy.CODAmount = rePacSeOpCODAmoTy;
          rePacSeOp.COD = rePacSeOpCODTy;
        }

        // Declared Value
        if (!(adsIm.FieldGetStringTrim("SPAPODVCC" + i.ToString()).Equals(String.Empty)))
        {
          reSeOpm = true;
          // Declared value is keyed by its currency field, and the amount is copied as is.
          UpsService.RateWebService.InsuredValueType rePacSeOpDeDTy = new UpsService.RateWebService.InsuredValueType();
          rePacSeOpDeDTy.CurrencyCode = adsIm.FieldGetStringTrim("SPAPODVCC" + i.ToString());
          rePacSeOpDeDTy.MonetaryValue = adsIm.FieldGetStringTrim("SPAPODVCM" + i.ToString());
          rePacSeOp.DeclaredValue = rePacSeOpDeDTy;
        }

        // Shippers declared value
        if (!(adsIm.FieldGetStringTrim("SPAPOSDCC" + i.ToString()).Equals(String.Empty)))
        {
          reSeOpm = true;
          // Shipper declared value uses the same currency-gated pattern with its own fields.
          UpsService.RateWebService.ShipperDeclaredValueType rePacSeOpDeDTy = new UpsService.RateWebService.ShipperDeclaredValueType();
          rePacSeOpDeDTy.CurrencyCode = adsIm.FieldGetStringTrim("SPAPOSDCC" + i.ToString());
          rePacSeOpDeDTy.MonetaryValue = adsIm.FieldGetStringTrim("SPAPOSDCM" + i.ToString());
          rePacSeOp.ShipperDeclaredValue = rePacSeOpDeDTy;
        }

        // Insurance
        if (!(adsIm.FieldGetStringTrim("SPAPOIBC"+i.ToString()).Equals(String.Empty)) ||
            !(adsIm.FieldGetStringTrim("SPAPOIEC" + i.ToString()).Equals(String.Empty)) ||
            !(adsIm.FieldGetStringTrim("SPAPOTTC" + i.ToString()).Equals(String.Empty)))
        {
          reSeOpm = true;
          // The block is entered when any of the three currency fields has content, and each
          // sub-value is then added only if its own currency field is filled. For example, if only
          // SPAPOIEC3 is set, package 3 gets an Insurance object holding just the extended value.
          UpsService.RateWebService.InsuranceType rePacSeOpInTy = new UpsService.RateWebService.InsuranceType();
          if(!(adsIm.FieldGetStringTrim("SPAPOIBC"+i.ToString()).Equals(String.Empty)))
          {
            UpsService.RateWebService.InsuranceValueType rePacSeOpInTyEv = new UpsService.RateWebService.InsuranceValueType();
            rePacSeOpInTyEv.CurrencyCode = adsIm.FieldGetStringTrim("SPAPOIBC"+i.ToString());
            rePacSeOpInTyEv.MonetaryValue = adsIm.FieldGetStringTrim("SPAPOIBM"+i.ToString());
            rePacSeOpInTy.BasicFlexibleParcelIndicator = rePacSeOpInTyEv;
          }
          if (!(adsIm.FieldGetStringTrim("SPAPOIEC" + i.ToString()).Equals(String.Empty)))
          {
            UpsService.RateWebService.InsuranceValueType rePacSeOpInTyEe = new UpsService.RateWebService.InsuranceValueType();
            rePacSeOpInTyEe.CurrencyCode = adsIm.FieldGetStringTrim("SPAPOIEC" + i.ToString());
            rePacSeOpInTyEe.MonetaryValue = adsIm.FieldGetStringTrim("SPAPOIEM" + i.ToString());
            rePacSeOpInTy.ExtendedFlexibleParcelIndicator = rePacSeOpInTyEe;
          }
          if (!(adsIm.FieldGetStringTrim("SPAPOTTC" + i.ToString()).Equals(String.Empty)))
          {
            UpsService.RateWebService.InsuranceValueType rePacSeOpInTyEt = new UpsService.RateWebService.InsuranceValueType();
            rePacSeOpInTyEt.CurrencyCode = adsIm.FieldGetStringTrim("SPAPOTTC" + i.ToString());
            rePacSeOpInTyEt.MonetaryValue = adsIm.FieldGetStringTrim("SPAPOTTM" + i.ToString());
            rePacSeOpInTy.TimeInTransitFlexibleParcelIndicator = rePacSeOpInTyEt;
          }
          rePacSeOp.Insurance = rePacSeOpInTy;
        }

        // UPS Premium Care
        if (!(adsIm.FieldGetStringTrim("SPAPOPCI" + i.ToString()).Equals(String.Empty)))
        {
          reSeOpm = true;
          // The premium care indicator also switches on the package options.
          rePacSeOp.UPSPremiumCareIndicator = adsIm.FieldGetStringTrim("SPAPOPCI" + i.ToString());
        }

        // Dry Ice
        if (!(adsIm.FieldGetStringTrim("SPAPODWW"+i.ToString()).Equals(String.Empty)))
        {
          reSeOpm = true;
          // Dry ice is keyed by its weight field. The unit code and description are copied
          // unconditionally, and the medical, audit and regulation values are each optional.
          UpsService.RateWebService.DryIceType rePacSeOpDrIcTy = new UpsService.RateWebService.DryIceType();
          UpsService.RateWebService.DryIceWeightType rePacSeOpDrIcTyDrIcWe = new UpsService.RateWebService.DryIceWeightType();
          UpsService.RateWebService.CodeDescriptionType rePacSeOpDrIcTyDrIcWeUnCo = new UpsService.RateWebService.CodeDescriptionType();
          rePacSeOpDrIcTyDrIcWeUnCo.Code = adsIm.FieldGetStringTrim("SPAPODWUC" + i.ToString());
          rePacSeOpDrIcTyDrIcWeUnCo.Description = adsIm.FieldGetStringTrim("SPAPODWUD" + i.ToString());
          rePacSeOpDrIcTyDrIcWe.UnitOfMeasurement = rePacSeOpDrIcTyDrIcWeUnCo;
          rePacSeOpDrIcTyDrIcWe.Weight = adsIm.FieldGetStringTrim("SPAPODWW" + i.ToString());
          rePacSeOpDrIcTy.DryIceWeight = rePacSeOpDrIcTyDrIcWe;
          if(!(adsIm.FieldGetStringTrim("SPAPODM"+i.ToString()).Equals(String.Empty)))
          {
            rePacSeOpDrIcTy.MedicalUseIndicator = adsIm.FieldGetStringTrim("SPAPODM"+i.ToString());
          }
          if (!(adsIm.FieldGetStringTrim("SPAPODA" + i.ToString()).Equals(String.Empty)))
          {
            rePacSeOpDrIcTy.AuditRequired = adsIm.FieldGetStringTrim("SPAPODA" + i.ToString());
          }
          if (!(adsIm.FieldGetStringTrim("SPAPODR" + i.ToString()).Equals(String.Empty)))
          {
            rePacSeOpDrIcTy.RegulationSet = adsIm.FieldGetStringTrim("SPAPODR" + i.ToString());
          }
          rePacSeOp.DryIce = rePacSeOpDrIcTy;
        }

        if(reSeOpm)
        {
          // Attached only when at least one option above set the flag.
          rePacType.PackageServiceOptions = rePacSeOp;
        }

        // Additional Handling
        if (!(adsIm.FieldGetStringTrim("SPAAH" + i.ToString()).Equals(String.Empty)))
        {
          // The additional handling indicator is set independently of the options object.
          rePacType.AdditionalHandlingIndicator = adsIm.FieldGetStringTrim("SPAAH" + i.ToString());
        }

        // Packages
        rePacTyp[i-1] = rePacType;

      }
      // The array is attached after the loop, whatever number of packages was built.
      reShipType.Package = rePacTyp;

      // Shipment Service Options
      bool reSsop = false;
      // Collects the shipment-level options. reSsop is set by each filled option so that the
      // object is attached only when needed.
      UpsService.RateWebService.ShipmentServiceOptionsType reShipSsop = new UpsService.RateWebService.ShipmentServiceOptionsType();

      // Saturday Pickup
      if (!(adsIm.FieldGetStringTrim("SSOSP").Equals(String.Empty)))
      {
        reSsop = true;
        reShipSsop.SaturdayPickupIndicator = adsIm.FieldGetStringTrim("SSOSP");
      }

      // Saturday Delivery
      if (!(adsIm.FieldGetStringTrim("SSOSD").Equals(String.Empty)))
      {
        reSsop = true;
        reShipSsop.SaturdayDeliveryIndicator = adsIm.FieldGetStringTrim("SSOSD");
      }

      // On Call Pickup
      if (!(adsIm.FieldGetStringTrim("SSOOSP").Equals(String.Empty)))
      {
        reSsop = true;
        UpsService.RateWebService.OnCallPickupType reOnCaTy = new UpsService.RateWebService.OnCallPickupType();
        UpsService.RateWebService.ScheduleType reOnCaTySch = new UpsService.RateWebService.ScheduleType();
        // On-call pickup is keyed by the pickup day field, and the method field is copied without
        // a check.
        reOnCaTySch.PickupDay = adsIm.FieldGetStringTrim("SSOOSP");
        reOnCaTySch.Method = adsIm.FieldGetStringTrim("SSOOSM");
        reOnCaTy.Schedule = reOnCaTySch;
        reShipSsop.OnCallPickup = reOnCaTy;
      }

      // COD / Alternate Recipient in US 
      if (!(adsIm.FieldGetStringTrim("SSOCF").Equals(String.Empty)))
      {
        reSsop = true;

        // Shipment-level COD mirrors the package-level COD: the funds code gates it, and the
        // currency and amount follow unchecked.
        UpsService.RateWebService.CODType reShipSsopCOD = new UpsService.RateWebService.CODType();
        reShipSsopCOD.CODFundsCode = adsIm.FieldGetStringTrim("SSOCF");
        UpsService.RateWebService.CODAmountType reShipSsopCODAmoTy = new UpsService.RateWebService.CODAmountType();
        reShipSsopCODAmoTy.CurrencyCode = adsIm.FieldGetStringTrim("SSOCAC");
        reShipSsopCODAmoTy.MonetaryValue = adsIm.FieldGetStringTrim("SSOCAM");
        reShipSsopCOD.CODAmount = reShipSsopCODAmoTy;
        reShipSsop.COD = reShipSsopCOD;
      }

      // Delivery Confirmation
      if (!(adsIm.FieldGetStringTrim("SSODCDT").Equals(String.Empty)))
      {
        reSsop = true;
        UpsService.RateWebService.DeliveryConfirmationType reDCISTy = new UpsService.RateWebService.DeliveryConfirmationType();
        reDCISTy.DCISType = adsIm.FieldGetStringTrim("SSODCDT");
        reShipSsop.DeliveryConfirmation = reDCISTy;
      }

      // Return of Documents 
      if (!(adsIm.FieldGetStringTrim("SSORD").Equals(String.Empty)))
      {
        reSsop = true;
        reShipSsop.ReturnOfDocumentIndicator = adsIm.FieldGetStringTrim("SSORD");
      }

      // UPS Carbon Neutral
      if (!(adsIm.FieldGetStringTrim("SSOCI").Equals(String.Empty)))
      {
        reSsop = true;
        reShipSsop.UPScarbonneutralIndicator = adsIm.FieldGetStringTrim("SSOCI");
      }

      // Certificate of Origin
      if (!(adsIm.FieldGetStringTrim("SSOCO").Equals(String.Empty)))
      {
        reSsop = true;
        reShipSsop.CertificateOfOriginIndicator = adsIm.FieldGetStringTrim("SSOCO");
      }

      // Pickup Options
      if (!(adsIm.FieldGetStringTrim("SSOPOL").Equals(String.Empty)) ||
          !(adsIm.FieldGetStringTrim("SSOPOH").Equals(String.Empty)))
      {
        reSsop = true;
        // Created when either the lift-gate or the hold-for-pickup field is filled, and each of
        // the two is then set only if its own field has content.
        UpsService.RateWebService.PickupOptionsType reSssopPuOp = new UpsService.RateWebService.PickupOptionsType();
        if (!(adsIm.FieldGetStringTrim("SSOPOL").Equals(String.Empty)))
        {
          reSssopPuOp.LiftGateAtPickupIndicator = adsIm.FieldGetStringTrim("SSOPOL");
        }
        if (!(adsIm.FieldGetStringTrim("SSOPOH").Equals(String.Empty)))
        {
          reSssopPuOp.HoldForPickupIndicator = adsIm.FieldGetStringTrim("SSOPOH");
        }
        reShipSsop.PickupOptions = reSssopPuOp;
      }

      // Delivery Options
      if (!(adsIm.FieldGetStringTrim("SSODOL").Equals(String.Empty)) ||
          !(adsIm.FieldGetStringTrim("SSODOD").Equals(String.Empty)))
      {
        reSsop = true;
        // Delivery options use the same two-field either-or pattern as pickup options.
        UpsService.RateWebService.DeliveryOptionsType reDeOpTy = new UpsService.RateWebService.DeliveryOptionsType();
        if (!(adsIm.FieldGetStringTrim("SSODOL").Equals(String.Empty)))
        {
          reDeOpTy.LiftGateAtDeliveryIndicator = adsIm.FieldGetStringTrim("SSODOL");
        }
        if (!(adsIm.FieldGetStringTrim("SSODOD").Equals(String.Empty)))
        {
          reDeOpTy.DropOffAtUPSFacilityIndicator = adsIm.FieldGetStringTrim("SSODOD");
        }
        reShipSsop.DeliveryOptions = reDeOpTy;
      }

      // Restricted Articels
      if (!(adsIm.FieldGetStringTrim("SSORAAB").Equals(String.Empty)) ||
          !(adsIm.FieldGetStringTrim("SSORADS").Equals(String.Empty)) ||
          !(adsIm.FieldGetStringTrim("SSORAPI").Equals(String.Empty)) ||
          !(adsIm.FieldGetStringTrim("SSORAPL").Equals(String.Empty)) ||
          !(adsIm.FieldGetStringTrim("SSORASE").Equals(String.Empty)) ||
          !(adsIm.FieldGetStringTrim("SSORASP").Equals(String.Empty)) ||
          !(adsIm.FieldGetStringTrim("SSORATO").Equals(String.Empty)))
      {
        reSsop = true;
        // Entered when any of the seven indicator fields has content, and each indicator is then
        // copied only if its own field is non-empty.
        UpsService.RateWebService.RestrictedArticlesType reResArTy = new UpsService.RateWebService.RestrictedArticlesType();
        if (!(adsIm.FieldGetStringTrim("SSORAAB").Equals(String.Empty)))
        {
          reResArTy.AlcoholicBeveragesIndicator = adsIm.FieldGetStringTrim("SSORAAB");
        }
        if (!(adsIm.FieldGetStringTrim("SSORADS").Equals(String.Empty)))
        {
          reResArTy.DiagnosticSpecimensIndicator = adsIm.FieldGetStringTrim("SSORADS");
        }
        if (!(adsIm.FieldGetStringTrim("SSORAPI").Equals(String.Empty)))
        {
          reResArTy.PerishablesIndicator = adsIm.FieldGetStringTrim("SSORAPI");
        }
        if (!(adsIm.FieldGetStringTrim("SSORAPL").Equals(String.Empty)))
        {
          reResArTy.PlantsIndicator = adsIm.FieldGetStringTrim("SSORAPL");
        }
        if (!(adsIm.FieldGetStringTrim("SSORASE").Equals(String.Empty)))
        {
          reResArTy.SeedsIndicator = adsIm.FieldGetStringTrim("SSORASE");
        }
        if (!(adsIm.FieldGetStringTrim("SSORASP").Equals(String.Empty)))
        {
          reResArTy.SpecialExceptionsIndicator = adsIm.FieldGetStringTrim("SSORASP");
        }
        if (!(adsIm.FieldGetStringTrim("SSORATO").Equals(String.Empty)))
        {
          reResArTy.TobaccoIndicator = adsIm.FieldGetStringTrim("SSORATO");
        }
        reShipSsop.RestrictedArticles = reResArTy;
      }

      // Shipper Export Declaration
      if (!(adsIm.FieldGetStringTrim("SSOSE").Equals(String.Empty)))
      {
        reSsop = true;
        reShipSsop.ShipperExportDeclarationIndicator = adsIm.FieldGetStringTrim("SSOSE");
      }

      // Commercial Invoice Removal
      if (!(adsIm.FieldGetStringTrim("SSOCR").Equals(String.Empty)))
      {
        reSsop = true;
        reShipSsop.CommercialInvoiceRemovalIndicator = adsIm.FieldGetStringTrim("SSOCR");
      }

      // Import Control
      if (!(adsIm.FieldGetStringTrim("SSOICCO").Equals(String.Empty)))
      {
        reSsop = true;
        // Import control is keyed by its code, and the description is copied as is.
        UpsService.RateWebService.ImportControlType reImCoTy = new UpsService.RateWebService.ImportControlType();
        reImCoTy.Code = adsIm.FieldGetStringTrim("SSOICCO");
        reImCoTy.Description = adsIm.FieldGetStringTrim("SSOICDE");
        reShipSsop.ImportControl = reImCoTy;
      }

      // Return Service
      if (!(adsIm.FieldGetStringTrim("SSORSCO").Equals(String.Empty)))
      {
        reSsop = true;
        // Return service is keyed by its code, and the description is copied as is.
        UpsService.RateWebService.ReturnServiceType reReSeTy = new UpsService.RateWebService.ReturnServiceType();
        reReSeTy.Code = adsIm.FieldGetStringTrim("SSORSCO");
        reReSeTy.Description = adsIm.FieldGetStringTrim("SSORSDE");
        reShipSsop.ReturnService = reReSeTy;
      }

      if (reSsop)
      {
        // Left unset when no shipment option field was filled.
        reShipType.ShipmentServiceOptions = reShipSsop;
      }



      // Shipment Rating Options
      if (!(adsIm.FieldGetStringTrim("SSRNR").Equals(String.Empty)) ||
          !(adsIm.FieldGetStringTrim("SSRFS").Equals(String.Empty)) ||
          !(adsIm.FieldGetStringTrim("SSRRC").Equals(String.Empty)))
      {
        // Built when any of the three rating fields is filled, and each field is then set
        // individually.
        UpsService.RateWebService.ShipmentRatingOptionsType reShRaOpTy = new UpsService.RateWebService.ShipmentRatingOptionsType();
        if (!(adsIm.FieldGetStringTrim("SSRNR").Equals(String.Empty)))
        {
          reShRaOpTy.NegotiatedRatesIndicator = adsIm.FieldGetStringTrim("SSRNR");
        }
        if (!(adsIm.FieldGetStringTrim("SSRFS").Equals(String.Empty)))
        {
          reShRaOpTy.FRSShipmentIndicator = adsIm.FieldGetStringTrim("SSRFS");
        }
        if (!(adsIm.FieldGetStringTrim("SSRRC").Equals(String.Empty)))
        {
          reShRaOpTy.RateChartIndicator = adsIm.FieldGetStringTrim("SSRRC");
        }
        reShipType.ShipmentRatingOptions = reShRaOpTy;
      }

      // Invoice Line
      if (!(adsIm.FieldGetStringTrim("SILCC").Equals(String.Empty)) &&
          !(adsIm.FieldGetStringTrim("SILMV").Equals(String.Empty)) &&
          !(Convert.ToDecimal(adsIm.FieldGetStringTrim("SILMV")) == new Decimal(0, 0, 0, false, 2)))
      {
        // Reached only when SILCC and SILMV are non-empty and SILMV parses to a non-zero decimal.
        // The && chain short-circuits, so Convert.ToDecimal never receives an empty string, which
        // it would reject with FormatException. new Decimal(0, 0, 0, false, 2) is 0.00, and
        // decimal equality ignores scale, so "0", "0.00" and "0.000" all skip the block, while
        // "12.50" is sent as the original string. Parsing uses the current culture.
        UpsService.RateWebService.InvoiceLineTotalType reInLoTy = new UpsService.RateWebService.InvoiceLineTotalType();
        reInLoTy.CurrencyCode = adsIm.FieldGetStringTrim("SILCC");
        reInLoTy.MonetaryValue = adsIm.FieldGetStringTrim("SILMV");
        reShipType.InvoiceLineTotal = reInLoTy;
      }

      // Ship (Required)
      rateReq.Shipment = reShipType;

      // Security Header
      UpsService.RateWebService.UPSSecurity upSec = new UpsService.RateWebService.UPSSecurity();
      // The license number, user name and password are passed through unchanged into the security
      // header.
      UpsService.RateWebService.UPSSecurityServiceAccessToken upSecTo = new UpsService.RateWebService.UPSSecurityServiceAccessToken();
      upSecTo.AccessLicenseNumber = accessLicenseNumber;
      upSec.ServiceAccessToken = upSecTo;
      UpsService.RateWebService.UPSSecurityUsernameToken upSecUs = new UpsService.RateWebService.UPSSecurityUsernameToken();
      upSecUs.Username = upsUsername;
      upSecUs.Password = upsPassword;
      upSec.UsernameToken = upSecUs;
      // The header travels with the service proxy object, so it applies to the ProcessRate call
      // below.
      rateServ.UPSSecurityValue = upSec;

      // Credentials
      rateServ.Credentials = CredentialCache.DefaultCredentials;

      // Proxy
      rateServ.Proxy = proxyAdresse.Equals(String.Empty) ? WebRequest.GetSystemWebProxy() : new WebProxy(proxyAdresse, true);
      // An empty address selects the system proxy; otherwise a WebProxy is built with
      // bypass-on-local enabled, so local addresses skip it. An empty user name gives the proxy
      // the current process's default credentials; otherwise user name and password are used.
      rateServ.Proxy.Credentials = proxyUser.Equals(String.Empty) ? CredentialCache.DefaultCredentials : new NetworkCredential(proxyUser, proxyPw);

      // Set URL
      rateServ.Url = url;

      // Export Datei
      AdsDbServer adsOut = new AdsDbServer(uebergabePfad + exportDatei, adsCon);

      // The export table is opened before this block so that both catch handlers can write an
      // error record into it. The block covers the XML dumps, the service call and every write of
      // the result.
      try
      {
        XmlSerializer serx = new XmlSerializer(typeof(UpsService.RateWebService.RateRequest));
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        // The request is dumped to RateRequestSend.xml before the call, so the file exists even
        // when the call fails. The writer is closed immediately so that the file is complete
        // before the network call starts.
        XmlWriter writerx = XmlWriter.Create(uebergabePfad + "RateRequestSend.xml", settings);
        serx.Serialize(writerx, rateReq);
        writerx.Close();

        // Get Rates
        UpsService.RateWebService.RateResponse rateResp = rateServ.ProcessRate(rateReq);

        // The response is dumped only after a successful call, reusing the same indent settings
        // for RateRequestReturn.xml.
        serx = new XmlSerializer(typeof(UpsService.RateWebService.RateResponse));
        writerx = XmlWriter.Create(uebergabePfad + "RateRequestReturn.xml", settings);
        serx.Serialize(writerx, rateResp);
        writerx.Close();

        // One export record is appended, and every FieldputString call below fills it. If an
        // exception is thrown after this point, a catch handler appends a second record, leaving a
        // partly filled result record followed by an error record.
        adsOut.Append();
        adsOut.FieldputString("RERSC", rateResp.Response.ResponseStatus.Code);
        if (rateResp.Response.ResponseStatus.Description != null)
        {
          adsOut.FieldputString("RERSD", rateResp.Response.ResponseStatus.Description);
        }
        if(rateResp.Response.Alert!=null)
        {
          // At most nine alerts are written, as REALCO1 to REALCO9. Math.Min keeps the index
          // inside both the array and the field range, and any further alerts are dropped.
          for(int i=0;i<Math.Min(rateResp.Response.Alert.Length,9);i++)
          {
            adsOut.FieldputString("REALCO"+(i+1).ToString(),rateResp.Response.Alert[i].Code);
            if(rateResp.Response.Alert[i].Description!=null)
            {
              adsOut.FieldputString("REALDE"+(i+1).ToString(),rateResp.Response.Alert[i].Description);
            }
          }
        }

        if (rateResp.Response.TransactionReference.CustomerContext != null)
        {
          adsOut.FieldputString("RETRCC", rateResp.Response.TransactionReference.CustomerContext);
        }

        // Only the first rated shipment in the response is exported.
        UpsService.RateWebService.RatedShipmentType reRass = rateResp.RatedShipment[0];
        adsOut.FieldputString("RSSC", reRass.Service.Code);
        if(reRass.Service.Description!=null)
        {
          adsOut.FieldputString("RSSD", reRass.Service.Description);
        }
        if(reRass.RateChart!=null)
        {
          adsOut.FieldputString("RSRC", reRass.RateChart);
        }
        // y numbers the entries of each repeating group from 1. It increments after every entry,
        // and the loop breaks once y exceeds 9, so each group writes at most nine entries with
        // suffixes 1 to 9. y is reset before every group.
        int y = 1;
        if (reRass.RatedShipmentAlert != null)
        {
          foreach(UpsService.RateWebService.RatedShipmentInfoType reRasa in reRass.RatedShipmentAlert)
          {
            adsOut.FieldputString("RSRACO" + y.ToString(), reRasa.Code);
            if (reRasa.Description != null)
            {
              adsOut.FieldputString("RSRADE" + y.ToString(), reRasa.Description);
            }
            y++;
            if (y > 9)
            {
              break;
            }
          }
        }
        // Billing weight and transportation charges are written without null tests, unlike the
        // optional elements around them.
        adsOut.FieldputString("RSBWUC", reRass.BillingWeight.UnitOfMeasurement.Code);
        if (reRass.BillingWeight.UnitOfMeasurement.Description != null)
        {
          adsOut.FieldputString("RSBWUD", reRass.BillingWeight.UnitOfMeasurement.Description);
        }
        adsOut.FieldputString("RSBWW", reRass.BillingWeight.Weight);
        adsOut.FieldputString("RSTCCC", reRass.TransportationCharges.CurrencyCode);
        adsOut.FieldputString("RSTCMC", reRass.TransportationCharges.MonetaryValue);
        y = 1;
        if (reRass.AccessorialCharges != null)
        {
          // For each charge, code, description and subtype are written only when present, while
          // currency and amount are always written under the same suffix.
          foreach (UpsService.RateWebService.ChargesType reRasc in reRass.AccessorialCharges)
          {
            if (reRasc.Code != null)
            {
              adsOut.FieldputString("RSACCO" + y.ToString(), reRasc.Code);
            }
            if (reRasc.Description != null)
            {
              adsOut.FieldputString("RSACDE" + y.ToString(), reRasc.Description);
            }
            adsOut.FieldputString("RSACCC" + y.ToString(), reRasc.CurrencyCode);
            adsOut.FieldputString("RSACMC" + y.ToString(), reRasc.MonetaryValue);
            if (reRasc.SubType != null)
            {
              adsOut.FieldputString("RSACST" + y.ToString(), reRasc.SubType);
            }
            y++;
            if (y > 9)
            {
              break;
            }
          }
        }

        y = 1;
        if (reRass.SurCharges != null)
        {
          // Surcharges follow the accessorial pattern with the RSSC field prefix.
          foreach (UpsService.RateWebService.ChargesType reRass1 in reRass.SurCharges)
          {
            if (reRass1.Code != null)
            {
              adsOut.FieldputString("RSSCCO" + y.ToString(), reRass1.Code);
            }
            if (reRass1.Description != null)
            {
              adsOut.FieldputString("RSSCDE" + y.ToString(), reRass1.Description);
            }
            adsOut.FieldputString("RSSCCC" + y.ToString(), reRass1.CurrencyCode);
            adsOut.FieldputString("RSSCMC" + y.ToString(), reRass1.MonetaryValue);
            if (reRass1.SubType != null)
            {
              adsOut.FieldputString("RSSCST" + y.ToString(), reRass1.SubType);
            }
            y++;
            if (y > 9)
            {
              break;
            }
          }
        }
        // All seven FRS values are written together whenever the FRS data element is present.
        if (reRass.FRSShipmentData != null)
        {
          adsOut.FieldputString("RSFRTCGC", reRass.FRSShipmentData.TransportationCharges.GrossCharge.CurrencyCode);
          adsOut.FieldputString("RSFRTCGM", reRass.FRSShipmentData.TransportationCharges.GrossCharge.MonetaryValue);
          adsOut.FieldputString("RSFRTCDC", reRass.FRSShipmentData.TransportationCharges.DiscountAmount.CurrencyCode);
          adsOut.FieldputString("RSFRTCDM", reRass.FRSShipmentData.TransportationCharges.DiscountAmount.MonetaryValue);
          adsOut.FieldputString("RSFRTCDP", reRass.FRSShipmentData.TransportationCharges.DiscountPercentage);
          adsOut.FieldputString("RSFRTCNC", reRass.FRSShipmentData.TransportationCharges.NetCharge.CurrencyCode);
          adsOut.FieldputString("RSFRTCNM", reRass.FRSShipmentData.TransportationCharges.NetCharge.MonetaryValue);

        }
        if(reRass.ServiceOptionsCharges!=null)
        {
          adsOut.FieldputString("RSSOCC", reRass.ServiceOptionsCharges.CurrencyCode);
          adsOut.FieldputString("RSSOMV", reRass.ServiceOptionsCharges.MonetaryValue);
        }
        if (reRass.TotalCharges != null)
        {
          adsOut.FieldputString("RSTCCCO", reRass.TotalCharges.CurrencyCode);
          adsOut.FieldputString("RSTCMVA", reRass.TotalCharges.MonetaryValue);
        }

        // Negotiated charges repeat the structure of the published charges with RSNC field
        // prefixes, and each part is null-tested separately.
        if (reRass.NegotiatedRateCharges != null)
        {
          if (reRass.NegotiatedRateCharges.TransportationCharges != null)
          {
            adsOut.FieldputString("RSNCTCCC", reRass.NegotiatedRateCharges.TransportationCharges.CurrencyCode);
            adsOut.FieldputString("RSNCTCMV", reRass.NegotiatedRateCharges.TransportationCharges.MonetaryValue);
          }

          y = 1;
          if (reRass.NegotiatedRateCharges.AccessorialCharges != null)
          {
            foreach (UpsService.RateWebService.ChargesType reRasn in reRass.NegotiatedRateCharges.AccessorialCharges)
            {
              if (reRasn.Code != null)
              {
                adsOut.FieldputString("RSNCACCO" + y.ToString(), reRasn.Code);
              }
              if (reRasn.Description != null)
              {
                adsOut.FieldputString("RSNCACDE" + y.ToString(), reRasn.Description);
              }
              adsOut.FieldputString("RSNCACCC" + y.ToString(), reRasn.CurrencyCode);
              adsOut.FieldputString("RSNCACMV" + y.ToString(), reRasn.MonetaryValue);
              if (reRasn.SubType != null)
              {
                adsOut.FieldputString("RSNCACST" + y.ToString(), reRasn.SubType);
              }
              y++;
              if (y > 9)
              {
                break;
              }
            }
          }

          y = 1;
          // The Length test adds nothing to the behaviour, since a foreach over an empty array
          // already writes no fields.
          if (reRass.NegotiatedRateCharges.SurCharges != null && reRass.NegotiatedRateCharges.SurCharges.Length > 0)
          {
            foreach (UpsService.RateWebService.ChargesType reRasn1 in reRass.NegotiatedRateCharges.SurCharges)
            {
              if (reRasn1.Code != null)
              {
                adsOut.FieldputString("RSNCSCCO" + y.ToString(), reRasn1.Code);
              }
              if (reRasn1.Description != null)
              {
                adsOut.FieldputString("RSNCSCDE" + y.ToString(), reRasn1.Description);
              }
              adsOut.FieldputString("RSNCSCCC" + y.ToString(), reRasn1.CurrencyCode);
              adsOut.FieldputString("RSNCSCMV" + y.ToString(), reRasn1.MonetaryValue);
              if (reRasn1.SubType != null)
              {
                adsOut.FieldputString("RSNCSCST" + y.ToString(), reRasn1.SubType);
              }
              y++;
              if (y > 9)
              {
                break;
              }
            }
          }

          if (reRass.NegotiatedRateCharges.TotalCharge != null)
          {
            adsOut.FieldputString("RSNCTOCC", reRass.NegotiatedRateCharges.TotalCharge.CurrencyCode);
            adsOut.FieldputString("RSNCTOMV", reRass.NegotiatedRateCharges.TotalCharge.MonetaryValue);
          }
        }
        // Days in transit and delivery-by time are each optional.
        if (reRass.GuaranteedDelivery != null)
        {
          if (reRass.GuaranteedDelivery.BusinessDaysInTransit != null)
          {
            adsOut.FieldputString("RSGDBD", reRass.GuaranteedDelivery.BusinessDaysInTransit);
          }
          if (reRass.GuaranteedDelivery.DeliveryByTime != null)
          {
            adsOut.FieldputString("RSGDDB", reRass.GuaranteedDelivery.DeliveryByTime);
          }
        }
        y = 1;
        // y is the 1-based package number and x the 1-based accessorial number within that
        // package, capped at three. Field names join both digits, so the third accessorial of the
        // second package goes to RSRPACCO23. Because y stays at most 9 and x at most 3, each name
        // ends in exactly two digits.
        foreach(UpsService.RateWebService.RatedPackageType reRasp in reRass.RatedPackage)
        {
          if (reRasp.Accessorial != null)
          {
            // x restarts for every package, so each package can store up to three accessorials.
            int x = 1;
            foreach (UpsService.RateWebService.AccessorialType reRaspA in reRasp.Accessorial)
            {
              adsOut.FieldputString("RSRPACCO" + y.ToString() + x.ToString(), reRaspA.Code);
              if (reRaspA.Description != null)
              {
                adsOut.FieldputString("RSRPACDE" + y.ToString() + x.ToString(), reRaspA.Description);
              }
              x++;
              if (x > 3)
              {
                break;
              }
            }
          }
          if (reRasp.TransportationCharges != null)
          {
            adsOut.FieldputString("RSRPTCCC" + y.ToString(), reRasp.TransportationCharges.CurrencyCode);
            adsOut.FieldputString("RSRPTCDE" + y.ToString(), reRasp.TransportationCharges.MonetaryValue);
          }
          if (reRasp.ServiceOptionsCharges != null)
          {
            adsOut.FieldputString("RSRPSCCC" + y.ToString(), reRasp.ServiceOptionsCharges.CurrencyCode);
            adsOut.FieldputString("RSRPSCDE" + y.ToString(), reRasp.ServiceOptionsCharges.MonetaryValue);
          }
          if (reRasp.TotalCharges != null)
          {
            adsOut.FieldputString("RSRPTOCC" + y.ToString(), reRasp.TotalCharges.CurrencyCode);
            adsOut.FieldputString("RSRPTOMV" + y.ToString(), reRasp.TotalCharges.MonetaryValue);
          }
          if (reRasp.Weight != null)
          {
            adsOut.FieldputString("RSRPWE" + y.ToString(), reRasp.Weight);
          }
          if (reRasp.BillingWeight != null)
          {
            // Each billing weight member is null-tested on its own, so partial billing weights
            // still export what is present.
            if (reRasp.BillingWeight.UnitOfMeasurement.Code != null)
            {
              adsOut.FieldputString("RSRPBWUC" + y.ToString(), reRasp.BillingWeight.UnitOfMeasurement.Code);
            }
            if (reRasp.BillingWeight.UnitOfMeasurement.Description != null)
            {
              adsOut.FieldputString("RSRPBWUD" + y.ToString(), reRasp.BillingWeight.UnitOfMeasurement.Description);
            }
            if (reRasp.BillingWeight.Weight != null)
            {
              adsOut.FieldputString("RSRPBWW" + y.ToString(), reRasp.BillingWeight.Weight);
            }
          }
          // Packages after the ninth are not written.
          y++;
          if (y > 9)
          {
            break;
          }
        }

      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        // For a SOAP fault the fault detail text is stored rather than the exception message,
        // since the detail holds the service's error description; a fault without detail stores
        // its message.
        new ErrorHandler(ex, uebergabePfad);
        // The error record is a fresh record, and ERRMESS is the only field written to it.
        adsOut.Append();
        adsOut.FieldputString("ERRMESS", ex.Detail != null ? ex.Detail.InnerText : ex.Message);
      }
      catch (Exception ex)
      {
        // This handler must stay after the SoapException handler, because C# rejects a catch
        // clause already covered by an earlier one. It receives every other failure in the try
        // block, such as a network error or a null element dereferenced in the response, and
        // stores only the exception message.
        new ErrorHandler(ex, uebergabePfad);
        adsOut.Append();
        adsOut.FieldputString("ERRMESS", ex.Message);
      }

      // Reached after a successful export or after either handler has run. The export table is
      // closed first, then the import table.
      adsOut.Close();

      adsIm.Close();
      // The connection is closed after both tables, because both were opened on it.
      adsCon.Close();
      // The splash window closes last, so it stays visible for the whole run.
      splashFenster.Close();
    }
  }
}
