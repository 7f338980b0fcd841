/*
 * Sends a rate quote request to a SOAP service and reads back the priced reply, using classes that
 * XmlSerializer maps to and from the request and response XML. A caller builds a RateRequest
 * around a RequestedShipment tree of parties, packages, payment, customs and special-service
 * details. It passes that request to RateService.getRates and reads RateReplyDetails with their
 * shipment charges and surcharges. Every type repeats the same namespace literal on its
 * attributes, so changing the namespace means editing each one. Value-type members paired with an
 * ignored Specified flag are sent only when that flag is true, and reply elements without a
 * matching property are skipped when reading.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace FedexRateService
{
    /// <summary>
    /// Client of the rate web service (rate v28, document/literal): only the call and the types the
    /// rate program uses.
    /// </summary>
    [WebServiceBinding(Name = "RateServiceSoapBinding", Namespace = "http://fedex.com/ws/rate/v28")]
    public class RateService : SoapHttpClientProtocol
    {
        /// <summary>
        /// The first argument becomes the SOAPAction header. Bare style places the request element
        /// directly in the SOAP body, with no wrapper element named after the method.
        /// </summary>
        [SoapDocumentMethod("http://fedex.com/ws/rate/v28/getRates", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("RateReply", Namespace = "http://fedex.com/ws/rate/v28")]
        public RateReply getRates([XmlElement(Namespace = "http://fedex.com/ws/rate/v28")] RateRequest RateRequest)
        {
            // Invoke serializes the request, posts it to the inherited Url property and
            // deserializes the body. A SOAP fault throws SoapException and a transport failure
            // throws WebException, so neither comes back as a reply.
            object[] results = Invoke("getRates", new object[] { RateRequest });
            // With bare style the reply has a single part, the RateReply element, at index 0.
            return (RateReply)results[0];
        }
    }

    /// <summary>
    /// Members are written in declaration order. Null members, for example an unset
    /// RequestedShipment, are omitted from the XML.
    /// </summary>
    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class RateRequest
    {
        public WebAuthenticationDetail WebAuthenticationDetail { get; set; }
        public ClientDetail ClientDetail { get; set; }
        public TransactionDetail TransactionDetail { get; set; }
        public VersionId Version { get; set; }
        public RequestedShipment RequestedShipment { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class WebAuthenticationDetail
    {
        public WebAuthenticationCredential UserCredential { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class WebAuthenticationCredential
    {
        public string Key { get; set; }
        public string Password { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class ClientDetail
    {
        public string AccountNumber { get; set; }
        public string MeterNumber { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class TransactionDetail
    {
        public string CustomerTransactionId { get; set; }
    }

    /// <summary>
    /// The schema's fixed version values, set by the constructor.
    /// </summary>
    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class VersionId
    {
        /// <summary>
        /// This constructor runs for every instance, including those XmlSerializer creates while
        /// reading, so an incoming VersionId missing an element keeps the value set here. Major
        /// matches the version suffix of the namespace string.
        /// </summary>
        public VersionId()
        {
            ServiceId = "crs";
            Major = 28;
            Intermediate = 0;
            Minor = 0;
        }

        public string ServiceId { get; set; }
        public int Major { get; set; }
        public int Intermediate { get; set; }
        public int Minor { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class RequestedShipment
    {
        /// <summary>
        /// ShipTimestamp has no DataType, so it is written as a full dateTime including the time of
        /// day. It is sent only when ShipTimestampSpecified is true.
        /// </summary>
        public DateTime ShipTimestamp { get; set; }
        [XmlIgnore]
        public bool ShipTimestampSpecified { get; set; }
        /// <summary>
        /// DropoffType is written only when DropoffTypeSpecified is true; without the flag, a value
        /// set here is silently left out.
        /// </summary>
        public DropoffType DropoffType { get; set; }
        [XmlIgnore]
        public bool DropoffTypeSpecified { get; set; }
        /// <summary>
        /// ServiceType and PackagingType are plain strings, so the client performs no enum check
        /// and sends whatever text is set.
        /// </summary>
        public string ServiceType { get; set; }
        public string PackagingType { get; set; }
        public Weight TotalWeight { get; set; }
        public Money TotalInsuredValue { get; set; }
        public Party Shipper { get; set; }
        public Party Recipient { get; set; }
        public Payment ShippingChargesPayment { get; set; }
        public ShipmentSpecialServicesRequested SpecialServicesRequested { get; set; }
        public ExpressFreightDetail ExpressFreightDetail { get; set; }
        public CustomsClearanceDetail CustomsClearanceDetail { get; set; }
        public LabelSpecification LabelSpecification { get; set; }
        /// <summary>
        /// Each entry becomes its own RateRequestTypes element holding the member name, for example
        /// LIST.
        /// </summary>
        [XmlElement("RateRequestTypes")]
        public RateRequestType[] RateRequestTypes { get; set; }
        /// <summary>
        /// PackageCount is text sent as given; nothing here compares it with the number of
        /// RequestedPackageLineItems entries.
        /// </summary>
        public string PackageCount { get; set; }
        [XmlElement("RequestedPackageLineItems")]
        public RequestedPackageLineItem[] RequestedPackageLineItems { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class Weight
    {
        public WeightUnits Units { get; set; }
        [XmlIgnore]
        public bool UnitsSpecified { get; set; }
        /// <summary>
        /// Value is sent only when ValueSpecified is true. Setting Value to 2.5 without the flag
        /// leaves the element out, so the Weight carries only Units, and that only if
        /// UnitsSpecified is set.
        /// </summary>
        public decimal Value { get; set; }
        [XmlIgnore]
        public bool ValueSpecified { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class Money
    {
        public string Currency { get; set; }
        /// <summary>
        /// Currency is written whenever it is non-null, but Amount only when AmountSpecified is
        /// true. A Money with Amount 10 and no flag therefore goes out with a currency and no
        /// amount.
        /// </summary>
        public decimal Amount { get; set; }
        [XmlIgnore]
        public bool AmountSpecified { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class Party
    {
        public string AccountNumber { get; set; }
        public Contact Contact { get; set; }
        public Address Address { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class Contact
    {
        public string PersonName { get; set; }
        public string Title { get; set; }
        public string CompanyName { get; set; }
        public string PhoneNumber { get; set; }
        public string FaxNumber { get; set; }
        public string EMailAddress { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class Address
    {
        [XmlElement("StreetLines")]
        public string[] StreetLines { get; set; }
        public string City { get; set; }
        public string StateOrProvinceCode { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class Payment
    {
        /// <summary>
        /// PaymentType is written only with PaymentTypeSpecified true; SENDER is its only member
        /// and its default.
        /// </summary>
        public PaymentType PaymentType { get; set; }
        [XmlIgnore]
        public bool PaymentTypeSpecified { get; set; }
        public Payor Payor { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class Payor
    {
        public Party ResponsibleParty { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class ShipmentSpecialServicesRequested
    {
        /// <summary>
        /// Special service codes are plain strings, written as one SpecialServiceTypes element per
        /// entry in array order.
        /// </summary>
        [XmlElement("SpecialServiceTypes")]
        public string[] SpecialServiceTypes { get; set; }
        public ShipmentEventNotificationDetail EventNotificationDetail { get; set; }
        public ShipmentDryIceDetail ShipmentDryIceDetail { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class ShipmentEventNotificationDetail
    {
        public string PersonalMessage { get; set; }
        [XmlElement("EventNotifications")]
        public ShipmentEventNotificationSpecification[] EventNotifications { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class ShipmentEventNotificationSpecification
    {
        /// <summary>
        /// Role is written only when RoleSpecified is true.
        /// </summary>
        public ShipmentNotificationRoleType Role { get; set; }
        [XmlIgnore]
        public bool RoleSpecified { get; set; }
        /// <summary>
        /// A null Events array sends no Events elements; each entry is written under its member
        /// name.
        /// </summary>
        [XmlElement("Events")]
        public NotificationEventType[] Events { get; set; }
        public NotificationDetail NotificationDetail { get; set; }
        public ShipmentNotificationFormatSpecification FormatSpecification { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class NotificationDetail
    {
        /// <summary>
        /// NotificationType has no Specified flag, so it is always written whenever a
        /// NotificationDetail is present; EMAIL is its only member.
        /// </summary>
        public NotificationType NotificationType { get; set; }
        public EMailDetail EmailDetail { get; set; }
        public Localization Localization { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class EMailDetail
    {
        public string EmailAddress { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class Localization
    {
        public string LanguageCode { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class ShipmentNotificationFormatSpecification
    {
        public NotificationFormatType Type { get; set; }
        [XmlIgnore]
        public bool TypeSpecified { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class ShipmentDryIceDetail
    {
        public string PackageCount { get; set; }
        public Weight TotalWeight { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class ExpressFreightDetail
    {
        public string ShippersLoadAndCount { get; set; }
        public string BookingConfirmationNumber { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class CustomsClearanceDetail
    {
        public Payment DutiesPayment { get; set; }
        public InternationalDocumentContentType DocumentContent { get; set; }
        [XmlIgnore]
        public bool DocumentContentSpecified { get; set; }
        public Money CustomsValue { get; set; }
        [XmlElement("Commodities")]
        public Commodity[] Commodities { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class Commodity
    {
        public string Name { get; set; }
        public string NumberOfPieces { get; set; }
        public string Description { get; set; }
        public string CountryOfManufacture { get; set; }
        public string HarmonizedCode { get; set; }
        public Weight Weight { get; set; }
        /// <summary>
        /// Quantity is a decimal written only when QuantitySpecified is true. NumberOfPieces and
        /// QuantityUnits are text and are sent as given.
        /// </summary>
        public decimal Quantity { get; set; }
        [XmlIgnore]
        public bool QuantitySpecified { get; set; }
        public string QuantityUnits { get; set; }
        public Money UnitPrice { get; set; }
        public Money CustomsValue { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class LabelSpecification
    {
        /// <summary>
        /// Both label settings are written only when their own Specified flag is true, so each one
        /// can be sent without the other.
        /// </summary>
        public LabelFormatType LabelFormatType { get; set; }
        [XmlIgnore]
        public bool LabelFormatTypeSpecified { get; set; }
        public LabelStockType LabelStockType { get; set; }
        [XmlIgnore]
        public bool LabelStockTypeSpecified { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class RequestedPackageLineItem
    {
        /// <summary>
        /// Sequence and group counts are text, sent as given without parsing.
        /// </summary>
        public string SequenceNumber { get; set; }
        public string GroupPackageCount { get; set; }
        public Money InsuredValue { get; set; }
        public Weight Weight { get; set; }
        public Dimensions Dimensions { get; set; }
        public string ItemDescription { get; set; }
        [XmlElement("CustomerReferences")]
        public CustomerReference[] CustomerReferences { get; set; }
        public PackageSpecialServicesRequested SpecialServicesRequested { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class Dimensions
    {
        public string Length { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
        public LinearUnits Units { get; set; }
        [XmlIgnore]
        public bool UnitsSpecified { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class CustomerReference
    {
        public CustomerReferenceType CustomerReferenceType { get; set; }
        [XmlIgnore]
        public bool CustomerReferenceTypeSpecified { get; set; }
        public string Value { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class PackageSpecialServicesRequested
    {
        [XmlElement("SpecialServiceTypes")]
        public string[] SpecialServiceTypes { get; set; }
        public DangerousGoodsDetail DangerousGoodsDetail { get; set; }
        public Weight DryIceWeight { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class DangerousGoodsDetail
    {
        public DangerousGoodsAccessibilityType Accessibility { get; set; }
        [XmlIgnore]
        public bool AccessibilitySpecified { get; set; }
        /// <summary>
        /// CargoAircraftOnly has no Specified flag, so every DangerousGoodsDetail sends it, as
        /// false unless it is set.
        /// </summary>
        public bool CargoAircraftOnly { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class RateReply
    {
        /// <summary>
        /// HighestSeverity has no Specified flag; a reply without it reads as ERROR, the first
        /// member.
        /// </summary>
        public NotificationSeverityType HighestSeverity { get; set; }
        [XmlElement("Notifications")]
        public Notification[] Notifications { get; set; }
        public TransactionDetail TransactionDetail { get; set; }
        [XmlElement("RateReplyDetails")]
        public RateReplyDetail[] RateReplyDetails { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class Notification
    {
        public NotificationSeverityType Severity { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Only Severity, Code and Message are kept; any other child elements of a notification are
        /// skipped during deserialization.
        /// </summary>
        public string Message { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class RateReplyDetail
    {
        public string ServiceType { get; set; }
        public ServiceDescription ServiceDescription { get; set; }
        [XmlElement("RatedShipmentDetails")]
        public RatedShipmentDetail[] RatedShipmentDetails { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class ServiceDescription
    {
        public string Code { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class RatedShipmentDetail
    {
        public ShipmentRateDetail ShipmentRateDetail { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class ShipmentRateDetail
    {
        /// <summary>
        /// RateType has no Specified flag, so a missing element reads as PAYOR_ACCOUNT_PACKAGE, the
        /// first member. The totals below belong to the rate basis it names.
        /// </summary>
        public ReturnedRateType RateType { get; set; }
        public Weight TotalBillingWeight { get; set; }
        public Money TotalBaseCharge { get; set; }
        public Money TotalFreightDiscounts { get; set; }
        public Money TotalNetFreight { get; set; }
        public Money TotalSurcharges { get; set; }
        public Money TotalNetFedExCharge { get; set; }
        /// <summary>
        /// Each Surcharges element becomes one Surcharge, in reply order. An unlisted SurchargeType
        /// in the reply makes deserialization throw, so new surcharge kinds need a member here.
        /// </summary>
        [XmlElement("Surcharges")]
        public Surcharge[] Surcharges { get; set; }
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public class Surcharge
    {
        public SurchargeType SurchargeType { get; set; }
        public Money Amount { get; set; }
    }

    /// <summary>
    /// Only these four names can be read. Any other severity text in a reply makes deserialization
    /// throw an InvalidOperationException.
    /// </summary>
    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum NotificationSeverityType
    {
        ERROR,
        NOTE,
        SUCCESS,
        WARNING,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum ReturnedRateType
    {
        PAYOR_ACCOUNT_PACKAGE,
        PAYOR_ACCOUNT_SHIPMENT,
        PAYOR_LIST_SHIPMENT,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum SurchargeType
    {
        ADDITIONAL_HANDLING,
        CLEARANCE_ENTRY_FEE,
        DRY_ICE,
        FUEL,
        INSURED_VALUE,
        PRIORITY_ALERT,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum WeightUnits
    {
        KG,
        LB,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum DropoffType
    {
        BUSINESS_SERVICE_CENTER,
        DROP_BOX,
        REGULAR_PICKUP,
        REQUEST_COURIER,
        STATION,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum PaymentType
    {
        SENDER,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum ShipmentNotificationRoleType
    {
        BROKER,
        OTHER,
        RECIPIENT,
        SHIPPER,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum NotificationEventType
    {
        ON_ESTIMATED_DELIVERY,
        ON_EXCEPTION,
        ON_SHIPMENT,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum NotificationType
    {
        EMAIL,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum NotificationFormatType
    {
        HTML,
        TEXT,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum InternationalDocumentContentType
    {
        DOCUMENTS_ONLY,
        NON_DOCUMENTS,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum LabelFormatType
    {
        COMMON2D,
        LABEL_DATA_ONLY,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum LabelStockType
    {
        PAPER_4X6,
        PAPER_4X8,
        PAPER_4X9,
        /// <summary>
        /// A C# identifier cannot contain a dot, so XmlEnum maps this member to the wire text
        /// PAPER_7X4.75. The same applies to every member below that carries XmlEnum, while
        /// unmarked members are sent under their own names.
        /// </summary>
        [XmlEnum("PAPER_7X4.75")]
        PAPER_7X475,
        [XmlEnum("PAPER_8.5X11_BOTTOM_HALF_LABEL")]
        PAPER_85X11_BOTTOM_HALF_LABEL,
        [XmlEnum("PAPER_8.5X11_TOP_HALF_LABEL")]
        PAPER_85X11_TOP_HALF_LABEL,
        STOCK_4X6,
        [XmlEnum("STOCK_4X6.75_LEADING_DOC_TAB")]
        STOCK_4X675_LEADING_DOC_TAB,
        [XmlEnum("STOCK_4X6.75_TRAILING_DOC_TAB")]
        STOCK_4X675_TRAILING_DOC_TAB,
        STOCK_4X8,
        STOCK_4X9_LEADING_DOC_TAB,
        STOCK_4X9_TRAILING_DOC_TAB,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum RateRequestType
    {
        LIST,
        NONE,
        PREFERRED,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum LinearUnits
    {
        CM,
        IN,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum CustomerReferenceType
    {
        CUSTOMER_REFERENCE,
    }

    [XmlType(Namespace = "http://fedex.com/ws/rate/v28")]
    public enum DangerousGoodsAccessibilityType
    {
        ACCESSIBLE,
        INACCESSIBLE,
    }
}
