/*
 * Maps the pickup service's two document/literal operations, creating and cancelling a pickup,
 * onto .NET calls through SoapHttpClientProtocol. The caller builds a request object graph, sets
 * Url on a PickupService instance and calls createPickup or cancelPickup. Invoke then uses
 * XmlSerializer to write the graph as the SOAP body, sends it, and reads the reply element back
 * into the matching reply class. Every type shares one XML namespace, Ns. Several optional
 * value-type members have a companion XxxSpecified flag that decides whether they are written at
 * all.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace FedexPickupService
{
    /// <summary>
    /// Client of the pickup web service (document/literal): createPickup and cancelPickup.
    /// </summary>
    [WebServiceBinding(Name = "PickupServiceSoapBinding", Namespace = PickupService.Ns)]
    public class PickupService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Used by the binding, by every XmlType and by both SOAPAction values, so changing it
        /// moves all of them together.
        /// </summary>
        public const string Ns = "http://fedex.com/ws/pickup/v22";

        /// <summary>
        /// Bare style sends the request object itself as the body element, in Ns and named after
        /// the parameter (CreatePickupRequest), with no operation wrapper around it. Renaming the
        /// parameter would rename the element that is sent.
        /// </summary>
        [SoapDocumentMethod(Ns + "/createPickup", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("CreatePickupReply", Namespace = Ns)]
        public CreatePickupReply createPickup([XmlElement(Namespace = Ns)] CreatePickupRequest CreatePickupRequest)
        {
            // Invoke returns the reply's values as an array. With one return value and no out
            // parameters, the reply object is element 0.
            return (CreatePickupReply)Invoke("createPickup", new object[] { CreatePickupRequest })[0];
        }

        /// <summary>
        /// Same Bare, literal shape as createPickup, with its own SOAPAction ending in
        /// /cancelPickup.
        /// </summary>
        [SoapDocumentMethod(Ns + "/cancelPickup", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("CancelPickupReply", Namespace = Ns)]
        public CancelPickupReply cancelPickup([XmlElement(Namespace = Ns)] CancelPickupRequest CancelPickupRequest)
        {
            return (CancelPickupReply)Invoke("cancelPickup", new object[] { CancelPickupRequest })[0];
        }
    }

    /// <summary>
    /// Request body of createPickup. Reference-typed properties left null are not written, so only
    /// the parts that were filled reach the service.
    /// </summary>
    [XmlType(Namespace = PickupService.Ns)]
    public class CreatePickupRequest
    {
        public WebAuthenticationDetail WebAuthenticationDetail { get; set; }
        public ClientDetail ClientDetail { get; set; }
        public TransactionDetail TransactionDetail { get; set; }
        /// <summary>
        /// Null by default. The caller has to assign a VersionId, whose constructor fills in the
        /// version, or no Version element is sent.
        /// </summary>
        public VersionId Version { get; set; }
        public AssociatedAccount AssociatedAccountNumber { get; set; }
        public PickupOriginDetail OriginDetail { get; set; }
        /// <summary>
        /// XmlSerializer maps the schema's nonNegativeInteger to a string, so the count is given as
        /// text, e.g. "2" for two packages.
        /// </summary>
        [XmlElement(DataType = "nonNegativeInteger")]
        public string PackageCount { get; set; }
        public Weight TotalWeight { get; set; }
        public CarrierCodeType CarrierCode { get; set; }
        /// <summary>
        /// XmlSerializer writes CarrierCode only while this is true. Left false, the enum's default
        /// value FDXC is not sent.
        /// </summary>
        [XmlIgnore]
        public bool CarrierCodeSpecified { get; set; }
        [XmlElement(DataType = "nonNegativeInteger")]
        public string OversizePackageCount { get; set; }
        public string Remarks { get; set; }
        public ExpressFreightPickupDetail ExpressFreightDetail { get; set; }
    }

    /// <summary>
    /// Reply body of createPickup, read back from the CreatePickupReply element named in the return
    /// attribute.
    /// </summary>
    [XmlType(Namespace = PickupService.Ns)]
    public class CreatePickupReply
    {
        public NotificationSeverityType HighestSeverity { get; set; }
        /// <summary>
        /// Read and written as repeated Notifications elements directly under the reply, with no
        /// wrapping element. Each element becomes one array item, in document order.
        /// </summary>
        [XmlElement("Notifications")]
        public Notification[] Notifications { get; set; }
        public TransactionDetail TransactionDetail { get; set; }
        public string PickupConfirmationNumber { get; set; }
        public string Location { get; set; }
        public string PRPControlNumber { get; set; }
    }

    /// <summary>
    /// Request body of cancelPickup. It reuses the authentication, client, transaction and version
    /// parts that the create request has.
    /// </summary>
    [XmlType(Namespace = PickupService.Ns)]
    public class CancelPickupRequest
    {
        public WebAuthenticationDetail WebAuthenticationDetail { get; set; }
        public ClientDetail ClientDetail { get; set; }
        public TransactionDetail TransactionDetail { get; set; }
        public VersionId Version { get; set; }
        public CarrierCodeType CarrierCode { get; set; }
        [XmlIgnore]
        public bool CarrierCodeSpecified { get; set; }
        public string PickupConfirmationNumber { get; set; }
        /// <summary>
        /// The date data type writes only the calendar day, in yyyy-MM-dd form. Any time of day
        /// held in the DateTime is dropped.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime ScheduledDate { get; set; }
        /// <summary>
        /// Must be set to true along with ScheduledDate, or the date element is left out.
        /// </summary>
        [XmlIgnore]
        public bool ScheduledDateSpecified { get; set; }
        public string Location { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Only the severity, the notifications and the transaction detail are read from the cancel
    /// reply.
    /// </summary>
    [XmlType(Namespace = PickupService.Ns)]
    public class CancelPickupReply
    {
        public NotificationSeverityType HighestSeverity { get; set; }
        [XmlElement("Notifications")]
        public Notification[] Notifications { get; set; }
        public TransactionDetail TransactionDetail { get; set; }
    }

    [XmlType(Namespace = PickupService.Ns)]
    public class WebAuthenticationDetail
    {
        public WebAuthenticationCredential UserCredential { get; set; }
    }

    /// <summary>
    /// Key and Password travel in the request body as plain elements, not in a SOAP header.
    /// </summary>
    [XmlType(Namespace = PickupService.Ns)]
    public class WebAuthenticationCredential
    {
        public string Key { get; set; }
        public string Password { get; set; }
    }

    [XmlType(Namespace = PickupService.Ns)]
    public class ClientDetail
    {
        public string AccountNumber { get; set; }
        public string MeterNumber { get; set; }
    }

    [XmlType(Namespace = PickupService.Ns)]
    public class TransactionDetail
    {
        public string CustomerTransactionId { get; set; }
    }

    /// <summary>
    /// The service version the requests are written for; the constructor sets it.
    /// </summary>
    [XmlType(Namespace = PickupService.Ns)]
    public class VersionId
    {
        /// <summary>
        /// XmlSerializer also runs this constructor when it reads a Version element, so any values
        /// present in the XML replace these defaults.
        /// </summary>
        public VersionId()
        {
            ServiceId = "disp";
            Major = 22;
            Intermediate = 0;
            Minor = 0;
        }

        public string ServiceId { get; set; }
        public int Major { get; set; }
        public int Intermediate { get; set; }
        public int Minor { get; set; }
    }

    [XmlType(Namespace = PickupService.Ns)]
    public class Notification
    {
        public NotificationSeverityType Severity { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Both members are value types guarded by Specified flags. A Weight with neither flag set is
    /// written as an empty TotalWeight element.
    /// </summary>
    [XmlType(Namespace = PickupService.Ns)]
    public class Weight
    {
        public WeightUnits Units { get; set; }
        [XmlIgnore]
        public bool UnitsSpecified { get; set; }
        public decimal Value { get; set; }
        [XmlIgnore]
        public bool ValueSpecified { get; set; }
    }

    /// <summary>
    /// Units has no Specified flag, so whenever a Dimensions object is present, Units is always
    /// written, as CM unless it was set.
    /// </summary>
    [XmlType(Namespace = PickupService.Ns)]
    public class Dimensions
    {
        [XmlElement(DataType = "nonNegativeInteger")]
        public string Length { get; set; }
        [XmlElement(DataType = "nonNegativeInteger")]
        public string Width { get; set; }
        [XmlElement(DataType = "nonNegativeInteger")]
        public string Height { get; set; }
        public LinearUnits Units { get; set; }
    }

    /// <summary>
    /// Type is sent only when TypeSpecified is true. AccountNumber is sent whenever it is not null.
    /// </summary>
    [XmlType(Namespace = PickupService.Ns)]
    public class AssociatedAccount
    {
        public AssociatedAccountNumberType Type { get; set; }
        [XmlIgnore]
        public bool TypeSpecified { get; set; }
        public string AccountNumber { get; set; }
    }

    /// <summary>
    /// TruckType and TrailerSize each need their Specified flag set. Service and BookingNumber are
    /// strings written whenever they are not null.
    /// </summary>
    [XmlType(Namespace = PickupService.Ns)]
    public class ExpressFreightPickupDetail
    {
        public string Service { get; set; }
        public TruckType TruckType { get; set; }
        [XmlIgnore]
        public bool TruckTypeSpecified { get; set; }
        public TrailerSizeType TrailerSize { get; set; }
        [XmlIgnore]
        public bool TrailerSizeSpecified { get; set; }
        public string BookingNumber { get; set; }
        public Dimensions Dimensions { get; set; }
    }

    [XmlType(Namespace = PickupService.Ns)]
    public class PickupOriginDetail
    {
        public ContactAndAddress PickupLocation { get; set; }
        public PickupBuildingLocationType PackageLocation { get; set; }
        [XmlIgnore]
        public bool PackageLocationSpecified { get; set; }
        /// <summary>
        /// With no DataType this is written as a full xsd:dateTime. Whether an offset or Z is added
        /// depends on the DateTime's Kind.
        /// </summary>
        public DateTime ReadyTimestamp { get; set; }
        [XmlIgnore]
        public bool ReadyTimestampSpecified { get; set; }
        /// <summary>
        /// The time data type writes only the time of day. The date part of the DateTime is
        /// ignored.
        /// </summary>
        [XmlElement(DataType = "time")]
        public DateTime CompanyCloseTime { get; set; }
        [XmlIgnore]
        public bool CompanyCloseTimeSpecified { get; set; }
    }

    [XmlType(Namespace = PickupService.Ns)]
    public class ContactAndAddress
    {
        public Contact Contact { get; set; }
        public Address Address { get; set; }
    }

    [XmlType(Namespace = PickupService.Ns)]
    public class Contact
    {
        public string PersonName { get; set; }
        public string CompanyName { get; set; }
        public string PhoneNumber { get; set; }
    }

    [XmlType(Namespace = PickupService.Ns)]
    public class Address
    {
        /// <summary>
        /// Each line becomes its own StreetLines element, so an array of two lines gives two
        /// sibling elements.
        /// </summary>
        [XmlElement("StreetLines")]
        public string[] StreetLines { get; set; }
        public string City { get; set; }
        public string StateOrProvinceCode { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    /// <summary>
    /// Enum members are serialized by name. Renaming a member changes the text sent and breaks
    /// reading replies that use the old name.
    /// </summary>
    [XmlType(Namespace = PickupService.Ns)]
    public enum NotificationSeverityType { ERROR, FAILURE, NOTE, SUCCESS, WARNING }

    [XmlType(Namespace = PickupService.Ns)]
    public enum CarrierCodeType { FDXC, FDXE, FDXG, FXCC, FXFR }

    [XmlType(Namespace = PickupService.Ns)]
    public enum WeightUnits { KG, LB }

    [XmlType(Namespace = PickupService.Ns)]
    public enum LinearUnits { CM, IN }

    [XmlType(Namespace = PickupService.Ns)]
    public enum AssociatedAccountNumberType { FEDEX_EXPRESS, FEDEX_FREIGHT, FEDEX_GROUND, FEDEX_OFFICE }

    [XmlType(Namespace = PickupService.Ns)]
    public enum TruckType { DROP_TRAILER_AGREEMENT, LIFTGATE, TRACTOR_TRAILER_ACCESS }

    [XmlType(Namespace = PickupService.Ns)]
    public enum TrailerSizeType { TRAILER_28_FT, TRAILER_48_FT, TRAILER_53_FT }

    /// <summary>
    /// FRONT is the default of an unset PackageLocation, and it is written only when
    /// PackageLocationSpecified is true.
    /// </summary>
    [XmlType(Namespace = PickupService.Ns)]
    public enum PickupBuildingLocationType { FRONT, NONE, REAR, SIDE }
}
