// Client proxy of the UPS pickup web service (Pickup v1.1), with the types and members the Pickup classes use.
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace UpsService.PickupWebReference {

    /// <summary>
    /// Callers set Url and UPSSecurityValue, then call one of the four Process methods. Each method
    /// sends one request element and returns the matching response element.
    /// </summary>
    [WebServiceBinding(Name = "PickupBinding", Namespace = "http://www.ups.com/WSDL/XOLTWS/Pickup/v1.1")]
    public class PickupService : SoapHttpClientProtocol {
        /// <summary>
        /// Namespace of the pickup request and response elements and of most types below.
        /// </summary>
        internal const string Pickup = "http://www.ups.com/XMLSchema/XOLTWS/Pickup/v1.1";
        /// <summary>
        /// Namespace of the shared request, response and status types. The Request and Response
        /// properties are placed into it explicitly.
        /// </summary>
        internal const string Common = "http://www.ups.com/XMLSchema/XOLTWS/Common/v1.0";
        /// <summary>
        /// Namespace of the security header and its token types.
        /// </summary>
        internal const string Upss = "http://www.ups.com/XMLSchema/XOLTWS/UPSS/v1.0";
        /// <summary>
        /// One SOAPAction value serves all four operations, so only the root element of the body
        /// tells the calls apart.
        /// </summary>
        const string Action = "http://onlinetools.ups.com/webservices/PickupBinding/v1.1";

        /// <summary>
        /// Must be set before any call. The SoapHeader attributes find this field by name and write
        /// its contents as the header of each request, so renaming the field without changing those
        /// strings breaks the link.
        /// </summary>
        public UPSSecurity UPSSecurityValue;

        /// <summary>
        /// Bare style sends PickupCreationRequest itself as the body element in the Pickup
        /// namespace. The reply must be a PickupCreationResponse element in that same namespace.
        /// </summary>
        [SoapHeader("UPSSecurityValue")]
        [SoapDocumentMethod(Action, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("PickupCreationResponse", Namespace = Pickup)]
        public PickupCreationResponse ProcessPickupCreation([XmlElement(Namespace = Pickup)] PickupCreationRequest PickupCreationRequest) {
            // Invoke serializes the request, posts it to Url and returns the deserialized results.
            // Element 0 is the response object.
            return (PickupCreationResponse)Invoke("ProcessPickupCreation", new object[] { PickupCreationRequest })[0];
        }

        /// <summary>
        /// Same header, SOAPAction and Bare form as the creation call; only the body types differ.
        /// </summary>
        [SoapHeader("UPSSecurityValue")]
        [SoapDocumentMethod(Action, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("PickupRateResponse", Namespace = Pickup)]
        public PickupRateResponse ProcessPickupRate([XmlElement(Namespace = Pickup)] PickupRateRequest PickupRateRequest) {
            return (PickupRateResponse)Invoke("ProcessPickupRate", new object[] { PickupRateRequest })[0];
        }

        [SoapHeader("UPSSecurityValue")]
        [SoapDocumentMethod(Action, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("PickupCancelResponse", Namespace = Pickup)]
        public PickupCancelResponse ProcessPickupCancel([XmlElement(Namespace = Pickup)] PickupCancelRequest PickupCancelRequest) {
            return (PickupCancelResponse)Invoke("ProcessPickupCancel", new object[] { PickupCancelRequest })[0];
        }

        /// <summary>
        /// The response to this query can carry several entries in its PendingStatus array.
        /// </summary>
        [SoapHeader("UPSSecurityValue")]
        [SoapDocumentMethod(Action, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("PickupPendingStatusResponse", Namespace = Pickup)]
        public PickupPendingStatusResponse ProcessPickupPendingStatus([XmlElement(Namespace = Pickup)] PickupPendingStatusRequest PickupPendingStatusRequest) {
            return (PickupPendingStatusResponse)Invoke("ProcessPickupPendingStatus", new object[] { PickupPendingStatusRequest })[0];
        }
    }

    // Header with the access licence and the user, in every request.
    [XmlType(AnonymousType = true, Namespace = PickupService.Upss)]
    [XmlRoot(Namespace = PickupService.Upss, IsNullable = false)]
    public class UPSSecurity : SoapHeader {
        /// <summary>
        /// Both tokens are written inside the UPSSecurity header in the Upss namespace. A token
        /// left null is omitted from the header.
        /// </summary>
        public UPSSecurityUsernameToken UsernameToken { get; set; }
        public UPSSecurityServiceAccessToken ServiceAccessToken { get; set; }
    }

    /// <summary>
    /// AnonymousType marks a type the schema declares inline inside UPSSecurity, so it has no XML
    /// type name of its own.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = PickupService.Upss)]
    public class UPSSecurityUsernameToken {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = PickupService.Upss)]
    public class UPSSecurityServiceAccessToken {
        public string AccessLicenseNumber { get; set; }
    }

    // Common parts
    [XmlType(Namespace = PickupService.Common)]
    public class RequestType {
        /// <summary>
        /// Each string becomes one RequestOption element, in array order.
        /// </summary>
        [XmlElement("RequestOption")]
        public string[] RequestOption { get; set; }
        public TransactionReferenceType TransactionReference { get; set; }
    }

    [XmlType(Namespace = PickupService.Common)]
    public class TransactionReferenceType {
        /// <summary>
        /// Free text the caller attaches to a request. ResponseType carries a TransactionReference
        /// of this same type.
        /// </summary>
        public string CustomerContext { get; set; }
    }

    [XmlType(Namespace = PickupService.Common)]
    public class ResponseType {
        /// <summary>
        /// ResponseStatus holds a status code and description. Each Alert element becomes one array
        /// item.
        /// </summary>
        public CodeDescriptionType ResponseStatus { get; set; }
        [XmlElement("Alert")]
        public CodeDescriptionType[] Alert { get; set; }
        public TransactionReferenceType TransactionReference { get; set; }
    }

    [XmlType(Namespace = PickupService.Common)]
    public class CodeDescriptionType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    // Creation
    [XmlType(AnonymousType = true, Namespace = PickupService.Pickup)]
    [XmlRoot(Namespace = PickupService.Pickup, IsNullable = false)]
    public class PickupCreationRequest {
        /// <summary>
        /// Request sits in the Common namespace while the other members stay in Pickup. The
        /// explicit Namespace here is what puts it there.
        /// </summary>
        [XmlElement(Namespace = PickupService.Common)]
        public RequestType Request { get; set; }
        /// <summary>
        /// Indicator members are strings. Null leaves the element out and any set value writes it,
        /// so what gets sent is the element's presence.
        /// </summary>
        public string RatePickupIndicator { get; set; }
        public ShipperType Shipper { get; set; }
        public PickupDateInfoType PickupDateInfo { get; set; }
        public PickupAddressType PickupAddress { get; set; }
        public string AlternateAddressIndicator { get; set; }
        /// <summary>
        /// One PickupPiece element per array item; a null array writes none.
        /// </summary>
        [XmlElement("PickupPiece")]
        public PickupPieceType[] PickupPiece { get; set; }
        public WeightType TotalWeight { get; set; }
        public string OverweightIndicator { get; set; }
        public string PaymentMethod { get; set; }
        public string SpecialInstruction { get; set; }
        public string ReferenceNumber { get; set; }
        public NotificationType Notification { get; set; }
        public FreightOptionsType FreightOptions { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class ShipperType {
        /// <summary>
        /// Account and ChargeCard are separate optional elements, and each is left out while it is
        /// null.
        /// </summary>
        public AccountType Account { get; set; }
        public ChargeCardType ChargeCard { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class AccountType {
        public string AccountNumber { get; set; }
        public string AccountCountryCode { get; set; }
    }

    /// <summary>
    /// Every card field is a plain string written as given. This class does no formatting or
    /// checking.
    /// </summary>
    [XmlType(Namespace = PickupService.Pickup)]
    public class ChargeCardType {
        public string CardHolderName { get; set; }
        public string CardType { get; set; }
        public string CardNumber { get; set; }
        public string ExpirationDate { get; set; }
        public string SecurityCode { get; set; }
        public ChargeCardAddressType CardAddress { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class ChargeCardAddressType {
        /// <summary>
        /// Repeated AddressLine elements, one per array item.
        /// </summary>
        [XmlElement("AddressLine")]
        public string[] AddressLine { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class PickupDateInfoType {
        /// <summary>
        /// Dates and times are strings, so the caller formats them. No DateTime conversion happens
        /// here.
        /// </summary>
        public string CloseTime { get; set; }
        public string ReadyTime { get; set; }
        public string PickupDate { get; set; }
    }

    /// <summary>
    /// Pickup address with contact, room, floor and phone. The rate request's AddressType holds
    /// only the postal parts.
    /// </summary>
    [XmlType(Namespace = PickupService.Pickup)]
    public class PickupAddressType {
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        [XmlElement("AddressLine")]
        public string[] AddressLine { get; set; }
        public string Room { get; set; }
        public string Floor { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string Urbanization { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
        public string ResidentialIndicator { get; set; }
        public string PickupPoint { get; set; }
        public PhoneType Phone { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class PhoneType {
        public string Number { get; set; }
        public string Extension { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class PickupPieceType {
        /// <summary>
        /// Quantity is a string as well, e.g. "3" for three pieces.
        /// </summary>
        public string ServiceCode { get; set; }
        public string Quantity { get; set; }
        public string DestinationCountryCode { get; set; }
        public string ContainerCode { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class WeightType {
        /// <summary>
        /// Weight is text, and UnitOfMeasurement is a plain string naming the unit of that number.
        /// </summary>
        public string UnitOfMeasurement { get; set; }
        public string Weight { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class NotificationType {
        /// <summary>
        /// One ConfirmationEmailAddress element per array item.
        /// </summary>
        [XmlElement("ConfirmationEmailAddress")]
        public string[] ConfirmationEmailAddress { get; set; }
        public string UndeliverableEmailAddress { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class FreightOptionsType {
        /// <summary>
        /// Groups the freight parts of the request. A null FreightOptions leaves the whole block
        /// out.
        /// </summary>
        public ShipmentServiceOptionsType ShipmentServiceOptions { get; set; }
        public string OriginServiceCenterCode { get; set; }
        public string OriginServiceCountryCode { get; set; }
        public DestinationAddressType DestinationAddress { get; set; }
        public ShipmentDetailType ShipmentDetail { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class ShipmentServiceOptionsType {
        public string OriginLiftGateIndicator { get; set; }
        public string DropoffAtUPSFacilityIndicator { get; set; }
        public string HoldForPickupIndicator { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class DestinationAddressType {
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class ShipmentDetailType {
        public string HazmatIndicator { get; set; }
        public PalletInformationType PalletInformation { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class PalletInformationType {
        public DimensionsType Dimensions { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class DimensionsType {
        /// <summary>
        /// Here the unit is a Code/Description pair, unlike WeightType, where the unit is a plain
        /// string.
        /// </summary>
        public UnitOfMeasurementType UnitOfMeasurement { get; set; }
        public string Length { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class UnitOfMeasurementType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = PickupService.Pickup)]
    [XmlRoot(Namespace = PickupService.Pickup, IsNullable = false)]
    public class PickupCreationResponse {
        [XmlElement(Namespace = PickupService.Common)]
        public ResponseType Response { get; set; }
        /// <summary>
        /// PRN comes back as a string. PickupCancelRequest and PendingStatusType each have a PRN
        /// member of the same type.
        /// </summary>
        public string PRN { get; set; }
        /// <summary>
        /// RateStatus and RateResult are filled only when the reply contains them, and stay null
        /// otherwise.
        /// </summary>
        public StatusCodeDescriptionType RateStatus { get; set; }
        public RateResultType RateResult { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class StatusCodeDescriptionType {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class RateResultType {
        /// <summary>
        /// Amounts and tax are strings as sent, so "12.50" stays text, and parsing is left to the
        /// caller.
        /// </summary>
        public string RateType { get; set; }
        public string CurrencyCode { get; set; }
        [XmlElement("ChargeDetail")]
        public ChargeDetailType[] ChargeDetail { get; set; }
        public string TotalTax { get; set; }
        public string GrandTotalOfAllCharge { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class ChargeDetailType {
        public string ChargeCode { get; set; }
        public string ChargeDescription { get; set; }
        public string ChargeAmount { get; set; }
        public string TaxAmount { get; set; }
    }

    // Rate
    [XmlType(AnonymousType = true, Namespace = PickupService.Pickup)]
    [XmlRoot(Namespace = PickupService.Pickup, IsNullable = false)]
    public class PickupRateRequest {
        [XmlElement(Namespace = PickupService.Common)]
        public RequestType Request { get; set; }
        /// <summary>
        /// Rating uses AddressType, which is shorter than PickupAddressType, so an address built
        /// for creation can't be passed here directly.
        /// </summary>
        public AddressType PickupAddress { get; set; }
        public string AlternateAddressIndicator { get; set; }
        public string ServiceDateOption { get; set; }
        public PickupDateInfoType PickupDateInfo { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class AddressType {
        [XmlElement("AddressLine")]
        public string[] AddressLine { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
        public string ResidentialIndicator { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = PickupService.Pickup)]
    [XmlRoot(Namespace = PickupService.Pickup, IsNullable = false)]
    public class PickupRateResponse {
        [XmlElement(Namespace = PickupService.Common)]
        public ResponseType Response { get; set; }
        public RateResultType RateResult { get; set; }
    }

    // Cancel
    [XmlType(AnonymousType = true, Namespace = PickupService.Pickup)]
    [XmlRoot(Namespace = PickupService.Pickup, IsNullable = false)]
    public class PickupCancelRequest {
        [XmlElement(Namespace = PickupService.Common)]
        public RequestType Request { get; set; }
        /// <summary>
        /// Both are strings sent as given when not null. Nothing here checks that CancelBy and PRN
        /// fit together.
        /// </summary>
        public string CancelBy { get; set; }
        public string PRN { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = PickupService.Pickup)]
    [XmlRoot(Namespace = PickupService.Pickup, IsNullable = false)]
    public class PickupCancelResponse {
        [XmlElement(Namespace = PickupService.Common)]
        public ResponseType Response { get; set; }
        /// <summary>
        /// Only Response, PickupType and GWNStatus are read. By default, XmlSerializer skips any
        /// other elements in the reply.
        /// </summary>
        public string PickupType { get; set; }
        public StatusCodeDescriptionType GWNStatus { get; set; }
    }

    // Pending status
    [XmlType(AnonymousType = true, Namespace = PickupService.Pickup)]
    [XmlRoot(Namespace = PickupService.Pickup, IsNullable = false)]
    public class PickupPendingStatusRequest {
        [XmlElement(Namespace = PickupService.Common)]
        public RequestType Request { get; set; }
        /// <summary>
        /// Each is sent as given, and left out when null.
        /// </summary>
        public string PickupType { get; set; }
        public string AccountNumber { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = PickupService.Pickup)]
    [XmlRoot(Namespace = PickupService.Pickup, IsNullable = false)]
    public class PickupPendingStatusResponse {
        [XmlElement(Namespace = PickupService.Common)]
        public ResponseType Response { get; set; }
        /// <summary>
        /// One array item per PendingStatus element, in document order.
        /// </summary>
        [XmlElement("PendingStatus")]
        public PendingStatusType[] PendingStatus { get; set; }
    }

    [XmlType(Namespace = PickupService.Pickup)]
    public class PendingStatusType {
        /// <summary>
        /// Every field is kept as text, and nothing here maps the status codes to values.
        /// </summary>
        public string PickupType { get; set; }
        public string ServiceDate { get; set; }
        public string PRN { get; set; }
        public string GWNStatusCode { get; set; }
        public string OnCallStatusCode { get; set; }
        public string PickupStatusMessage { get; set; }
        public string BillingCode { get; set; }
        public string ContactName { get; set; }
        public string ReferenceNumber { get; set; }
    }
}
