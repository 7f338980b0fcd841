// Client proxy of the UPS void web service (Void v1.1), with the types and members the VoidShip class uses.
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace UpsService.VoidShipWebReference {

    /// <summary>
    /// The binding and constants follow the same pattern as the time-in-transit proxy, with the
    /// void namespace in place of the transit one. This class sets no Url either.
    /// </summary>
    [WebServiceBinding(Name = "VoidBinding", Namespace = "http://www.ups.com/WSDL/XOLTWS/Void/v1.1")]
    public class VoidService : SoapHttpClientProtocol {
        internal const string Void = "http://www.ups.com/XMLSchema/XOLTWS/Void/v1.1";
        internal const string Common = "http://www.ups.com/XMLSchema/XOLTWS/Common/v1.0";
        internal const string Upss = "http://www.ups.com/XMLSchema/XOLTWS/UPSS/v1.0";

        /// <summary>
        /// Serialized as the security header of each call made while it is set. The SoapHeader
        /// attribute below names this field by string, so a rename must change both.
        /// </summary>
        public UPSSecurity UPSSecurityValue;

        [SoapHeader("UPSSecurityValue")]
        [SoapDocumentMethod("http://onlinetools.ups.com/webservices/VoidBinding/v1.1", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("VoidShipmentResponse", Namespace = Void)]
        public VoidShipmentResponse ProcessVoid([XmlElement(Namespace = Void)] VoidShipmentRequest VoidShipmentRequest) {
            // The "ProcessVoid" string has to match the method name for Invoke to find its
            // metadata. Element 0 of the returned array is the deserialized VoidShipmentResponse,
            // and a SOAP fault is raised as an exception.
            return (VoidShipmentResponse)Invoke("ProcessVoid", new object[] { VoidShipmentRequest })[0];
        }
    }

    [XmlType(Namespace = VoidService.Common)]
    public class TransactionReferenceType {
        public string CustomerContext { get; set; }
    }

    [XmlType(Namespace = VoidService.Common)]
    public class ResponseType {
        /// <summary>
        /// In this proxy the common-namespace code type keeps the plain class name
        /// CodeDescriptionType, and the void-namespace one is CodeDescriptionType1.
        /// </summary>
        public CodeDescriptionType ResponseStatus { get; set; }
        [XmlElement("Alert")]
        public CodeDescriptionType[] Alert { get; set; }
        public TransactionReferenceType TransactionReference { get; set; }
    }

    [XmlType(Namespace = VoidService.Common)]
    public class CodeDescriptionType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = VoidService.Upss)]
    [XmlRoot(Namespace = VoidService.Upss, IsNullable = false)]
    public class UPSSecurity : SoapHeader {
        public UPSSecurityUsernameToken UsernameToken { get; set; }
        public UPSSecurityServiceAccessToken ServiceAccessToken { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = VoidService.Upss)]
    public class UPSSecurityUsernameToken {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = VoidService.Upss)]
    public class UPSSecurityServiceAccessToken {
        public string AccessLicenseNumber { get; set; }
    }

    [XmlType(Namespace = VoidService.Common)]
    public class RequestType {
        /// <summary>
        /// This request block carries only the transaction reference and has no RequestOption list.
        /// </summary>
        public TransactionReferenceType TransactionReference { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = VoidService.Void)]
    [XmlRoot(Namespace = VoidService.Void, IsNullable = false)]
    public class VoidShipmentRequest {
        [XmlElement(Namespace = VoidService.Common)]
        public RequestType Request { get; set; }
        public VoidShipmentRequestVoidShipment VoidShipment { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = VoidService.Void)]
    public class VoidShipmentRequestVoidShipment {
        public string ShipmentIdentificationNumber { get; set; }
        /// <summary>
        /// Each array entry is written as its own TrackingNumber element beside
        /// ShipmentIdentificationNumber. A null array writes none, and a null
        /// ShipmentIdentificationNumber is left out.
        /// </summary>
        [XmlElement("TrackingNumber")]
        public string[] TrackingNumber { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = VoidService.Void)]
    [XmlRoot(Namespace = VoidService.Void, IsNullable = false)]
    public class VoidShipmentResponse {
        [XmlElement(Namespace = VoidService.Common)]
        public ResponseType Response { get; set; }
        public VoidShipmentResponseSummaryResult SummaryResult { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = VoidService.Void)]
    public class VoidShipmentResponseSummaryResult {
        /// <summary>
        /// Status is read into the void-namespace type, which holds only a Code, so no description
        /// can be read from it.
        /// </summary>
        public CodeDescriptionType1 Status { get; set; }
    }

    [XmlType(Namespace = VoidService.Void)]
    public class CodeDescriptionType1 {
        public string Code { get; set; }
    }
}
