// Client proxy of the UPS time in transit web service (tnt v1.0), with the types and members the class
// TimeInTransit.TimeInTransitServ uses.
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace UpsService.TimeInTransitWebReference {

    /// <summary>
    /// WebServiceBinding names the WSDL binding this proxy speaks for. Nothing in the class sets
    /// the inherited Url, so the caller has to assign the endpoint before calling.
    /// </summary>
    [WebServiceBinding(Name = "TimeInTransitBinding", Namespace = "http://www.ups.com/WSDL/XOLTWS/tnt/v1.0")]
    public class TimeInTransitService : SoapHttpClientProtocol {
        /// <summary>
        /// These are compile-time constants so the serialization attributes below can use them. A
        /// type's XML namespace decides where its elements are written, so changing a value moves
        /// every element tagged with it.
        /// </summary>
        internal const string Tnt = "http://www.ups.com/XMLSchema/XOLTWS/tnt/v1.0";
        internal const string Common = "http://www.ups.com/XMLSchema/XOLTWS/Common/v1.0";
        internal const string Upss = "http://www.ups.com/XMLSchema/XOLTWS/UPSS/v1.0";

        /// <summary>
        /// The SoapHeader attribute on ProcessTimeInTransit refers to this field by its name
        /// string, so renaming the field means changing that string too. Whatever the field holds
        /// at call time is serialized as the request's security header.
        /// </summary>
        public UPSSecurity UPSSecurityValue;

        /// <summary>
        /// Bare parameter style makes the request object itself the body element, with no wrapper
        /// named after the method. Literal use writes it by the schema types rather than SOAP
        /// encoding, and the first argument is the SOAPAction sent with the call.
        /// </summary>
        [SoapHeader("UPSSecurityValue")]
        [SoapDocumentMethod("http://onlinetools.ups.com/webservices/TimeInTransitBinding/v1.0", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("TimeInTransitResponse", Namespace = Tnt)]
        public TimeInTransitResponse ProcessTimeInTransit([XmlElement(Namespace = Tnt)] TimeInTransitRequest TimeInTransitRequest) {
            // Invoke finds this method's metadata by the name string, so the string must match the
            // method name. It serializes the argument, posts it and returns the deserialized body
            // parts, of which element 0 is the response. A SOAP fault surfaces as an exception
            // instead.
            return (TimeInTransitResponse)Invoke("ProcessTimeInTransit", new object[] { TimeInTransitRequest })[0];
        }
    }

    // Header with the access licence and the user, in every request.
    [XmlType(AnonymousType = true, Namespace = TimeInTransitService.Upss)]
    [XmlRoot(Namespace = TimeInTransitService.Upss, IsNullable = false)]
    public class UPSSecurity : SoapHeader {
        /// <summary>
        /// Both tokens are written inside the one header element, and a token left null is left out
        /// of the XML.
        /// </summary>
        public UPSSecurityUsernameToken UsernameToken { get; set; }
        public UPSSecurityServiceAccessToken ServiceAccessToken { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = TimeInTransitService.Upss)]
    public class UPSSecurityUsernameToken {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = TimeInTransitService.Upss)]
    public class UPSSecurityServiceAccessToken {
        public string AccessLicenseNumber { get; set; }
    }

    // Common parts
    [XmlType(Namespace = TimeInTransitService.Common)]
    public class RequestType {
        /// <summary>
        /// XmlElement on an array writes each entry as its own RequestOption element directly under
        /// Request, with no wrapping list element.
        /// </summary>
        [XmlElement("RequestOption")]
        public string[] RequestOption { get; set; }
        public TransactionReferenceType TransactionReference { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Common)]
    public class TransactionReferenceType {
        public string CustomerContext { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Common)]
    public class ResponseType {
        /// <summary>
        /// ResponseStatus and each Alert are read into the common-namespace code type, not the
        /// transit one.
        /// </summary>
        public CodeDescriptionType1 ResponseStatus { get; set; }
        [XmlElement("Alert")]
        public CodeDescriptionType1[] Alert { get; set; }
        public TransactionReferenceType TransactionReference { get; set; }
    }

    // The common schema's code and description (status and alerts); the transit schema has its own below.
    [XmlType("CodeDescriptionType", Namespace = TimeInTransitService.Common)]
    public class CodeDescriptionType1 {
        /// <summary>
        /// The XmlType name maps this class to the XML type CodeDescriptionType in the common
        /// namespace. That lets it share a C# namespace with the transit CodeDescriptionType under
        /// a different class name.
        /// </summary>
        public string Code { get; set; }
        public string Description { get; set; }
    }

    // Request
    [XmlType(AnonymousType = true, Namespace = TimeInTransitService.Tnt)]
    [XmlRoot(Namespace = TimeInTransitService.Tnt, IsNullable = false)]
    public class TimeInTransitRequest {
        /// <summary>
        /// Request is written in the common namespace, while every sibling element takes the
        /// transit namespace from the class's XmlType.
        /// </summary>
        [XmlElement(Namespace = TimeInTransitService.Common)]
        public RequestType Request { get; set; }
        public RequestShipFromType ShipFrom { get; set; }
        public RequestShipToType ShipTo { get; set; }
        public PickupType Pickup { get; set; }
        public ShipmentWeightType ShipmentWeight { get; set; }
        /// <summary>
        /// Counts, weights, list sizes, amounts and dates are all strings, so the caller formats
        /// them and the proxy sends the text unchecked. A null property leaves its element out of
        /// the request.
        /// </summary>
        public string TotalPackagesInShipment { get; set; }
        public InvoiceLineTotalType InvoiceLineTotal { get; set; }
        public string BillType { get; set; }
        public string MaximumListSize { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class RequestShipFromType {
        public RequestShipFromAddressType Address { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class RequestShipFromAddressType {
        public string Town { get; set; }
        public string City { get; set; }
        public string StateProvinceCode { get; set; }
        public string CountryCode { get; set; }
        public string PostalCode { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class RequestShipToType {
        public RequestShipToAddressType Address { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class RequestShipToAddressType {
        public string Town { get; set; }
        public string City { get; set; }
        public string StateProvinceCode { get; set; }
        public string CountryCode { get; set; }
        public string PostalCode { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class PickupType {
        /// <summary>
        /// Date and Time are plain text here, and this type is reused in the response for estimated
        /// arrival and pickup.
        /// </summary>
        public string Date { get; set; }
        public string Time { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class ShipmentWeightType {
        /// <summary>
        /// UnitOfMeasurement uses the transit namespace's code type declared below, not the common
        /// one.
        /// </summary>
        public CodeDescriptionType UnitOfMeasurement { get; set; }
        public string Weight { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class CodeDescriptionType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class InvoiceLineTotalType {
        public string CurrencyCode { get; set; }
        public string MonetaryValue { get; set; }
    }

    // Response: either the transit times or, for an address the service cannot place, the candidates.
    [XmlType(AnonymousType = true, Namespace = TimeInTransitService.Tnt)]
    [XmlRoot(Namespace = TimeInTransitService.Tnt, IsNullable = false)]
    public class TimeInTransitResponse {
        [XmlElement(Namespace = TimeInTransitService.Common)]
        public ResponseType Response { get; set; }
        /// <summary>
        /// These two XmlElement attributes form a choice. The deserializer stores whichever element
        /// arrives as an instance of the matching class, so a caller tests Item's runtime type;
        /// with neither element present, Item stays null.
        /// </summary>
        [XmlElement("TransitResponse", typeof(TransitResponseType))]
        [XmlElement("CandidateResponse", typeof(CandidateResponseType))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class TransitResponseType {
        public ResponseShipFromType ShipFrom { get; set; }
        /// <summary>
        /// ShipTo reuses the ship-from response type, so both ends are read into the same shape,
        /// which carries Country as well as CountryCode.
        /// </summary>
        public ResponseShipFromType ShipTo { get; set; }
        public string PickupDate { get; set; }
        public ShipmentWeightType ShipmentWeight { get; set; }
        public InvoiceLineTotalType InvoiceLineTotal { get; set; }
        public string BillType { get; set; }
        public string MaximumListSize { get; set; }
        /// <summary>
        /// Each repeated ServiceSummary element in the response becomes one array entry.
        /// </summary>
        [XmlElement("ServiceSummary")]
        public ServiceSummaryType[] ServiceSummary { get; set; }
        public string AutoDutyCode { get; set; }
        public string Disclaimer { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class ResponseShipFromType {
        public ResponseShipFromAddressType Address { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class ResponseShipFromAddressType {
        public string Town { get; set; }
        public string City { get; set; }
        public string StateProvinceCode { get; set; }
        public string CountryCode { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class ServiceSummaryType {
        public CodeDescriptionType Service { get; set; }
        public string GuaranteedIndicator { get; set; }
        public string Disclaimer { get; set; }
        public EstimatedArrivalType EstimatedArrival { get; set; }
        public string SaturdayDelivery { get; set; }
        public string SaturdayDeliveryDisclaimer { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class EstimatedArrivalType {
        /// <summary>
        /// Arrival and Pickup reuse PickupType, so each is a Date and Time pair held as text. The
        /// counts that follow are text as well and need parsing by the caller.
        /// </summary>
        public PickupType Arrival { get; set; }
        public string BusinessDaysInTransit { get; set; }
        public PickupType Pickup { get; set; }
        public string DayOfWeek { get; set; }
        public string CustomerCenterCutoff { get; set; }
        public string DelayCount { get; set; }
        public string HolidayCount { get; set; }
        public string RestDays { get; set; }
        public string TotalTransitDays { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class CandidateResponseType {
        /// <summary>
        /// XmlArrayItem makes ShipFromList a wrapper element holding Candidate children, unlike the
        /// unwrapped repeated elements elsewhere. IsNullable false keeps null entries from being
        /// written as nil elements.
        /// </summary>
        [XmlArrayItem("Candidate", IsNullable = false)]
        public CandidateType[] ShipFromList { get; set; }
        [XmlArrayItem("Candidate", IsNullable = false)]
        public CandidateType[] ShipToList { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class CandidateType {
        public ResponseShipListAddressType Address { get; set; }
    }

    [XmlType(Namespace = TimeInTransitService.Tnt)]
    public class ResponseShipListAddressType {
        public string Town { get; set; }
        public string City { get; set; }
        public string StateProvinceCode { get; set; }
        public string CountryCode { get; set; }
        /// <summary>
        /// A candidate carries a low and high postal bound instead of a single PostalCode.
        /// </summary>
        public string PostcodePrimaryLow { get; set; }
        public string PostcodePrimaryHigh { get; set; }
    }
}
