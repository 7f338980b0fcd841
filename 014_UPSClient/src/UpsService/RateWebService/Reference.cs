// Client proxy of the UPS rating web service (Rate v1.1), with the types and members the class Rate.RateServ uses.
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace UpsService.RateWebService {

    /// <summary>
    /// Has a single operation, ProcessRate. Callers set Url and UPSSecurityValue, then send one
    /// RateRequest.
    /// </summary>
    [WebServiceBinding(Name = "RateBinding", Namespace = "http://www.ups.com/WSDL/XOLTWS/Rate/v1.1")]
    public class RateService : SoapHttpClientProtocol {
        /// <summary>
        /// Rate holds the request, the response and most types. Common holds the shared request,
        /// response and status parts, and Upss holds the security header.
        /// </summary>
        internal const string Rate = "http://www.ups.com/XMLSchema/XOLTWS/Rate/v1.1";
        internal const string Common = "http://www.ups.com/XMLSchema/XOLTWS/Common/v1.0";
        internal const string Upss = "http://www.ups.com/XMLSchema/XOLTWS/UPSS/v1.0";

        /// <summary>
        /// Written as the SOAP header of every ProcessRate call through the matching SoapHeader
        /// name, so set it before calling.
        /// </summary>
        public UPSSecurity UPSSecurityValue;

        /// <summary>
        /// Bare style sends RateRequest as the body element in the Rate namespace. The reply is
        /// read from a RateResponse element in that namespace.
        /// </summary>
        [SoapHeader("UPSSecurityValue")]
        [SoapDocumentMethod("http://onlinetools.ups.com/webservices/RateBinding/v1.1", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("RateResponse", Namespace = Rate)]
        public RateResponse ProcessRate([XmlElement(Namespace = Rate)] RateRequest RateRequest) {
            // Element 0 of Invoke's results is the RateResponse. A SOAP fault reply is raised as a
            // SoapException instead of being returned.
            return (RateResponse)Invoke("ProcessRate", new object[] { RateRequest })[0];
        }
    }

    // Header with the access licence and the user, in every request.
    [XmlType(AnonymousType = true, Namespace = RateService.Upss)]
    [XmlRoot(Namespace = RateService.Upss, IsNullable = false)]
    public class UPSSecurity : SoapHeader {
        public UPSSecurityUsernameToken UsernameToken { get; set; }
        public UPSSecurityServiceAccessToken ServiceAccessToken { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = RateService.Upss)]
    public class UPSSecurityUsernameToken {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Declared inline in the header schema, so it has no XML type name.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = RateService.Upss)]
    public class UPSSecurityServiceAccessToken {
        public string AccessLicenseNumber { get; set; }
    }

    // Common parts
    [XmlType(Namespace = RateService.Common)]
    public class RequestType {
        /// <summary>
        /// Each string is one RequestOption element, written in array order.
        /// </summary>
        [XmlElement("RequestOption")]
        public string[] RequestOption { get; set; }
        public TransactionReferenceType TransactionReference { get; set; }
    }

    [XmlType(Namespace = RateService.Common)]
    public class TransactionReferenceType {
        public string CustomerContext { get; set; }
    }

    [XmlType(Namespace = RateService.Common)]
    public class ResponseType {
        /// <summary>
        /// Status and alerts use the Common-namespace CodeDescriptionType1, not the Rate-namespace
        /// CodeDescriptionType.
        /// </summary>
        public CodeDescriptionType1 ResponseStatus { get; set; }
        [XmlElement("Alert")]
        public CodeDescriptionType1[] Alert { get; set; }
        public TransactionReferenceType TransactionReference { get; set; }
    }

    // The common schema's code and description (status and alerts); the rating schema has its own below.
    [XmlType("CodeDescriptionType", Namespace = RateService.Common)]
    public class CodeDescriptionType1 {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    // Request
    [XmlType(AnonymousType = true, Namespace = RateService.Rate)]
    [XmlRoot(Namespace = RateService.Rate, IsNullable = false)]
    public class RateRequest {
        /// <summary>
        /// Request goes into the Common namespace; the other members stay in Rate.
        /// </summary>
        [XmlElement(Namespace = RateService.Common)]
        public RequestType Request { get; set; }
        /// <summary>
        /// Each is a Code/Description pair, and is left out while null.
        /// </summary>
        public CodeDescriptionType PickupType { get; set; }
        public CodeDescriptionType CustomerClassification { get; set; }
        /// <summary>
        /// Holds the parties, packages and options. Without it, no Shipment element is sent.
        /// </summary>
        public ShipmentType Shipment { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class CodeDescriptionType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class ShipmentType {
        /// <summary>
        /// ShipTo uses ShipToAddressType, which has the same members as AddressType but is a
        /// distinct class, so values must be copied across.
        /// </summary>
        public ShipperType Shipper { get; set; }
        public ShipToType ShipTo { get; set; }
        public ShipFromType ShipFrom { get; set; }
        public AlternateDeliveryAddressType AlternateDeliveryAddress { get; set; }
        /// <summary>
        /// Repeated ShipmentIndicationType elements, one per array item.
        /// </summary>
        [XmlElement("ShipmentIndicationType")]
        public IndicationType[] ShipmentIndicationType { get; set; }
        public FRSPaymentInfoType FRSPaymentInformation { get; set; }
        public CodeDescriptionType Service { get; set; }
        /// <summary>
        /// A count kept as text, e.g. "2".
        /// </summary>
        public string NumOfPieces { get; set; }
        [XmlElement("Package")]
        public PackageType[] Package { get; set; }
        public ShipmentServiceOptionsType ShipmentServiceOptions { get; set; }
        public ShipmentRatingOptionsType ShipmentRatingOptions { get; set; }
        public InvoiceLineTotalType InvoiceLineTotal { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class ShipperType {
        public string Name { get; set; }
        public string ShipperNumber { get; set; }
        /// <summary>
        /// Shipper and ShipFrom both use AddressType, so one instance can be set on both.
        /// </summary>
        public AddressType Address { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class AddressType {
        [XmlElement("AddressLine")]
        public string[] AddressLine { get; set; }
        public string City { get; set; }
        public string StateProvinceCode { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class ShipToType {
        public string Name { get; set; }
        public ShipToAddressType Address { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class ShipToAddressType {
        [XmlElement("AddressLine")]
        public string[] AddressLine { get; set; }
        public string City { get; set; }
        public string StateProvinceCode { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class ShipFromType {
        public string Name { get; set; }
        public AddressType Address { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class AlternateDeliveryAddressType {
        public string Name { get; set; }
        public ADRType Address { get; set; }
    }

    /// <summary>
    /// Same members as AddressType, but a separate schema type used for the alternate delivery
    /// address.
    /// </summary>
    [XmlType(Namespace = RateService.Rate)]
    public class ADRType {
        [XmlElement("AddressLine")]
        public string[] AddressLine { get; set; }
        public string City { get; set; }
        public string StateProvinceCode { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class IndicationType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class FRSPaymentInfoType {
        /// <summary>
        /// Type is a code pair, and Address carries only a postal code and a country.
        /// </summary>
        public CodeDescriptionType Type { get; set; }
        public string AccountNumber { get; set; }
        public PayerAddressType Address { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class PayerAddressType {
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    // Packages
    [XmlType(Namespace = RateService.Rate)]
    public class PackageType {
        /// <summary>
        /// Packaging, size, weight and options of one package. Members left null are omitted.
        /// </summary>
        public CodeDescriptionType PackagingType { get; set; }
        public DimensionsType Dimensions { get; set; }
        public PackageWeightType PackageWeight { get; set; }
        public CommodityType Commodity { get; set; }
        public string LargePackageIndicator { get; set; }
        public PackageServiceOptionsType PackageServiceOptions { get; set; }
        public string AdditionalHandlingIndicator { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class DimensionsType {
        /// <summary>
        /// The unit is a Code/Description pair, and Length, Width and Height are numbers in text
        /// form.
        /// </summary>
        public CodeDescriptionType UnitOfMeasurement { get; set; }
        public string Length { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class PackageWeightType {
        public CodeDescriptionType UnitOfMeasurement { get; set; }
        /// <summary>
        /// Weight is text, e.g. "5.5", in the unit given by UnitOfMeasurement.
        /// </summary>
        public string Weight { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class CommodityType {
        /// <summary>
        /// FreightClass and the NMFC codes are plain text passed through unchanged.
        /// </summary>
        public string FreightClass { get; set; }
        public NMFCCommodityType NMFC { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class NMFCCommodityType {
        public string PrimeCode { get; set; }
        public string SubCode { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class PackageServiceOptionsType {
        /// <summary>
        /// Package-level options. CODType and DeliveryConfirmationType are also used by the
        /// shipment-level options.
        /// </summary>
        public DeliveryConfirmationType DeliveryConfirmation { get; set; }
        public CODType COD { get; set; }
        public InsuredValueType DeclaredValue { get; set; }
        public ShipperDeclaredValueType ShipperDeclaredValue { get; set; }
        public InsuranceType Insurance { get; set; }
        public string UPSPremiumCareIndicator { get; set; }
        public DryIceType DryIce { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class DeliveryConfirmationType {
        public string DCISType { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class CODType {
        public string CODFundsCode { get; set; }
        /// <summary>
        /// CODAmount pairs a currency with an amount held as text.
        /// </summary>
        public CODAmountType CODAmount { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class CODAmountType {
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class InsuredValueType {
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    /// <summary>
    /// Same members as InsuredValueType, but a separate class, so one can't be assigned to the
    /// other.
    /// </summary>
    [XmlType(Namespace = RateService.Rate)]
    public class ShipperDeclaredValueType {
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class InsuranceType {
        /// <summary>
        /// Each insurance option is its own currency-and-amount pair. Only the ones that are set
        /// are sent.
        /// </summary>
        public InsuranceValueType BasicFlexibleParcelIndicator { get; set; }
        public InsuranceValueType ExtendedFlexibleParcelIndicator { get; set; }
        public InsuranceValueType TimeInTransitFlexibleParcelIndicator { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class InsuranceValueType {
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class DryIceType {
        public string RegulationSet { get; set; }
        public DryIceWeightType DryIceWeight { get; set; }
        /// <summary>
        /// Both are strings written when not null.
        /// </summary>
        public string MedicalUseIndicator { get; set; }
        public string AuditRequired { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class DryIceWeightType {
        public CodeDescriptionType UnitOfMeasurement { get; set; }
        public string Weight { get; set; }
    }

    // Shipment options
    [XmlType(Namespace = RateService.Rate)]
    public class ShipmentServiceOptionsType {
        /// <summary>
        /// Shipment-level options. Indicator strings follow the same rule: null leaves the element
        /// out, and a set value writes it.
        /// </summary>
        public string SaturdayPickupIndicator { get; set; }
        public string SaturdayDeliveryIndicator { get; set; }
        public OnCallPickupType OnCallPickup { get; set; }
        /// <summary>
        /// The same CODType as at package level, placed here on the shipment as a whole.
        /// </summary>
        public CODType COD { get; set; }
        public DeliveryConfirmationType DeliveryConfirmation { get; set; }
        public string ReturnOfDocumentIndicator { get; set; }
        public string UPScarbonneutralIndicator { get; set; }
        public string CertificateOfOriginIndicator { get; set; }
        public PickupOptionsType PickupOptions { get; set; }
        public DeliveryOptionsType DeliveryOptions { get; set; }
        public RestrictedArticlesType RestrictedArticles { get; set; }
        public string ShipperExportDeclarationIndicator { get; set; }
        public string CommercialInvoiceRemovalIndicator { get; set; }
        public ImportControlType ImportControl { get; set; }
        public ReturnServiceType ReturnService { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class OnCallPickupType {
        /// <summary>
        /// Schedule holds the pickup day and the method as text.
        /// </summary>
        public ScheduleType Schedule { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class ScheduleType {
        public string PickupDay { get; set; }
        public string Method { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class PickupOptionsType {
        public string LiftGateAtPickupIndicator { get; set; }
        public string HoldForPickupIndicator { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class DeliveryOptionsType {
        public string LiftGateAtDeliveryIndicator { get; set; }
        public string DropOffAtUPSFacilityIndicator { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class RestrictedArticlesType {
        public string AlcoholicBeveragesIndicator { get; set; }
        public string DiagnosticSpecimensIndicator { get; set; }
        public string PerishablesIndicator { get; set; }
        public string PlantsIndicator { get; set; }
        public string SeedsIndicator { get; set; }
        public string SpecialExceptionsIndicator { get; set; }
        public string TobaccoIndicator { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class ImportControlType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class ReturnServiceType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class ShipmentRatingOptionsType {
        /// <summary>
        /// Each indicator is sent only when not null.
        /// </summary>
        public string NegotiatedRatesIndicator { get; set; }
        public string FRSShipmentIndicator { get; set; }
        public string RateChartIndicator { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class InvoiceLineTotalType {
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    // Response
    [XmlType(AnonymousType = true, Namespace = RateService.Rate)]
    [XmlRoot(Namespace = RateService.Rate, IsNullable = false)]
    public class RateResponse {
        /// <summary>
        /// Response sits in the Common namespace, and its ResponseStatus and Alert hold the status
        /// and the notices.
        /// </summary>
        [XmlElement(Namespace = RateService.Common)]
        public ResponseType Response { get; set; }
        /// <summary>
        /// One array item per RatedShipment element, kept in document order.
        /// </summary>
        [XmlElement("RatedShipment")]
        public RatedShipmentType[] RatedShipment { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class RatedShipmentType {
        public CodeDescriptionType Service { get; set; }
        public string RateChart { get; set; }
        [XmlElement("RatedShipmentAlert")]
        public RatedShipmentInfoType[] RatedShipmentAlert { get; set; }
        public BillingWeightType BillingWeight { get; set; }
        /// <summary>
        /// TransportationCharges, ServiceOptionsCharges and TotalCharges are single values, while
        /// AccessorialCharges and SurCharges may repeat.
        /// </summary>
        public ChargesType TransportationCharges { get; set; }
        [XmlElement("AccessorialCharges")]
        public ChargesType[] AccessorialCharges { get; set; }
        [XmlElement("SurCharges")]
        public ChargesType[] SurCharges { get; set; }
        public FRSShipmentType FRSShipmentData { get; set; }
        public ChargesType ServiceOptionsCharges { get; set; }
        public ChargesType TotalCharges { get; set; }
        /// <summary>
        /// Uses TotalChargeType, which splits the total into its own transportation, accessorial
        /// and surcharge parts.
        /// </summary>
        public TotalChargeType NegotiatedRateCharges { get; set; }
        public GuaranteedDeliveryType GuaranteedDelivery { get; set; }
        [XmlElement("RatedPackage")]
        public RatedPackageType[] RatedPackage { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class RatedShipmentInfoType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class BillingWeightType {
        public CodeDescriptionType UnitOfMeasurement { get; set; }
        public string Weight { get; set; }
    }

    /// <summary>
    /// Every amount is a string as sent; a MonetaryValue of "12.50" stays text, and converting it
    /// is the caller's task.
    /// </summary>
    [XmlType(Namespace = RateService.Rate)]
    public class ChargesType {
        public string Code { get; set; }
        public string Description { get; set; }
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
        public string SubType { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class FRSShipmentType {
        public TransportationChargesType TransportationCharges { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class TransportationChargesType {
        /// <summary>
        /// DiscountPercentage is text too. Nothing here checks that GrossCharge, DiscountAmount and
        /// NetCharge add up.
        /// </summary>
        public ChargesType GrossCharge { get; set; }
        public ChargesType DiscountAmount { get; set; }
        public string DiscountPercentage { get; set; }
        public ChargesType NetCharge { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class TotalChargeType {
        public ChargesType TransportationCharges { get; set; }
        [XmlElement("AccessorialCharges")]
        public ChargesType[] AccessorialCharges { get; set; }
        [XmlElement("SurCharges")]
        public ChargesType[] SurCharges { get; set; }
        /// <summary>
        /// TotalCharge is read from the reply, not computed from the parts above.
        /// </summary>
        public ChargesType TotalCharge { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class GuaranteedDeliveryType {
        /// <summary>
        /// Transit days and delivery time are kept as text.
        /// </summary>
        public string BusinessDaysInTransit { get; set; }
        public string DeliveryByTime { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class RatedPackageType {
        [XmlElement("Accessorial")]
        public AccessorialType[] Accessorial { get; set; }
        public ChargesType TransportationCharges { get; set; }
        public ChargesType ServiceOptionsCharges { get; set; }
        public ChargesType TotalCharges { get; set; }
        /// <summary>
        /// Weight is a plain string, while BillingWeight carries its unit in UnitOfMeasurement.
        /// </summary>
        public string Weight { get; set; }
        public BillingWeightType BillingWeight { get; set; }
    }

    [XmlType(Namespace = RateService.Rate)]
    public class AccessorialType {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
