/*
 * Calls a SOAP tracking service over HTTP and maps its request and reply messages to plain classes
 * that XmlSerializer turns into XML and back. A caller fills a TrackRequest or
 * GetTrackingDocumentsRequest and passes it to track or getTrackingDocuments on a TrackService
 * instance. It gets back a TrackReply or GetTrackingDocumentsReply built from the response body.
 * Every type is bound to the one namespace constant Ns, so all request and reply elements share a
 * single XML namespace. Value-type members paired with an ignored Specified flag are written only
 * when that flag is true, and enums travel as their member names.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace FedexTrackService.Reference
{
    /// <summary>
    /// Client des Track-Webservice (SOAP 1.1, document/literal): Sendungsverfolgung und Zustellnachweis.
    /// </summary>
    [WebServiceBinding(Name = "TrackServiceSoapBinding", Namespace = TrackService.Ns)]
    public class TrackService : SoapHttpClientProtocol
    {
        /// <summary>
        /// This is a const because attribute arguments must be compile-time constants. Every
        /// XmlType and XmlElement in this file reads it, and so do the SOAPAction strings of both
        /// calls, so changing it moves the whole message set to another namespace at once.
        /// </summary>
        internal const string Ns = "http://fedex.com/ws/track/v19";

        /// <summary>
        /// Bare parameter style makes the TrackRequest element, named by the XmlElement attribute
        /// on the parameter, the direct child of the SOAP body. The first argument is sent as the
        /// SOAPAction header: Ns followed by /track.
        /// </summary>
        [SoapDocumentMethod(Ns + "/track", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("TrackReply", Namespace = Ns)]
        public TrackReply track([XmlElement("TrackRequest", Namespace = Ns)] TrackRequest TrackRequest)
        {
            // Invoke serializes the request, posts it to the inherited Url property and returns
            // the deserialized body parts as an array whose first entry is the reply. A SOAP fault
            // surfaces as a SoapException and a transport failure as a WebException, not as a
            // return value.
            return (TrackReply)Invoke("track", new object[] { TrackRequest })[0];
        }

        [SoapDocumentMethod(Ns + "/getTrackingDocuments", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("GetTrackingDocumentsReply", Namespace = Ns)]
        public GetTrackingDocumentsReply getTrackingDocuments([XmlElement("GetTrackingDocumentsRequest", Namespace = Ns)] GetTrackingDocumentsRequest GetTrackingDocumentsRequest)
        {
            // This takes the same path as track, with its own SOAPAction and element names; the
            // reply's Documents carry the requested files as bytes.
            return (GetTrackingDocumentsReply)Invoke("getTrackingDocuments", new object[] { GetTrackingDocumentsRequest })[0];
        }
    }

    /// <summary>
    /// Properties are written in declaration order, so reordering them reorders the request
    /// elements. Null reference members are left out of the XML entirely.
    /// </summary>
    [XmlType(Namespace = TrackService.Ns)]
    public class TrackRequest
    {
        public WebAuthenticationDetail WebAuthenticationDetail { get; set; }
        public ClientDetail ClientDetail { get; set; }
        public TransactionDetail TransactionDetail { get; set; }
        public VersionId Version { get; set; }
        /// <summary>
        /// XmlElement on an array writes one SelectionDetails element per entry with no wrapper
        /// element around them; a null array sends none.
        /// </summary>
        [XmlElement("SelectionDetails")]
        public TrackSelectionDetail[] SelectionDetails { get; set; }
        /// <summary>
        /// Each listed option becomes its own ProcessingOptions element holding the member name,
        /// for example INCLUDE_DETAILED_SCANS.
        /// </summary>
        [XmlElement("ProcessingOptions")]
        public TrackRequestProcessingOptionType[] ProcessingOptions { get; set; }
    }

    /// <summary>
    /// Shares the authentication, client, transaction and version parts with TrackRequest, but
    /// carries a document specification in place of processing options.
    /// </summary>
    [XmlType(Namespace = TrackService.Ns)]
    public class GetTrackingDocumentsRequest
    {
        public WebAuthenticationDetail WebAuthenticationDetail { get; set; }
        public ClientDetail ClientDetail { get; set; }
        public TransactionDetail TransactionDetail { get; set; }
        public VersionId Version { get; set; }
        [XmlElement("SelectionDetails")]
        public TrackSelectionDetail[] SelectionDetails { get; set; }
        public TrackingDocumentSpecification TrackingDocumentSpecification { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class WebAuthenticationDetail
    {
        public WebAuthenticationCredential UserCredential { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class WebAuthenticationCredential
    {
        public string Key { get; set; }
        public string Password { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class ClientDetail
    {
        public string AccountNumber { get; set; }
        public string MeterNumber { get; set; }
        public Localization Localization { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class Localization
    {
        public string LanguageCode { get; set; }
        public string LocaleCode { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TransactionDetail
    {
        public string CustomerTransactionId { get; set; }
        public Localization Localization { get; set; }
    }

    /// <summary>
    /// Die Version des Dienstes, auf die dieser Client gebaut ist; der Dienst prüft sie bei jeder Anfrage.
    /// </summary>
    [XmlType(Namespace = TrackService.Ns)]
    public class VersionId
    {
        /// <summary>
        /// The initializers run in the parameterless constructor that XmlSerializer also uses. A
        /// new VersionId therefore already carries these values, and on deserialization they remain
        /// when the matching element is absent.
        /// </summary>
        public string ServiceId { get; set; } = "trck";
        /// <summary>
        /// Major matches the version suffix at the end of Ns; changing one without the other sends
        /// a version number that differs from the namespace.
        /// </summary>
        public int Major { get; set; } = 19;
        public int Intermediate { get; set; } = 0;
        public int Minor { get; set; } = 0;
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackSelectionDetail
    {
        /// <summary>
        /// CarrierCode is written only when CarrierCodeSpecified is true, because an enum always
        /// holds some value and cannot mark itself absent.
        /// </summary>
        public CarrierCodeType CarrierCode { get; set; }
        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML. XmlSerializer pairs it with CarrierCode
        /// by the Specified suffix, and on deserialization sets it to true when the element is
        /// present.
        /// </summary>
        [XmlIgnore]
        public bool CarrierCodeSpecified { get; set; }
        /// <summary>
        /// This enum has no Specified flag, so it is always written; left unset, it sends the first
        /// member, FEDEX_EXPRESS.
        /// </summary>
        public OperatingCompanyType OperatingCompany { get; set; }
        public TrackPackageIdentifier PackageIdentifier { get; set; }
        /// <summary>
        /// DataType date writes only the year, month and day of the DateTime, dropping the time of
        /// day. The element is sent only when ShipDateRangeBeginSpecified is true.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime ShipDateRangeBegin { get; set; }
        [XmlIgnore]
        public bool ShipDateRangeBeginSpecified { get; set; }
        /// <summary>
        /// The same date-only rule applies here; with both Specified flags false, no range is sent
        /// at all.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime ShipDateRangeEnd { get; set; }
        [XmlIgnore]
        public bool ShipDateRangeEndSpecified { get; set; }
        public string ShipmentAccountNumber { get; set; }
        public string SecureSpodAccount { get; set; }
        public Address Destination { get; set; }
        public PagingDetail PagingDetail { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackPackageIdentifier
    {
        /// <summary>
        /// Type has no Specified flag and is always written. Left unset, it is the first member,
        /// BILL_OF_LADING, so tracking by any other identifier requires setting it explicitly.
        /// </summary>
        public TrackIdentifierType Type { get; set; }
        public string Value { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class Address
    {
        /// <summary>
        /// Each street line becomes its own StreetLines element, in array order.
        /// </summary>
        [XmlElement("StreetLines")]
        public string[] StreetLines { get; set; }
        public string City { get; set; }
        public string StateOrProvinceCode { get; set; }
        public string PostalCode { get; set; }
        public string UrbanizationCode { get; set; }
        public string CountryCode { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class PagingDetail
    {
        public string PagingToken { get; set; }
    }

    /// <summary>
    /// Deserialization skips reply elements that have no matching property, so the service's reply
    /// may hold more than these members.
    /// </summary>
    [XmlType(Namespace = TrackService.Ns)]
    public class TrackReply
    {
        /// <summary>
        /// HighestSeverity has no Specified flag. If the element is missing, it keeps the default,
        /// the first member ERROR, so an absent value reads the same as a real error.
        /// </summary>
        public NotificationSeverityType HighestSeverity { get; set; }
        [XmlElement("Notifications")]
        public Notification[] Notifications { get; set; }
        public TransactionDetail TransactionDetail { get; set; }
        [XmlElement("CompletedTrackDetails")]
        public CompletedTrackDetail[] CompletedTrackDetails { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class Notification
    {
        public NotificationSeverityType Severity { get; set; }
        public string Code { get; set; }
        public string LocalizedMessage { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class CompletedTrackDetail
    {
        /// <summary>
        /// This list is separate from the reply-level Notifications on TrackReply, and each
        /// CompletedTrackDetail holds its own.
        /// </summary>
        [XmlElement("Notifications")]
        public Notification[] Notifications { get; set; }
        /// <summary>
        /// DuplicateWaybill reads as false both when the element says false and when it is absent;
        /// only DuplicateWaybillSpecified tells these two cases apart.
        /// </summary>
        public bool DuplicateWaybill { get; set; }
        [XmlIgnore]
        public bool DuplicateWaybillSpecified { get; set; }
        public string PagingToken { get; set; }
        [XmlElement("TrackDetails")]
        public TrackDetail[] TrackDetails { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackDetail
    {
        public string TrackingNumber { get; set; }
        public string TrackingNumberUniqueIdentifier { get; set; }
        public TrackStatusDetail StatusDetail { get; set; }
        public string ServiceCommitMessage { get; set; }
        public CarrierCodeType CarrierCode { get; set; }
        [XmlElement("OtherIdentifiers")]
        public TrackOtherIdentifierDetail[] OtherIdentifiers { get; set; }
        public TrackServiceDescriptionDetail Service { get; set; }
        public Weight PackageWeight { get; set; }
        public Dimensions PackageDimensions { get; set; }
        public Weight ShipmentWeight { get; set; }
        public TrackPackagingDescriptionDetail Packaging { get; set; }
        /// <summary>
        /// Sequence number and count arrive as text and are not parsed, so any content is kept as
        /// received.
        /// </summary>
        public string PackageSequenceNumber { get; set; }
        public string PackageCount { get; set; }
        [XmlElement("DatesOrTimes")]
        public TrackingDateOrTimestamp[] DatesOrTimes { get; set; }
        public Address DestinationAddress { get; set; }
        public Address ActualDeliveryAddress { get; set; }
        /// <summary>
        /// DeliveryLocationType holds a meaningful value only when DeliveryLocationTypeSpecified is
        /// true; otherwise it is the first member by default.
        /// </summary>
        public TrackDeliveryLocationType DeliveryLocationType { get; set; }
        [XmlIgnore]
        public bool DeliveryLocationTypeSpecified { get; set; }
        public string DeliveryLocationDescription { get; set; }
        public string DeliverySignatureName { get; set; }
        [XmlElement("NotificationEventsAvailable")]
        public NotificationEventType[] NotificationEventsAvailable { get; set; }
        [XmlElement("SplitShipmentParts")]
        public TrackSplitShipmentPart[] SplitShipmentParts { get; set; }
        /// <summary>
        /// Events keep the order in which their elements appear in the reply.
        /// </summary>
        [XmlElement("Events")]
        public TrackEvent[] Events { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackStatusDetail
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackSplitShipmentPart
    {
        public string PieceCount { get; set; }
        /// <summary>
        /// Without a DataType, Timestamp uses the full dateTime form, including the time of day,
        /// unlike the date-only fields of TrackSelectionDetail. TimestampSpecified tells whether it
        /// arrived.
        /// </summary>
        public DateTime Timestamp { get; set; }
        [XmlIgnore]
        public bool TimestampSpecified { get; set; }
        public string StatusCode { get; set; }
        public string StatusDescription { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackOtherIdentifierDetail
    {
        public TrackPackageIdentifier PackageIdentifier { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackServiceDescriptionDetail
    {
        public string Type { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class Weight
    {
        public WeightUnits Units { get; set; }
        [XmlIgnore]
        public bool UnitsSpecified { get; set; }
        /// <summary>
        /// Check both UnitsSpecified and ValueSpecified before using a weight. A reply lacking
        /// either element leaves that member at its default, for example Value 0 and Units KG.
        /// </summary>
        public decimal Value { get; set; }
        [XmlIgnore]
        public bool ValueSpecified { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class Dimensions
    {
        /// <summary>
        /// Lengths are kept as text, not numbers, so they are not parsed or validated here.
        /// </summary>
        public string Length { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
        public LinearUnits Units { get; set; }
        [XmlIgnore]
        public bool UnitsSpecified { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackPackagingDescriptionDetail
    {
        public string Description { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackingDateOrTimestamp
    {
        public TrackingDateOrTimestampType Type { get; set; }
        [XmlIgnore]
        public bool TypeSpecified { get; set; }
        /// <summary>
        /// This is the raw text from the reply and is not parsed into a DateTime, so its format is
        /// whatever the service sends; Type is valid only when TypeSpecified is true.
        /// </summary>
        public string DateOrTimestamp { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackEvent
    {
        public DateTime Timestamp { get; set; }
        [XmlIgnore]
        public bool TimestampSpecified { get; set; }
        public string EventType { get; set; }
        public string EventDescription { get; set; }
        public string StatusExceptionCode { get; set; }
        public string StatusExceptionDescription { get; set; }
        public Address Address { get; set; }
        /// <summary>
        /// ArrivalLocation is meaningful only when ArrivalLocationSpecified is true; otherwise it
        /// reads as DELIVERY_LOCATION, the first member.
        /// </summary>
        public ArrivalLocationType ArrivalLocation { get; set; }
        [XmlIgnore]
        public bool ArrivalLocationSpecified { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackingDocumentSpecification
    {
        /// <summary>
        /// Each requested document type becomes one DocumentTypes element.
        /// </summary>
        [XmlElement("DocumentTypes")]
        public TrackingDocumentType[] DocumentTypes { get; set; }
        public TrackingSignatureProofOfDeliveryDetail SignatureProofOfDeliveryDetail { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackingSignatureProofOfDeliveryDetail
    {
        public TrackingDocumentFormat DocumentFormat { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackingDocumentFormat
    {
        [XmlElement("Dispositions")]
        public TrackingDocumentDispositionDetail[] Dispositions { get; set; }
        /// <summary>
        /// ImageType is written only when ImageTypeSpecified is true, even though PDF is both its
        /// only member and its default.
        /// </summary>
        public TrackingDocumentImageType ImageType { get; set; }
        [XmlIgnore]
        public bool ImageTypeSpecified { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackingDocumentDispositionDetail
    {
        /// <summary>
        /// DispositionType is written only when DispositionTypeSpecified is true, so a disposition
        /// entry without the flag goes out empty.
        /// </summary>
        public TrackingDocumentDispositionType DispositionType { get; set; }
        [XmlIgnore]
        public bool DispositionTypeSpecified { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class GetTrackingDocumentsReply
    {
        /// <summary>
        /// The same default-to-ERROR rule as TrackReply.HighestSeverity applies when this element
        /// is missing.
        /// </summary>
        public NotificationSeverityType HighestSeverity { get; set; }
        [XmlElement("Notifications")]
        public Notification[] Notifications { get; set; }
        public TransactionDetail TransactionDetail { get; set; }
        [XmlElement("Documents")]
        public TrackingDocument[] Documents { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class TrackingDocument
    {
        public TrackingDocumentType Type { get; set; }
        [XmlIgnore]
        public bool TypeSpecified { get; set; }
        public TrackingDocumentImageType ImageType { get; set; }
        [XmlIgnore]
        public bool ImageTypeSpecified { get; set; }
        [XmlElement("Parts")]
        public DocumentPart[] Parts { get; set; }
    }

    [XmlType(Namespace = TrackService.Ns)]
    public class DocumentPart
    {
        /// <summary>
        /// XmlSerializer reads byte[] from base64 text, so Content holds the decoded file bytes.
        /// Each Parts element becomes one DocumentPart, in reply order.
        /// </summary>
        public byte[] Content { get; set; }
    }

    /// <summary>
    /// Enums travel as member names. A reply value not listed here makes deserialization throw an
    /// InvalidOperationException, so any new value needs a new member.
    /// </summary>
    [XmlType(Namespace = TrackService.Ns)]
    public enum NotificationSeverityType { ERROR, FAILURE, NOTE, SUCCESS, WARNING }

    [XmlType(Namespace = TrackService.Ns)]
    public enum CarrierCodeType { FDXC, FDXE, FDXG, FXCC, FXFR, FXSP }

    [XmlType(Namespace = TrackService.Ns)]
    public enum OperatingCompanyType { FEDEX_EXPRESS }

    [XmlType(Namespace = TrackService.Ns)]
    public enum TrackIdentifierType
    {
        /// <summary>
        /// The XML carries exactly these spellings, so renaming a member changes the text sent for
        /// it.
        /// </summary>
        BILL_OF_LADING, COD_RETURN_TRACKING_NUMBER, CUSTOMER_AUTHORIZATION_NUMBER, CUSTOMER_REFERENCE, DEPARTMENT,
        FREE_FORM_REFERENCE, GROUND_INTERNATIONAL, GROUND_SHIPMENT_ID, GROUP_MPS, INVOICE, JOB_GLOBAL_TRACKING_NUMBER,
        ORDER_GLOBAL_TRACKING_NUMBER, ORDER_TO_PAY_NUMBER, OUTBOUND_LINK_TO_RETURN, PARTNER_CARRIER_NUMBER, PART_NUMBER,
        PURCHASE_ORDER, RETURNED_TO_SHIPPER_TRACKING_NUMBER, RETURN_MATERIALS_AUTHORIZATION, SHIPPER_REFERENCE,
        STANDARD_MPS, TRACKING_NUMBER_OR_DOORTAG, TRANSPORTATION_CONTROL_NUMBER
    }

    [XmlType(Namespace = TrackService.Ns)]
    public enum TrackRequestProcessingOptionType { INCLUDE_DETAILED_SCANS }

    [XmlType(Namespace = TrackService.Ns)]
    public enum TrackingDateOrTimestampType { ACTUAL_DELIVERY, SHIP }

    [XmlType(Namespace = TrackService.Ns)]
    public enum TrackingDocumentType { SIGNATURE_PROOF_OF_DELIVERY }

    /// <summary>
    /// Single-member enums like this one send that member whenever they are written, set or not.
    /// </summary>
    [XmlType(Namespace = TrackService.Ns)]
    public enum TrackingDocumentImageType { PDF }

    [XmlType(Namespace = TrackService.Ns)]
    public enum TrackingDocumentDispositionType { RETURN }

    [XmlType(Namespace = TrackService.Ns)]
    public enum WeightUnits { KG, LB }

    [XmlType(Namespace = TrackService.Ns)]
    public enum LinearUnits { CM, IN }

    [XmlType(Namespace = TrackService.Ns)]
    public enum TrackDeliveryLocationType { RECEPTIONIST_OR_FRONT_DESK, RESIDENCE, SHIPPING_RECEIVING }

    [XmlType(Namespace = TrackService.Ns)]
    public enum NotificationEventType { ON_DELIVERY, ON_ESTIMATED_DELIVERY, ON_EXCEPTION }

    [XmlType(Namespace = TrackService.Ns)]
    public enum ArrivalLocationType { DELIVERY_LOCATION, DESTINATION_FEDEX_FACILITY, ORIGIN_FEDEX_FACILITY, PICKUP_LOCATION }
}
