/*
 * Defines a SOAP client for three operations: rating a shipment, creating a shipment and deleting
 * a booked pickup, plus the XML-serialized classes of each. Each method puts its parameters into
 * an object array in the order the body expects, calls Invoke, and casts the returned parts back
 * by position. Rating and shipping use parallel types, e.g. DropOffType2 for rating and
 * DropOffType for shipping, with the same members but not interchangeable, so values are converted
 * by name between them. Many optional value fields pair with an XmlIgnore'd Specified flag; the
 * serializer writes the field only when its flag is true and sets the flag when the element
 * arrives in a reply.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Microsoft.Web.Services3;

namespace DHLWebService
{
    /// <summary>
    /// Client of the rate book service: rates, creates shipments and cancels booked pickups.
    /// </summary>
    [WebServiceBinding(Name = "gblExpressRateBookBinding", Namespace = Ns + "providerServices/ShipmentHandlingServices")]
    public class gblExpressRateBook : WebServicesClientProtocol
    {
        /// <summary>
        /// Base namespace; the binding adds providerServices/ShipmentHandlingServices, and each
        /// request and response element adds its own message name.
        /// </summary>
        private const string Ns = "http://scxgxtt.phx-dc.dhl.com/euExpressRateBook/";
        /// <summary>
        /// Prefix of the SOAP actions; each method appends its operation name to it.
        /// </summary>
        private const string Action = "euExpressRateBook_providerServices_ShipmentHandlingServices_Binder_";

        /// <summary>
        /// Sent as a RateRequest element with ClientDetail, Request and RequestedShipment as
        /// children; the Provider child of RateResponse becomes the return value.
        /// </summary>
        [SoapDocumentMethod(Action + "getRateRequest", RequestElementName = "RateRequest", RequestNamespace = Ns + "RateMsgRequest", ResponseElementName = "RateResponse", ResponseNamespace = Ns + "RateMsgResponse")]
        [return: XmlElement("Provider")]
        public docTypeRef_ProviderType getRateRequest(docTypeRef_ClientDetailType3 ClientDetail, RequestType Request, docTypeRef_RequestedShipmentType2 RequestedShipment)
        {
            // Array order must follow the parameter order, since Invoke maps the elements to the
            // method's parameters by position.
            return (docTypeRef_ProviderType)Invoke("getRateRequest", new object[] { ClientDetail, Request, RequestedShipment })[0];
        }

        /// <summary>
        /// The ShipmentResponse children come back as ten out parameters and no return value; the
        /// casts below read them in their declaration order.
        /// </summary>
        [SoapDocumentMethod(Action + "createShipmentRequest", RequestElementName = "ShipmentRequest", RequestNamespace = Ns + "ShipmentMsgRequest", ResponseElementName = "ShipmentResponse", ResponseNamespace = Ns + "ShipmentMsgResponse")]
        public void createShipmentRequest(string MessageId, Request Request, docTypeRef_ClientDetailType2 ClientDetail, docTypeRef_RequestedShipmentType RequestedShipment,
            [XmlElement("Notification")] out docTypeRef_NotificationType2[] Notification, out docTypeRef_WarningType[] Warnings,
            [XmlArrayItem("PackageResult")] out docTypeRef_PackageResultType[] PackagesResult, [XmlElement("LabelImage")] out docTypeRef_LabelImageType[] LabelImage,
            out docTypeRef_Document[] Documents, out string ShipmentIdentificationNumber, out string DispatchConfirmationNumber, out string RequestArchiveDoc,
            out docTypeRef_TotalNet[] ShipmentCharges, out AdditionalInformation AdditionalInformation)
        {
            // results holds the out values by position, Notification at 0 through
            // AdditionalInformation at 9, so reordering the out parameters means reordering these
            // indexes too.
            object[] results = Invoke("createShipmentRequest", new object[] { MessageId, Request, ClientDetail, RequestedShipment });
            Notification = (docTypeRef_NotificationType2[])results[0];
            Warnings = (docTypeRef_WarningType[])results[1];
            PackagesResult = (docTypeRef_PackageResultType[])results[2];
            LabelImage = (docTypeRef_LabelImageType[])results[3];
            Documents = (docTypeRef_Document[])results[4];
            ShipmentIdentificationNumber = (string)results[5];
            DispatchConfirmationNumber = (string)results[6];
            RequestArchiveDoc = (string)results[7];
            ShipmentCharges = (docTypeRef_TotalNet[])results[8];
            AdditionalInformation = (AdditionalInformation)results[9];
        }

        [SoapDocumentMethod(Action + "deleteShipmentRequest", RequestElementName = "DeleteRequest", RequestNamespace = Ns + "DeleteShipmentRequest", ResponseElementName = "DeleteResponse", ResponseNamespace = Ns + "DeleteShipmentResponse")]
        [return: XmlElement("Response")]
        public ResponseType deleteShipmentRequest(docTypeRef_ClientDetailType ClientDetail, RequestType1 Request, [XmlElement(DataType = "date")] DateTime PickupDate, string PickupCountry,
            string DispatchConfirmationNumber, string RequestorName, string Reason, out docTypeRef_NotificationType Notification)
        {
            // Only the seven input parameters go into the array; the out parameter Notification is
            // not sent.
            object[] results = Invoke("deleteShipmentRequest", new object[] { ClientDetail, Request, PickupDate, PickupCountry, DispatchConfirmationNumber, RequestorName, Reason });
            // Invoke puts the return value first, so results[0] is the Response header and
            // results[1] the Notification out value.
            Notification = (docTypeRef_NotificationType)results[1];
            return (ResponseType)results[0];
        }
    }

    // Delete
    public class docTypeRef_ClientDetailType { }

    /// <summary>
    /// Header of the delete request; it carries only a message reference, unlike the Request type
    /// shared with tracking, which also has MessageTime.
    /// </summary>
    public class RequestType1
    {
        public ServiceHeaderType4 ServiceHeader { get; set; }
    }

    public class ServiceHeaderType4
    {
        public string MessageReference { get; set; }
    }

    public class docTypeRef_NotificationType
    {
        [XmlAttribute] public string code { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// ServiceInvocationID and MessageReference come back as plain strings.
    /// </summary>
    public class ResponseType
    {
        public ResponseServiceHeader ServiceHeader { get; set; }
    }

    public class ResponseServiceHeader
    {
        public string ServiceInvocationID { get; set; }
        public string MessageReference { get; set; }
    }

    // Rate
    public class docTypeRef_ClientDetailType3 { }

    /// <summary>
    /// Has no members, so the rate request's Request child is empty.
    /// </summary>
    public class RequestType { }

    public class docTypeRef_RequestedShipmentType2
    {
        public DropOffType2 DropOffType { get; set; }
        public NextBusinessDay2 NextBusinessDay { get; set; }
        /// <summary>
        /// NextBusinessDay is written only when this is true, so setting NextBusinessDay to Y while
        /// this stays false sends nothing.
        /// </summary>
        [XmlIgnore] public bool NextBusinessDaySpecified { get; set; }
        public docTypeRef_ShipType2 Ship { get; set; }
        public docTypeRef_PackagesType2 Packages { get; set; }
        /// <summary>
        /// A string, so the caller formats the timestamp text and the serializer writes it
        /// unchanged.
        /// </summary>
        public string ShipTimestamp { get; set; }
        public UnitOfMeasurement2 UnitOfMeasurement { get; set; }
        public Content2 Content { get; set; }
        [XmlIgnore] public bool ContentSpecified { get; set; }
        public PaymentInfo2 PaymentInfo { get; set; }
        [XmlIgnore] public bool PaymentInfoSpecified { get; set; }
        /// <summary>
        /// Account and Billing are separate elements; the billing block may carry its own shipper
        /// and billing account numbers.
        /// </summary>
        public string Account { get; set; }
        public Billing2 Billing { get; set; }
        /// <summary>
        /// Each entry is written as a Service element inside one SpecialServices wrapper.
        /// </summary>
        [XmlArrayItem("Service")] public Service2[] SpecialServices { get; set; }
    }

    public class docTypeRef_ShipType2
    {
        public docTypeRef_AddressType21 Shipper { get; set; }
        public docTypeRef_AddressType21 Recipient { get; set; }
    }

    /// <summary>
    /// Adds nothing, so rate-request addresses have the same street, city, postal and country
    /// fields as the shipment request's addresses.
    /// </summary>
    public class docTypeRef_AddressType21 : docTypeRef_AddressType { }

    public class docTypeRef_PackagesType2
    {
        /// <summary>
        /// XmlElement on an array writes each package as a repeated RequestedPackages element with
        /// no wrapper around them.
        /// </summary>
        [XmlElement("RequestedPackages")] public docTypeRef_RequestedPackagesType2[] RequestedPackages { get; set; }
    }

    public class docTypeRef_RequestedPackagesType2
    {
        /// <summary>
        /// The number attribute is written only while numberSpecified is true; with the default
        /// false it is left out even if number is 3.
        /// </summary>
        [XmlAttribute] public int number { get; set; }
        [XmlIgnore] public bool numberSpecified { get; set; }
        /// <summary>
        /// Weight here is an element holding a Value child, unlike the shipment request, where
        /// Weight is a bare decimal.
        /// </summary>
        public docTypeRef_WeightType Weight { get; set; }
        public docTypeRef_DimensionsType2 Dimensions { get; set; }
    }

    public class docTypeRef_WeightType
    {
        public decimal Value { get; set; }
    }

    /// <summary>
    /// Same Length, Width and Height fields as docTypeRef_DimensionsType.
    /// </summary>
    public class docTypeRef_DimensionsType2 : docTypeRef_DimensionsType { }

    public class Billing2
    {
        public string ShipperAccountNumber { get; set; }
        /// <summary>
        /// Enum member names are written as text, so S, R and T go over the wire unchanged.
        /// </summary>
        public ShipmentPaymentType2 ShippingPaymentType { get; set; }
        public string BillingAccountNumber { get; set; }
    }

    /// <summary>
    /// Same fields as Service, including the ServiceValueSpecified flag.
    /// </summary>
    public class Service2 : Service { }

    public class docTypeRef_ProviderType
    {
        /// <summary>
        /// Notifications and services arrive as repeated elements directly under Provider, each
        /// becoming one array entry.
        /// </summary>
        [XmlElement("Notification")] public docTypeRef_NotificationType2[] Notification { get; set; }
        [XmlElement("Service")] public docTypeRef_ServiceType[] Service { get; set; }
    }

    public class docTypeRef_ServiceType
    {
        /// <summary>
        /// Read from the type attribute of each Service element.
        /// </summary>
        [XmlAttribute] public string type { get; set; }
        [XmlElement("TotalNet")] public docTypeRef_TotalNet[] TotalNet { get; set; }
        [XmlElement("Charges")] public docTypeRef_ChargesType[] Charges { get; set; }
        /// <summary>
        /// When reading, DeliveryTimeSpecified becomes true only if DeliveryTime arrived; otherwise
        /// DeliveryTime stays DateTime.MinValue, so check the flag first.
        /// </summary>
        public DateTime DeliveryTime { get; set; }
        [XmlIgnore] public bool DeliveryTimeSpecified { get; set; }
        /// <summary>
        /// Same rule as DeliveryTime: without the element, CutoffTimeSpecified stays false and
        /// CutoffTime stays DateTime.MinValue.
        /// </summary>
        public DateTime CutoffTime { get; set; }
        [XmlIgnore] public bool CutoffTimeSpecified { get; set; }
        public NextBusinessDayInd2 NextBusinessDayInd { get; set; }
        [XmlIgnore] public bool NextBusinessDayIndSpecified { get; set; }
    }

    /// <summary>
    /// Also used for ShipmentCharges in the create-shipment reply.
    /// </summary>
    public class docTypeRef_TotalNet
    {
        public string Currency { get; set; }
        /// <summary>
        /// Amount is kept as text and not parsed here, so arithmetic needs an explicit parse.
        /// </summary>
        public string Amount { get; set; }
    }

    public class docTypeRef_ChargesType
    {
        public string Currency { get; set; }
        /// <summary>
        /// Each Charge element under Charges becomes one entry, with its type and amount as
        /// strings.
        /// </summary>
        [XmlElement("Charge")] public docTypeRef_ChargeType[] Charge { get; set; }
    }

    public class docTypeRef_ChargeType
    {
        public string ChargeType { get; set; }
        public string ChargeAmount { get; set; }
    }

    // Ship
    public class docTypeRef_ClientDetailType2 { }

    public class docTypeRef_RequestedShipmentType
    {
        public docTypeRef_ShipmentInfoType ShipmentInfo { get; set; }
        /// <summary>
        /// A string, written as the caller formats it, like ShipTimestamp in the rate request.
        /// </summary>
        public string ShipTimestamp { get; set; }
        public string PickupLocationCloseTime { get; set; }
        public string SpecialPickupInstruction { get; set; }
        /// <summary>
        /// PaymentInfo has no Specified flag here, so it is always written, CFR if never set, as
        /// CFR is the enum's first member.
        /// </summary>
        public PaymentInfo PaymentInfo { get; set; }
        public docTypeRef_InternationDetailType InternationalDetail { get; set; }
        public docTypeRef_ShipType Ship { get; set; }
        public docTypeRef_PackagesType Packages { get; set; }
        public docTypeRef_DangerousGoods DangerousGoods { get; set; }
    }

    public class docTypeRef_ShipmentInfoType
    {
        public DropOffType DropOffType { get; set; }
        public string ServiceType { get; set; }
        public string Account { get; set; }
        public Billing Billing { get; set; }
        [XmlArrayItem("Service")] public Service[] SpecialServices { get; set; }
        public string Currency { get; set; }
        public UnitOfMeasurement UnitOfMeasurement { get; set; }
        public string ShipmentIdentificationNumber { get; set; }
        /// <summary>
        /// Written only when PaperlessTradeEnabledSpecified is true, whether the value is true or
        /// false.
        /// </summary>
        public bool PaperlessTradeEnabled { get; set; }
        [XmlIgnore] public bool PaperlessTradeEnabledSpecified { get; set; }
        /// <summary>
        /// byte arrays are written as base64 text by the XML serializer.
        /// </summary>
        public byte[] PaperlessTradeImage { get; set; }
        public DocumentImages DocumentImages { get; set; }
        /// <summary>
        /// Written only when LabelTypeSpecified is true; otherwise the element is left out even
        /// though LabelType defaults to EPL.
        /// </summary>
        public LabelType LabelType { get; set; }
        [XmlIgnore] public bool LabelTypeSpecified { get; set; }
        public string LabelTemplate { get; set; }
        public LabelOptions LabelOptions { get; set; }
        public ShipmentReferences ShipmentReferences { get; set; }
    }

    public class Billing
    {
        public string ShipperAccountNumber { get; set; }
        public ShipmentPaymentType ShippingPaymentType { get; set; }
        public string BillingAccountNumber { get; set; }
        /// <summary>
        /// Present only in the shipment request's billing block; the rate request's Billing2 lacks
        /// it.
        /// </summary>
        public string DutyAndTaxPayerAccountNumber { get; set; }
    }

    public class Service
    {
        public string ServiceType { get; set; }
        /// <summary>
        /// ServiceValue is written only when ServiceValueSpecified is true, so a zero value can
        /// still be sent by setting the flag.
        /// </summary>
        public decimal ServiceValue { get; set; }
        [XmlIgnore] public bool ServiceValueSpecified { get; set; }
        public string CurrencyCode { get; set; }
    }

    public class DocumentImages
    {
        /// <summary>
        /// Each image is a repeated DocumentImage element with no extra wrapper.
        /// </summary>
        [XmlElement("DocumentImage")] public DocumentImagesDocumentImage[] DocumentImage { get; set; }
    }

    public class DocumentImagesDocumentImage
    {
        public DocumentImageType DocumentImageType { get; set; }
        [XmlIgnore] public bool DocumentImageTypeSpecified { get; set; }
        /// <summary>
        /// The inner DocumentImage bytes are sent as base64 text inside the element of the same
        /// name.
        /// </summary>
        public byte[] DocumentImage { get; set; }
        public DocumentImageFormat DocumentImageFormat { get; set; }
        [XmlIgnore] public bool DocumentImageFormatSpecified { get; set; }
    }

    public class LabelOptions
    {
        public LabelOptionsRequestWaybillDocument RequestWaybillDocument { get; set; }
        /// <summary>
        /// Written only when NumberOfWaybillDocumentCopiesSpecified is true.
        /// </summary>
        public LabelOptionsNumberOfWaybillDocumentCopies NumberOfWaybillDocumentCopies { get; set; }
        [XmlIgnore] public bool NumberOfWaybillDocumentCopiesSpecified { get; set; }
    }

    public class ShipmentReferences
    {
        /// <summary>
        /// References are written as repeated ShipmentReference elements directly inside
        /// ShipmentReferences.
        /// </summary>
        [XmlElement("ShipmentReference")] public ShipmentReferenceType[] ShipmentReference { get; set; }
    }

    public class ShipmentReferenceType
    {
        public string ShipmentReference { get; set; }
        /// <summary>
        /// Named ShipmentReferenceType1 because a C# member may not share its class's name; the XML
        /// element is still ShipmentReferenceType.
        /// </summary>
        [XmlElement("ShipmentReferenceType")] public string ShipmentReferenceType1 { get; set; }
    }

    public class docTypeRef_InternationDetailType
    {
        public docTypeRef_CommoditiesType Commodities { get; set; }
        public Content Content { get; set; }
        [XmlIgnore] public bool ContentSpecified { get; set; }
        public string ExportReference { get; set; }
        public ExportDeclaration ExportDeclaration { get; set; }
    }

    public class docTypeRef_CommoditiesType
    {
        public string Description { get; set; }
        /// <summary>
        /// Written only when CustomsValueSpecified is true.
        /// </summary>
        public decimal CustomsValue { get; set; }
        [XmlIgnore] public bool CustomsValueSpecified { get; set; }
    }

    public class ExportDeclaration
    {
        public string InvoiceNumber { get; set; }
        /// <summary>
        /// Sent as an xs:date only when InvoiceDateSpecified is true; any time of day is dropped.
        /// </summary>
        [XmlElement(DataType = "date")] public DateTime InvoiceDate { get; set; }
        [XmlIgnore] public bool InvoiceDateSpecified { get; set; }
        public ExportLineItems ExportLineItems { get; set; }
    }

    public class ExportLineItems
    {
        /// <summary>
        /// Each line item is a repeated ExportLineItem element under ExportLineItems.
        /// </summary>
        [XmlElement("ExportLineItem")] public ExportLineItemType[] ExportLineItem { get; set; }
    }

    public class ExportLineItemType
    {
        public string ItemNumber { get; set; }
        /// <summary>
        /// Quantity is text, while prices and weights are decimals written in XML number form.
        /// </summary>
        public string Quantity { get; set; }
        public QuantityUnitOfMeasurement QuantityUnitOfMeasurement { get; set; }
        public string ItemDescription { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal NetWeight { get; set; }
        public decimal GrossWeight { get; set; }
        public string CommodityCode { get; set; }
        /// <summary>
        /// Has no Specified flag, so it is always written and defaults to PAID, the enum's first
        /// member.
        /// </summary>
        public ExportLineItemTypeTaxesPaid TaxesPaid { get; set; }
        public string ManufacturingCountryCode { get; set; }
    }

    public class docTypeRef_ShipType
    {
        public docTypeRef_ContactInfoType Shipper { get; set; }
        /// <summary>
        /// Pickup uses the same contact and address shape as Shipper and Recipient.
        /// </summary>
        public docTypeRef_ContactInfoType Pickup { get; set; }
        public docTypeRef_ContactInfoType Recipient { get; set; }
    }

    public class docTypeRef_ContactInfoType
    {
        public docTypeRef_ContactType Contact { get; set; }
        public docTypeRef_AddressType Address { get; set; }
    }

    public class docTypeRef_ContactType
    {
        public string PersonName { get; set; }
        public string CompanyName { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
    }

    public class docTypeRef_AddressType
    {
        public string StreetLines { get; set; }
        public string StreetName { get; set; }
        public string StreetNumber { get; set; }
        public string StreetLines2 { get; set; }
        public string StreetLines3 { get; set; }
        public string City { get; set; }
        public string StateOrProvinceCode { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    public class docTypeRef_PackagesType
    {
        /// <summary>
        /// Repeated RequestedPackages elements with no wrapper, as in the rate request.
        /// </summary>
        [XmlElement("RequestedPackages")] public docTypeRef_RequestedPackagesType[] RequestedPackages { get; set; }
    }

    public class docTypeRef_RequestedPackagesType
    {
        /// <summary>
        /// A string attribute here, written whenever it is non-null, unlike the int attribute with
        /// a Specified flag in the rate request's package type.
        /// </summary>
        [XmlAttribute] public string number { get; set; }
        public decimal InsuredValue { get; set; }
        [XmlIgnore] public bool InsuredValueSpecified { get; set; }
        /// <summary>
        /// A bare decimal element, e.g. 2.5 is written as 2.5, with no Value child.
        /// </summary>
        public decimal Weight { get; set; }
        public docTypeRef_DimensionsType Dimensions { get; set; }
        public string CustomerReferences { get; set; }
    }

    public class docTypeRef_DimensionsType
    {
        public decimal Length { get; set; }
        public decimal Width { get; set; }
        public decimal Height { get; set; }
    }

    public class docTypeRef_DangerousGoods
    {
        [XmlElement("Content")] public docTypeRef_Content[] Content { get; set; }
    }

    public class docTypeRef_Content
    {
        public string ContentID { get; set; }
        /// <summary>
        /// Item holds the text of one element, and ItemElementName picks its tag: Item "x" with
        /// UNCode is written as an UNCode element containing x. When reading, the serializer
        /// records which of the two elements arrived.
        /// </summary>
        [XmlElement("DryIceTotalNetWeight", typeof(string))]
        [XmlElement("UNCode", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        [XmlIgnore] public ItemChoiceType ItemElementName { get; set; }
    }

    /// <summary>
    /// Adds nothing to docTypeRef_NotificationType, so rate and shipment notifications carry the
    /// same code attribute and Message.
    /// </summary>
    public class docTypeRef_NotificationType2 : docTypeRef_NotificationType { }

    public class docTypeRef_PackageResultType
    {
        /// <summary>
        /// When reading, numberSpecified is true only if the number attribute was present.
        /// </summary>
        [XmlAttribute] public int number { get; set; }
        [XmlIgnore] public bool numberSpecified { get; set; }
        public string TrackingNumber { get; set; }
    }

    public class docTypeRef_LabelImageType
    {
        /// <summary>
        /// The base64 text of GraphicImage is decoded into these bytes when the reply is read.
        /// </summary>
        public byte[] GraphicImage { get; set; }
    }

    /// <summary>
    /// Has no members, so any child content of these elements in a reply is skipped when read.
    /// </summary>
    public class docTypeRef_WarningType { }

    public class docTypeRef_Document { }

    public class AdditionalInformation { }

    /// <summary>
    /// Each enum ending in 2 belongs to the rate request and its unsuffixed twin to the shipment
    /// request; the twins have identical members.
    /// </summary>
    public enum DropOffType2 { REGULAR_PICKUP, REQUEST_COURIER }

    public enum DropOffType { REGULAR_PICKUP, REQUEST_COURIER }

    public enum NextBusinessDay2 { Y, N }

    public enum NextBusinessDayInd2 { Y, N }

    public enum UnitOfMeasurement2 { SI, SU }

    public enum UnitOfMeasurement { SI, SU }

    public enum Content2 { DOCUMENTS, NON_DOCUMENTS }

    public enum Content { DOCUMENTS, NON_DOCUMENTS }

    public enum PaymentInfo2 { CFR, CIF, CIP, CPT, DAF, DAP, DDP, DDU, DEQ, DES, EXW, FAS, FCA, FOB }

    public enum PaymentInfo { CFR, CIF, CIP, CPT, DAF, DAP, DDP, DDU, DEQ, DES, EXW, FAS, FCA, FOB }

    public enum ShipmentPaymentType2 { S, R, T }

    public enum ShipmentPaymentType { S, R, T }

    public enum DocumentImageType { INV, PNV, COO, NAF, CIN, DCL, AWB }

    public enum DocumentImageFormat { PDF, PNG, TIFF, GIF, JPEG }

    public enum LabelType { EPL, LP2, PDF, ZPL }

    public enum LabelOptionsRequestWaybillDocument { Y }

    public enum LabelOptionsNumberOfWaybillDocumentCopies
    {
        /// <summary>
        /// XmlEnum maps Item1 to the text 1 and Item2 to 2, since XML values need not be valid C#
        /// identifiers.
        /// </summary>
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2
    }

    /// <summary>
    /// Members must match the element names on docTypeRef_Content.Item, since the serializer maps
    /// each choice to the enum member of the same name.
    /// </summary>
    public enum ItemChoiceType { DryIceTotalNetWeight, UNCode }

    public enum QuantityUnitOfMeasurement { PCS }

    public enum ExportLineItemTypeTaxesPaid { PAID, NOTPAID }
}
