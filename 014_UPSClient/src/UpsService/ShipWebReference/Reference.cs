// Client proxy of the UPS ship web service (Ship v1.0, international forms IF v1.0), with the types and members the Ship class uses.
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace UpsService.ShipWebReference {

    /// <summary>
    /// Proxy that turns a ShipmentRequest object into a SOAP call and the reply back into a
    /// ShipmentResponse, using the inherited SoapHttpClientProtocol machinery. Nothing in this
    /// class sets the inherited Url, so a caller must set Url, and any timeout or credentials it
    /// needs, on an instance before calling ProcessShipment.
    /// </summary>
    [WebServiceBinding(Name = "ShipBinding", Namespace = "http://www.ups.com/WSDL/XOLTWS/Ship/v1.0")]
    public class ShipService : SoapHttpClientProtocol {
        /// <summary>
        /// Schema namespaces used by the XmlType, XmlRoot and XmlElement attributes below. They are
        /// const because attribute arguments must be compile-time constants, so a readonly field
        /// would not compile there. Ship is used on the shipment types, IF on the international
        /// form types, Common on the request and response blocks, and Upss on the security header.
        /// </summary>
        internal const string Ship = "http://www.ups.com/XMLSchema/XOLTWS/Ship/v1.0";
        /// <summary>
        /// XML elements are matched by local name plus namespace. If one of these values is
        /// changed, every element tied to it changes namespace. On deserialization the serializer
        /// ignores elements it does not recognise, so a mismatch shows up as null properties rather
        /// than as an error.
        /// </summary>
        internal const string IF = "http://www.ups.com/XMLSchema/XOLTWS/IF/v1.0";
        internal const string Common = "http://www.ups.com/XMLSchema/XOLTWS/Common/v1.0";
        internal const string Upss = "http://www.ups.com/XMLSchema/XOLTWS/UPSS/v1.0";

        /// <summary>
        /// Security header for each call. The SoapHeader attribute on ProcessShipment names this
        /// member by string, and the framework reads it through reflection each time the method
        /// runs. A caller therefore assigns it on the proxy instance before invoking, and a renamed
        /// member breaks the header binding.
        /// </summary>
        public UPSSecurity UPSSecurityValue;

        /// <summary>
        /// Literal use with Bare parameters makes the ShipmentRequest object the single root
        /// element of the SOAP body, with no wrapper named after the method. That is why the
        /// parameter and the return value carry explicit XmlElement names in the Ship namespace.
        /// The header binding uses the default In direction, so UPSSecurityValue is written into
        /// the outgoing request only. Because the member is named in a string, renaming it without
        /// updating the string fails at run time, not at compile time.
        /// </summary>
        [SoapHeader("UPSSecurityValue")]
        [SoapDocumentMethod("http://onlinetools.ups.com/webservices/ShipBinding/v1.0", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ShipmentResponse", Namespace = Ship)]
        public ShipmentResponse ProcessShipment([XmlElement(Namespace = Ship)] ShipmentRequest ShipmentRequest) {
            // Invoke looks up this method's metadata by the name passed, so the string must match
            // the method name exactly. It serializes the argument, posts the envelope to Url and
            // returns an object array whose element 0 is the deserialized return value. A SOAP
            // fault in the reply is thrown here as a SoapException, so the caller gets an
            // exception instead of a ShipmentResponse.
            return (ShipmentResponse)Invoke("ProcessShipment", new object[] { ShipmentRequest })[0];
        }
    }

    /// <summary>
    /// Request header block that ShipmentRequest.Request holds. The XmlType namespace names only
    /// the schema type; the namespace of the element itself is set on the member that uses the
    /// type.
    /// </summary>
    [XmlType(Namespace = ShipService.Common)]
    public class RequestType {
        /// <summary>
        /// XmlElement on an array writes one RequestOption element per item, with no wrapper
        /// element. For example, a two-item array becomes two sibling RequestOption elements. A
        /// null or empty array writes none, and an empty-string item writes an empty element.
        /// </summary>
        [XmlElement("RequestOption")]
        public string[] RequestOption { get; set; }
        public TransactionReferenceType TransactionReference { get; set; }
    }

    /// <summary>
    /// Shared by RequestType and ResponseType, so the value sent in a request and the one read from
    /// a reply have the same shape.
    /// </summary>
    [XmlType(Namespace = ShipService.Common)]
    public class TransactionReferenceType {
        public string CustomerContext { get; set; }
    }

    [XmlType(Namespace = ShipService.Common)]
    public class ResponseType {
        /// <summary>
        /// On deserialization, an absent element leaves its property null. ResponseStatus and
        /// TransactionReference therefore need null checks before they are read.
        /// </summary>
        public CodeDescriptionType ResponseStatus { get; set; }
        /// <summary>
        /// Each Alert element in the reply becomes one array item. When no Alert element arrives,
        /// the array stays null rather than empty, so check for null before iterating.
        /// </summary>
        [XmlElement("Alert")]
        public CodeDescriptionType[] Alert { get; set; }
        public TransactionReferenceType TransactionReference { get; set; }
    }

    /// <summary>
    /// Plain code and description pair, used for ResponseStatus and for each Alert.
    /// </summary>
    [XmlType(Namespace = ShipService.Common)]
    public class CodeDescriptionType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Security header type. Deriving from SoapHeader is what lets the proxy bind UPSSecurityValue
    /// as a header. AnonymousType with XmlRoot in the Upss namespace places the header element and
    /// its children in that namespace.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = ShipService.Upss)]
    [XmlRoot(Namespace = ShipService.Upss, IsNullable = false)]
    public class UPSSecurity : SoapHeader {
        /// <summary>
        /// The two tokens are separate children, and a null token is left out of the header
        /// entirely.
        /// </summary>
        public UPSSecurityUsernameToken UsernameToken { get; set; }
        public UPSSecurityServiceAccessToken ServiceAccessToken { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = ShipService.Upss)]
    public class UPSSecurityUsernameToken {
        /// <summary>
        /// Written verbatim as element text. The serializer only escapes XML special characters
        /// such as &amp; and &lt;.
        /// </summary>
        public string Username { get; set; }
        public string Password { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = ShipService.Upss)]
    public class UPSSecurityServiceAccessToken {
        public string AccessLicenseNumber { get; set; }
    }

    /// <summary>
    /// Root element of the SOAP body for ProcessShipment. Its members are written as child elements
    /// in declaration order. A null member is omitted, so only the parts a caller fills are sent.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = ShipService.Ship)]
    [XmlRoot(Namespace = ShipService.Ship, IsNullable = false)]
    public class ShipmentRequest {
        /// <summary>
        /// A member element takes the namespace of its containing type unless told otherwise. This
        /// override puts Request in Common, while Shipment and the other members stay in Ship.
        /// Removing it would move the Request element into Ship, and it would then no longer match
        /// the expected name.
        /// </summary>
        [XmlElement(Namespace = ShipService.Common)]
        public RequestType Request { get; set; }
        public ShipmentType Shipment { get; set; }
        public LabelSpecificationType LabelSpecification { get; set; }
        public ReceiptSpecificationType ReceiptSpecification { get; set; }
    }

    /// <summary>
    /// Shipment body. Every scalar here, counts and flags included, is a string, so the caller
    /// controls the exact text. For example, NumOfPiecesInShipment = "2" is sent as the text 2, and
    /// no numeric check happens on this side.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class ShipmentType {
        public string Description { get; set; }
        public ReturnServiceType ReturnService { get; set; }
        /// <summary>
        /// For indicator strings, the serializer omits the element when the value is null and
        /// writes it for any string value. An empty string "" gives an empty element, so null and
        /// "" produce different XML. The same applies to every Indicator property below.
        /// </summary>
        public string DocumentsOnlyIndicator { get; set; }
        public ShipperType Shipper { get; set; }
        public ShipToType ShipTo { get; set; }
        public ShipFromType ShipFrom { get; set; }
        public PaymentInfoType PaymentInformation { get; set; }
        public FRSPaymentInfoType FRSPaymentInformation { get; set; }
        public string GoodsNotInFreeCirculationIndicator { get; set; }
        public RateInfoType ShipmentRatingOptions { get; set; }
        public string MovementReferenceNumber { get; set; }
        /// <summary>
        /// Shipment-level references repeat as sibling ReferenceNumber elements. PackageType has
        /// its own array of the same type for per-package references.
        /// </summary>
        [XmlElement("ReferenceNumber")]
        public ReferenceNumberType[] ReferenceNumber { get; set; }
        public ServiceType Service { get; set; }
        /// <summary>
        /// Amount and currency are both strings. A value such as "10.5" is sent exactly as typed,
        /// so the caller handles number formatting and the decimal separator.
        /// </summary>
        public CurrencyMonetaryType InvoiceLineTotal { get; set; }
        public string NumOfPiecesInShipment { get; set; }
        public string ItemizedChargesRequestedIndicator { get; set; }
        public string MILabelCN22Indicator { get; set; }
        public string SubClassification { get; set; }
        public string CostCenter { get; set; }
        public string PackageID { get; set; }
        /// <summary>
        /// Options block of an anonymous schema type in the Ship namespace. Its InternationalForms
        /// member switches its own children to the IF namespace.
        /// </summary>
        public ShipmentTypeShipmentServiceOptions ShipmentServiceOptions { get; set; }
        /// <summary>
        /// Packages are written as repeated Package elements, in array order.
        /// </summary>
        [XmlElement("Package")]
        public PackageType[] Package { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class ReturnServiceType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// ShipperType, ShipToType and ShipFromType overlap but are not identical. Only ShipperType has
    /// ShipperNumber, only ShipToType has LocationID and a ShipToAddressType address, and
    /// ShipFromType has no EMailAddress. A party object therefore cannot be reused across these
    /// roles without copying fields.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class ShipperType {
        public string Name { get; set; }
        public string AttentionName { get; set; }
        public string CompanyDisplayableName { get; set; }
        public string TaxIdentificationNumber { get; set; }
        public ShipPhoneType Phone { get; set; }
        public string ShipperNumber { get; set; }
        public string FaxNumber { get; set; }
        public string EMailAddress { get; set; }
        public ShipAddressType Address { get; set; }
    }

    /// <summary>
    /// Phone type in the Ship namespace. It is a different type from the IF-namespace PhoneType
    /// even though the members match, so the two are not interchangeable.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class ShipPhoneType {
        public string Number { get; set; }
        public string Extension { get; set; }
    }

    /// <summary>
    /// Address for the shipper and ship-from parties. AddressLine repeats as sibling elements, one
    /// per array item, in array order.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class ShipAddressType {
        [XmlElement("AddressLine")]
        public string[] AddressLine { get; set; }
        public string City { get; set; }
        public string StateProvinceCode { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class ShipToType {
        public string Name { get; set; }
        public string AttentionName { get; set; }
        public string CompanyDisplayableName { get; set; }
        public string TaxIdentificationNumber { get; set; }
        public ShipPhoneType Phone { get; set; }
        public string FaxNumber { get; set; }
        public string EMailAddress { get; set; }
        public ShipToAddressType Address { get; set; }
        public string LocationID { get; set; }
    }

    /// <summary>
    /// Ship-to address. It matches ShipAddressType except for ResidentialAddressIndicator, so the
    /// two types cannot be assigned to each other.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class ShipToAddressType {
        [XmlElement("AddressLine")]
        public string[] AddressLine { get; set; }
        public string City { get; set; }
        public string StateProvinceCode { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
        public string ResidentialAddressIndicator { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class ShipFromType {
        public string Name { get; set; }
        public string AttentionName { get; set; }
        public string CompanyDisplayableName { get; set; }
        public string TaxIdentificationNumber { get; set; }
        public ShipPhoneType Phone { get; set; }
        public string FaxNumber { get; set; }
        public ShipAddressType Address { get; set; }
    }

    /// <summary>
    /// ShipmentCharge repeats, one element per item. Within each item, the serializer writes
    /// whichever of BillShipper, BillReceiver and BillThirdParty are non-null, together with its
    /// Type string.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class PaymentInfoType {
        [XmlElement("ShipmentCharge")]
        public ShipmentChargeType[] ShipmentCharge { get; set; }
        public string SplitDutyVATIndicator { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class ShipmentChargeType {
        public string Type { get; set; }
        public BillShipperType BillShipper { get; set; }
        public BillReceiverType BillReceiver { get; set; }
        public BillThirdPartyChargeType BillThirdParty { get; set; }
        public string ConsigneeBilledIndicator { get; set; }
    }

    /// <summary>
    /// Either or both of AccountNumber and CreditCard may be set, and the serializer writes
    /// whichever are non-null.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class BillShipperType {
        public string AccountNumber { get; set; }
        public CreditCardType CreditCard { get; set; }
    }

    /// <summary>
    /// All card fields, the expiration date included, are strings sent as typed. No format is
    /// checked on this side.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class CreditCardType {
        public string Type { get; set; }
        public string Number { get; set; }
        public string ExpirationDate { get; set; }
        public string SecurityCode { get; set; }
        public CreditCardAddressType Address { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class CreditCardAddressType {
        [XmlElement("AddressLine")]
        public string[] AddressLine { get; set; }
        public string City { get; set; }
        public string StateProvinceCode { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    /// <summary>
    /// The receiver address carries only a postal code, while AccountAddressType, used for
    /// third-party billing and FRS payment, also has a country code.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class BillReceiverType {
        public string AccountNumber { get; set; }
        public BillReceiverAddressType Address { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class BillReceiverAddressType {
        public string PostalCode { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class BillThirdPartyChargeType {
        public string AccountNumber { get; set; }
        public AccountAddressType Address { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class AccountAddressType {
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    /// <summary>
    /// Payment block separate from PaymentInformation. It reuses AccountAddressType and takes a
    /// code/description pair through PaymentType.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class FRSPaymentInfoType {
        public PaymentType Type { get; set; }
        public string AccountNumber { get; set; }
        public AccountAddressType Address { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class PaymentType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Rating options follow the same indicator rule: null omits the element, and any string writes
    /// it.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class RateInfoType {
        public string NegotiatedRatesIndicator { get; set; }
        public string FRSShipmentIndicator { get; set; }
        public string RateChartIndicator { get; set; }
    }

    /// <summary>
    /// Each ReferenceNumber element holds BarCodeIndicator, Code and Value as child elements; a
    /// null member is omitted.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class ReferenceNumberType {
        public string BarCodeIndicator { get; set; }
        public string Code { get; set; }
        public string Value { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class ServiceType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class CurrencyMonetaryType {
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    /// <summary>
    /// Anonymous schema type, so the class name never appears in the XML; only the
    /// ShipmentServiceOptions element name of the owning member is written.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = ShipService.Ship)]
    public class ShipmentTypeShipmentServiceOptions {
        public string SaturdayDeliveryIndicator { get; set; }
        public CODType COD { get; set; }
        /// <summary>
        /// Notification and PreAlertNotification are flat arrays, written as one element per item
        /// with no wrapper.
        /// </summary>
        [XmlElement("Notification")]
        public NotificationType[] Notification { get; set; }
        public LabelDeliveryType LabelDelivery { get; set; }
        /// <summary>
        /// The InternationalForms element name is in the Ship namespace because it is a member of
        /// this type. Its children, however, are written in IF because InternationalFormType is
        /// declared there.
        /// </summary>
        public InternationalFormType InternationalForms { get; set; }
        public DeliveryConfirmationType DeliveryConfirmation { get; set; }
        public string ReturnOfDocumentIndicator { get; set; }
        public string ImportControlIndicator { get; set; }
        public LabelMethodType LabelMethod { get; set; }
        public string CommercialInvoiceRemovalIndicator { get; set; }
        public string UPScarbonneutralIndicator { get; set; }
        [XmlElement("PreAlertNotification")]
        public PreAlertNotificationType[] PreAlertNotification { get; set; }
        public string ExchangeForwardIndicator { get; set; }
        public string HoldForPickupIndicator { get; set; }
        public string DropoffAtUPSFacilityIndicator { get; set; }
        public string LiftGateForPickUpIndicator { get; set; }
        public string LiftGateForDeliveryIndicator { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class CODType {
        public string CODFundsCode { get; set; }
        public CurrencyMonetaryType CODAmount { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class NotificationType {
        public string NotificationCode { get; set; }
        public EmailDetailsType EMail { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class EmailDetailsType {
        [XmlElement("EMailAddress")]
        public string[] EMailAddress { get; set; }
        public string UndeliverableEMailAddress { get; set; }
        public string FromEMailAddress { get; set; }
        public string FromName { get; set; }
        public string Memo { get; set; }
        public string Subject { get; set; }
        public string SubjectCode { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class LabelDeliveryType {
        public EmailDetailsType EMail { get; set; }
        public string LabelLinksIndicator { get; set; }
    }

    /// <summary>
    /// International forms data. FormType and Product repeat as flat sibling elements.
    /// UserCreatedForm, and the XmlArrayItem arrays on the product and Premium Care types, are each
    /// wrapped in an element named after their property.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class InternationalFormType {
        [XmlElement("FormType")]
        public string[] FormType { get; set; }
        public CN22FormType CN22Form { get; set; }
        /// <summary>
        /// XmlArrayItem gives a wrapper element. A two-item array becomes one UserCreatedForm
        /// element containing two DocumentID elements. A null array omits the wrapper, while an
        /// empty array writes an empty wrapper.
        /// </summary>
        [XmlArrayItem("DocumentID", IsNullable = false)]
        public string[] UserCreatedForm { get; set; }
        public string AdditionalDocumentIndicator { get; set; }
        public UPSPremiumCareFormType UPSPremiumCareForm { get; set; }
        public string FormGroupIdName { get; set; }
        public string SEDFilingOption { get; set; }
        public ContactType Contacts { get; set; }
        [XmlElement("Product")]
        public ProductType[] Product { get; set; }
        public string InvoiceNumber { get; set; }
        /// <summary>
        /// Dates are plain strings in whatever format the caller supplies. Nothing here converts or
        /// checks them.
        /// </summary>
        public string InvoiceDate { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public string TermsOfShipment { get; set; }
        public string ReasonForExport { get; set; }
        public string Comments { get; set; }
        public string DeclarationStatement { get; set; }
        /// <summary>
        /// IFChargesType carries no currency of its own. The only currency field on this form is
        /// CurrencyCode, further down.
        /// </summary>
        public IFChargesType Discount { get; set; }
        public IFChargesType FreightCharges { get; set; }
        public IFChargesType InsuranceCharges { get; set; }
        public OtherChargesType OtherCharges { get; set; }
        public string CurrencyCode { get; set; }
        public BlanketPeriodType BlanketPeriod { get; set; }
        public string ExportDate { get; set; }
        public string ExportingCarrier { get; set; }
        public string CarrierID { get; set; }
        public string InBondCode { get; set; }
        public string EntryNumber { get; set; }
        public string PointOfOrigin { get; set; }
        public string ModeOfTransport { get; set; }
        public string PortOfExport { get; set; }
        public string PortOfUnloading { get; set; }
        public string LoadingPier { get; set; }
        public string PartiesToTransaction { get; set; }
        public string RoutedExportTransactionIndicator { get; set; }
        public string ContainerizedIndicator { get; set; }
        public LicenseType License { get; set; }
        public string ECCNNumber { get; set; }
        public string OverridePaperlessIndicator { get; set; }
        public string ShipperMemo { get; set; }
    }

    /// <summary>
    /// CN22 label settings. CN22Content repeats as flat sibling elements, one per content line.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class CN22FormType {
        public string LabelSize { get; set; }
        public string PrintsPerPage { get; set; }
        public string LabelPrintType { get; set; }
        public string CN22Type { get; set; }
        public string CN22OtherDescription { get; set; }
        public string FoldHereText { get; set; }
        [XmlElement("CN22Content")]
        public CN22ContentType[] CN22Content { get; set; }
    }

    /// <summary>
    /// Weight uses the IF-namespace ProductWeightType rather than the Ship weight types, so its
    /// unit children are written in IF.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class CN22ContentType {
        public string CN22ContentQuantity { get; set; }
        public string CN22ContentDescription { get; set; }
        public ProductWeightType CN22ContentWeight { get; set; }
        public string CN22ContentTotalValue { get; set; }
        public string CN22ContentCurrencyCode { get; set; }
        public string CN22ContentCountryOfOrigin { get; set; }
        public string CN22ContentTariffNumber { get; set; }
    }

    /// <summary>
    /// Weight string paired with an IF-namespace unit. ProductType.ProductWeight uses it too.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class ProductWeightType {
        public UnitOfMeasurementType UnitOfMeasurement { get; set; }
        public string Weight { get; set; }
    }

    /// <summary>
    /// IF-namespace unit, used by the product weight, UnitType and ScheduleBType.
    /// ShipUnitOfMeasurementType is the Ship-namespace counterpart used by package dimensions and
    /// weights.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class UnitOfMeasurementType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class UPSPremiumCareFormType {
        public string ShipmentDate { get; set; }
        public string PageSize { get; set; }
        public string PrintType { get; set; }
        public string NumOfCopies { get; set; }
        [XmlArrayItem("Language", IsNullable = false)]
        public string[] LanguageForUPSPremiumCare { get; set; }
    }

    /// <summary>
    /// Each contact role has its own type, and a null role is simply left out of the Contacts
    /// element.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class ContactType {
        public ForwardAgentType ForwardAgent { get; set; }
        public UltimateConsigneeType UltimateConsignee { get; set; }
        public IntermediateConsigneeType IntermediateConsignee { get; set; }
        public ProducerType Producer { get; set; }
        public SoldToType SoldTo { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class ForwardAgentType {
        public string CompanyName { get; set; }
        public string TaxIdentificationNumber { get; set; }
        public AddressType Address { get; set; }
    }

    /// <summary>
    /// IF address. It differs from the Ship address types by an extra Town member. AddressLine
    /// again repeats as flat siblings.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class AddressType {
        [XmlElement("AddressLine")]
        public string[] AddressLine { get; set; }
        public string City { get; set; }
        public string StateProvinceCode { get; set; }
        public string Town { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class UltimateConsigneeType {
        public string CompanyName { get; set; }
        public AddressType Address { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class IntermediateConsigneeType {
        public string CompanyName { get; set; }
        public AddressType Address { get; set; }
    }

    /// <summary>
    /// ProducerType and SoldToType both have an Option string and use the IF-namespace PhoneType,
    /// not ShipPhoneType.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class ProducerType {
        public string Option { get; set; }
        public string CompanyName { get; set; }
        public string TaxIdentificationNumber { get; set; }
        public AddressType Address { get; set; }
        public string AttentionName { get; set; }
        public PhoneType Phone { get; set; }
        public string EMailAddress { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class PhoneType {
        public string Number { get; set; }
        public string Extension { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class SoldToType {
        public string Name { get; set; }
        public string AttentionName { get; set; }
        public string TaxIdentificationNumber { get; set; }
        public PhoneType Phone { get; set; }
        public string Option { get; set; }
        public AddressType Address { get; set; }
        public string EMailAddress { get; set; }
    }

    /// <summary>
    /// Product line for the forms. Description is a flat repeated element, so one product can carry
    /// several Description elements, one per array item.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class ProductType {
        [XmlElement("Description")]
        public string[] Description { get; set; }
        public UnitType Unit { get; set; }
        public string CommodityCode { get; set; }
        public string PartNumber { get; set; }
        public string OriginCountryCode { get; set; }
        public string NetCostCode { get; set; }
        public NetCostDateType NetCostDateRange { get; set; }
        public string PreferenceCriteria { get; set; }
        public string ProducerInfo { get; set; }
        public string MarksAndNumbers { get; set; }
        public string NumberOfPackagesPerCommodity { get; set; }
        public ProductWeightType ProductWeight { get; set; }
        public string VehicleID { get; set; }
        public ScheduleBType ScheduleB { get; set; }
        public string ExportType { get; set; }
        public string SEDTotalValue { get; set; }
        /// <summary>
        /// Wrapped array: the XML is one ExcludeFromForm element containing one FormType element
        /// per item.
        /// </summary>
        [XmlArrayItem("FormType", IsNullable = false)]
        public string[] ExcludeFromForm { get; set; }
        /// <summary>
        /// Wrapped array: the XML is one PackingListInfo element containing one PackageAssociated
        /// element per item, each with PackageNumber and ProductAmount.
        /// </summary>
        [XmlArrayItem("PackageAssociated", IsNullable = false)]
        public PackageAssociatedType[] PackingListInfo { get; set; }
    }

    /// <summary>
    /// Number, unit and Value are sent as typed, with no numeric conversion.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class UnitType {
        public string Number { get; set; }
        public UnitOfMeasurementType UnitOfMeasurement { get; set; }
        public string Value { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class NetCostDateType {
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class ScheduleBType {
        public string Number { get; set; }
        public string Quantity { get; set; }
        public UnitOfMeasurementType UnitOfMeasurement { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class PackageAssociatedType {
        public string PackageNumber { get; set; }
        public string ProductAmount { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class IFChargesType {
        public string MonetaryValue { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class OtherChargesType {
        public string MonetaryValue { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class BlanketPeriodType {
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
    }

    [XmlType(Namespace = ShipService.IF)]
    public class LicenseType {
        public string Number { get; set; }
        public string Date { get; set; }
        public string ExceptionCode { get; set; }
    }

    /// <summary>
    /// Lives in Ship and is used both at shipment level, in ShipmentServiceOptions, and per
    /// package, in PackageServiceOptions.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class DeliveryConfirmationType {
        public string DCISType { get; set; }
        public string DCISNumber { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class LabelMethodType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// A pre-alert can carry e-mail, voice and text channels plus a locale. Each is written only
    /// when non-null.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class PreAlertNotificationType {
        public PreAlertEMailMessageType EMailMessage { get; set; }
        public PreAlertVoiceMessageType VoiceMessage { get; set; }
        public PreAlertTextMessageType TextMessage { get; set; }
        public LocaleType Locale { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class PreAlertEMailMessageType {
        public string EMailAddress { get; set; }
        public string UndeliverableEMailAddress { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class PreAlertVoiceMessageType {
        public string PhoneNumber { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class PreAlertTextMessageType {
        public string PhoneNumber { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class LocaleType {
        public string Language { get; set; }
        public string Dialect { get; set; }
    }

    /// <summary>
    /// Package entry. Its ReferenceNumber array uses the same flat layout as the shipment-level
    /// one.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class PackageType {
        public string Description { get; set; }
        public PackagingType Packaging { get; set; }
        public DimensionsType Dimensions { get; set; }
        public PackageWeightType PackageWeight { get; set; }
        public string LargePackageIndicator { get; set; }
        [XmlElement("ReferenceNumber")]
        public ReferenceNumberType[] ReferenceNumber { get; set; }
        public string AdditionalHandlingIndicator { get; set; }
        public PackageServiceOptionsType PackageServiceOptions { get; set; }
        public CommodityType Commodity { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class PackagingType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// One unit applies to Length, Width and Height, and all three are strings sent as typed.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class DimensionsType {
        public ShipUnitOfMeasurementType UnitOfMeasurement { get; set; }
        public string Length { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class ShipUnitOfMeasurementType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class PackageWeightType {
        public ShipUnitOfMeasurementType UnitOfMeasurement { get; set; }
        public string Weight { get; set; }
    }

    /// <summary>
    /// Per-package options. COD here uses PSOCODType, a type separate from the shipment-level
    /// CODType though the members match.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class PackageServiceOptionsType {
        public DeliveryConfirmationType DeliveryConfirmation { get; set; }
        public PackageDeclaredValueType DeclaredValue { get; set; }
        public PSOCODType COD { get; set; }
        public VerbalConfirmationType VerbalConfirmation { get; set; }
        public string ShipperReleaseIndicator { get; set; }
        /// <summary>
        /// A single PSONotificationType, unlike the shipment-level Notification, which is an array.
        /// </summary>
        public PSONotificationType Notification { get; set; }
        public DryIceType DryIce { get; set; }
        public string UPSPremiumCareIndicator { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class PackageDeclaredValueType {
        public DeclaredValueType Type { get; set; }
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class DeclaredValueType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class PSOCODType {
        public string CODFundsCode { get; set; }
        public CurrencyMonetaryType CODAmount { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class VerbalConfirmationType {
        public ContactInfoType ContactInfo { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class ContactInfoType {
        public string Name { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class PSONotificationType {
        public string NotificationCode { get; set; }
        public EmailDetailsType EMail { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class DryIceType {
        public string RegulationSet { get; set; }
        /// <summary>
        /// Dry ice weight has its own type with a Ship-namespace unit, separate from PackageWeight.
        /// </summary>
        public DryIceWeightType DryIceWeight { get; set; }
        public string MedicalUseIndicator { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class DryIceWeightType {
        public ShipUnitOfMeasurementType UnitOfMeasurement { get; set; }
        public string Weight { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class CommodityType {
        public string FreightClass { get; set; }
        public NMFCType NMFC { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class NMFCType {
        public string PrimeCode { get; set; }
        public string SubCode { get; set; }
    }

    /// <summary>
    /// Label output settings. Instruction repeats as flat sibling elements.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class LabelSpecificationType {
        public LabelImageFormatType LabelImageFormat { get; set; }
        public string HTTPUserAgent { get; set; }
        public LabelStockSizeType LabelStockSize { get; set; }
        [XmlElement("Instruction")]
        public InstructionCodeDescriptionType[] Instruction { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class LabelImageFormatType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class LabelStockSizeType {
        public string Height { get; set; }
        public string Width { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class InstructionCodeDescriptionType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class ReceiptSpecificationType {
        public ReceiptImageFormatType ImageFormat { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class ReceiptImageFormatType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Root element returned in the SOAP body. The return attribute on ProcessShipment maps this
    /// element name and namespace onto the class, so a reply root in another namespace would not
    /// deserialize into it.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = ShipService.Ship)]
    [XmlRoot(Namespace = ShipService.Ship, IsNullable = false)]
    public class ShipmentResponse {
        /// <summary>
        /// Same override as on the request: the Response element is in Common, not in Ship.
        /// </summary>
        [XmlElement(Namespace = ShipService.Common)]
        public ResponseType Response { get; set; }
        public ShipmentResultsType ShipmentResults { get; set; }
    }

    /// <summary>
    /// Results of a processed shipment. Any member can be null when the reply omits it.
    /// PackageResults and ControlLogReceipt are flat arrays that stay null, not empty, when absent.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class ShipmentResultsType {
        public ShipmentChargesType ShipmentCharges { get; set; }
        public NegotiatedRateChargesType NegotiatedRateCharges { get; set; }
        public FRSShipmentDataType FRSShipmentData { get; set; }
        public BillingWeightType BillingWeight { get; set; }
        public string ShipmentIdentificationNumber { get; set; }
        [XmlElement("PackageResults")]
        public PackageResultsType[] PackageResults { get; set; }
        [XmlElement("ControlLogReceipt")]
        public ImageType[] ControlLogReceipt { get; set; }
        public FormType Form { get; set; }
        public SCReportType CODTurnInPage { get; set; }
        public HighValueReportType HighValueReport { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class ShipmentChargesType {
        /// <summary>
        /// Charges are strings. MonetaryValue holds the reply text as received, so the caller has
        /// to parse it before summing charges.
        /// </summary>
        public string RateChart { get; set; }
        public ShipChargeType TransportationCharges { get; set; }
        [XmlElement("AccessorialCharges")]
        public ShipChargeType[] AccessorialCharges { get; set; }
        [XmlElement("SurCharges")]
        public ShipChargeType[] SurCharges { get; set; }
        public ShipChargeType ServiceOptionsCharges { get; set; }
        public ShipChargeType TotalCharges { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class ShipChargeType {
        public string Code { get; set; }
        public string Description { get; set; }
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
        public string SubType { get; set; }
    }

    /// <summary>
    /// This type uses TotalCharge, singular, where ShipmentChargesType uses TotalCharges. The
    /// property names set the element names, so renaming either one to match the other would stop
    /// that element from deserializing.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class NegotiatedRateChargesType {
        [XmlElement("AccessorialCharges")]
        public ShipChargeType[] AccessorialCharges { get; set; }
        [XmlElement("SurCharges")]
        public ShipChargeType[] SurCharges { get; set; }
        public ShipChargeType TransportationCharges { get; set; }
        public ShipChargeType TotalCharge { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class FRSShipmentDataType {
        public TransportationChargeType TransportationCharges { get; set; }
    }

    /// <summary>
    /// Gross, discount and net charges nest as ShipChargeType, and DiscountPercentage is a bare
    /// string.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class TransportationChargeType {
        public ShipChargeType GrossCharge { get; set; }
        public ShipChargeType DiscountAmount { get; set; }
        public string DiscountPercentage { get; set; }
        public ShipChargeType NetCharge { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class BillingWeightType {
        public BillingUnitOfMeasurementType UnitOfMeasurement { get; set; }
        public string Weight { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class BillingUnitOfMeasurementType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// One entry per package result, each with its own tracking number, label, receipt and form.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class PackageResultsType {
        public string TrackingNumber { get; set; }
        [XmlElement("Accessorial")]
        public AccessorialType[] Accessorial { get; set; }
        public ShipChargeType ServiceOptionsCharges { get; set; }
        public LabelType ShippingLabel { get; set; }
        public ReceiptType ShippingReceipt { get; set; }
        public FormType Form { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class AccessorialType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Derives from ImageType, so the serializer writes the inherited ImageFormat and GraphicImage
    /// elements before InternationalSignatureGraphicImage and PDF417.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class LabelType : ImageType {
        public string InternationalSignatureGraphicImage { get; set; }
        public string PDF417 { get; set; }
    }

    /// <summary>
    /// GraphicImage keeps the element's text as a string. Nothing here decodes it to bytes, so
    /// callers convert it before using it as an image.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class ImageType {
        public ImageFormatType ImageFormat { get; set; }
        public string GraphicImage { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class ImageFormatType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Same members as ImageType but no inheritance, so a ReceiptType cannot be passed where an
    /// ImageType is expected.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class ReceiptType {
        public ImageFormatType ImageFormat { get; set; }
        public string GraphicImage { get; set; }
    }

    /// <summary>
    /// Form results use the IF namespace even though they sit under Ship-namespace results. The
    /// Form element name is in Ship, and its children are in IF.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class FormType {
        public string Code { get; set; }
        public string Description { get; set; }
        public FormImageType Image { get; set; }
        public string FormGroupId { get; set; }
        public string FormGroupIdName { get; set; }
    }

    /// <summary>
    /// Its ImageFormat uses ImageFormatType1, not ImageFormatType, so its Code and Description are
    /// read in the IF namespace.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class FormImageType {
        public ImageFormatType1 ImageFormat { get; set; }
        public string GraphicImage { get; set; }
    }

    /// <summary>
    /// SCReportType and HighValueReportType each wrap a single ImageType.
    /// </summary>
    [XmlType(Namespace = ShipService.Ship)]
    public class SCReportType {
        public ImageType Image { get; set; }
    }

    [XmlType(Namespace = ShipService.Ship)]
    public class HighValueReportType {
        public ImageType Image { get; set; }
    }

    /// <summary>
    /// Repeats ImageFormatType's members in the IF namespace. Swapping the two types would move
    /// Code and Description into a different namespace in the XML, and they would then no longer
    /// deserialize.
    /// </summary>
    [XmlType(Namespace = ShipService.IF)]
    public class ImageFormatType1 {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
