/*
 * Defines a document/literal SOAP client that uploads documents, with the request, notification,
 * status and enum types it uses, all in one XML namespace. A caller builds an
 * UploadDocumentsRequest with credentials, client and transaction details, a version, origin and
 * destination country codes, an optional usage and one Documents element per file. It then calls
 * uploadDocuments. Because the parameter style is bare, the request object is the SOAP body
 * element itself, and the reply element comes back as the result. The empty classes and enums near
 * the end only put their names in the same namespace.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

/// <summary>
/// Client of the upload-document web service (document/literal): uploadDocuments. Completes the types of
/// FedexDocumentUploadService.Reference.cs.
/// </summary>
[WebServiceBinding(Name = "UploadDocumentServiceSoapBinding", Namespace = UploadDocumentService.Ns)]
public class UploadDocumentService : SoapHttpClientProtocol
{
    /// <summary>
    /// Shared by the binding, the SOAP action, every XmlType and the body elements, so changing it
    /// moves all of them to another namespace together.
    /// </summary>
    public const string Ns = "http://fedex.com/ws/uploaddocument/v17";

    /// <summary>
    /// Bare parameter style sends UploadDocumentsRequest as the body's only element, with no
    /// operation wrapper around it.
    /// </summary>
    [SoapDocumentMethod(Ns + "/uploadDocuments", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
    [return: XmlElement("UploadDocumentsReply", Namespace = Ns)]
    public UploadDocumentsReply uploadDocuments([XmlElement(Namespace = Ns)] UploadDocumentsRequest UploadDocumentsRequest)
    {
        // Part 0 of the reply is the UploadDocumentsReply element, cast to its class.
        return (UploadDocumentsReply)Invoke("uploadDocuments", new object[] { UploadDocumentsRequest })[0];
    }
}

[XmlType(Namespace = UploadDocumentService.Ns)]
public class UploadDocumentsRequest
{
    public WebAuthenticationDetail WebAuthenticationDetail { get; set; }
    public ClientDetail ClientDetail { get; set; }
    public TransactionDetail TransactionDetail { get; set; }
    public VersionId Version { get; set; }
    public string OriginCountryCode { get; set; }
    public string DestinationCountryCode { get; set; }
    public DocumentUsageType Usage { get; set; }
    /// <summary>
    /// Usage is written only when UsageSpecified is true; with the default false no Usage element
    /// is sent.
    /// </summary>
    [XmlIgnore]
    public bool UsageSpecified { get; set; }
    /// <summary>
    /// Each document is a repeated Documents element directly inside the request, with no wrapper.
    /// </summary>
    [XmlElement("Documents")]
    public UploadDocumentDetail[] Documents { get; set; }
}

[XmlType(Namespace = UploadDocumentService.Ns)]
public class WebAuthenticationDetail
{
    public WebAuthenticationCredential UserCredential { get; set; }
}

[XmlType(Namespace = UploadDocumentService.Ns)]
public class WebAuthenticationCredential
{
    public string Key { get; set; }
    public string Password { get; set; }
}

[XmlType(Namespace = UploadDocumentService.Ns)]
public class TransactionDetail
{
    public string CustomerTransactionId { get; set; }
}

/// <summary>
/// The service version the requests are written for; the constructor sets it.
/// </summary>
[XmlType(Namespace = UploadDocumentService.Ns)]
public class VersionId
{
    /// <summary>
    /// Every new instance starts as service cdus version 17.0.0, matching the v17 at the end of Ns,
    /// so a request needs no further version setup.
    /// </summary>
    public VersionId()
    {
        ServiceId = "cdus";
        Major = 17;
        Intermediate = 0;
        Minor = 0;
    }

    public string ServiceId { get; set; }
    public int Major { get; set; }
    public int Intermediate { get; set; }
    public int Minor { get; set; }
}

[XmlType(Namespace = UploadDocumentService.Ns)]
public class Notification
{
    public NotificationSeverityType Severity { get; set; }
    public string Code { get; set; }
    public string Message { get; set; }
}

[XmlType(Namespace = UploadDocumentService.Ns)]
public class UploadDocumentDetail
{
    /// <summary>
    /// A string because the serializer maps the nonNegativeInteger type to string; the schema
    /// allows only whole numbers of 0 or more, such as 1.
    /// </summary>
    [XmlElement(DataType = "nonNegativeInteger")]
    public string LineNumber { get; set; }
    public string CustomerReference { get; set; }
    public UploadDocumentType DocumentType { get; set; }
    [XmlIgnore]
    public bool DocumentTypeSpecified { get; set; }
    public string FileName { get; set; }
    /// <summary>
    /// The file bytes are sent as base64 text in DocumentContent.
    /// </summary>
    [XmlElement(DataType = "base64Binary")]
    public byte[] DocumentContent { get; set; }
    /// <summary>
    /// Sent as an xs:date only when ExpirationDateSpecified is true; any time of day is dropped.
    /// </summary>
    [XmlElement(DataType = "date")]
    public DateTime ExpirationDate { get; set; }
    [XmlIgnore]
    public bool ExpirationDateSpecified { get; set; }
}

[XmlType(Namespace = UploadDocumentService.Ns)]
public class UploadDocumentStatusDetail
{
    [XmlElement(DataType = "nonNegativeInteger")]
    public string LineNumber { get; set; }
    public string CustomerReference { get; set; }
    public UploadDocumentType DocumentType { get; set; }
    [XmlIgnore]
    public bool DocumentTypeSpecified { get; set; }
    public string FileName { get; set; }
    /// <summary>
    /// In a reply, StatusSpecified is true only if a Status element arrived; otherwise Status reads
    /// as ERROR, the enum's first member, so check the flag first.
    /// </summary>
    public UploadDocumentStatusType Status { get; set; }
    [XmlIgnore]
    public bool StatusSpecified { get; set; }
    /// <summary>
    /// Likewise StatusInfoSpecified tells whether StatusInfo was present, since the default value
    /// is DOCUMENT_CONTENT_FAILED_VIRUS_CHECK.
    /// </summary>
    public UploadDocumentStatusInfoType StatusInfo { get; set; }
    [XmlIgnore]
    public bool StatusInfoSpecified { get; set; }
    public string Message { get; set; }
    public string DocumentId { get; set; }
}

/// <summary>
/// Severity names are written and read as the exact member text, e.g. SUCCESS.
/// </summary>
[XmlType(Namespace = UploadDocumentService.Ns)]
public enum NotificationSeverityType { ERROR, FAILURE, NOTE, SUCCESS, WARNING }

[XmlType(Namespace = UploadDocumentService.Ns)]
public enum DocumentUsageType { CUSTOMER_INFORMATION, ELECTRONIC_TRADE_DOCUMENTS }

[XmlType(Namespace = UploadDocumentService.Ns)]
public enum UploadDocumentType { CERTIFICATE_OF_ORIGIN, COMMERCIAL_INVOICE, ETD_LABEL, NAFTA_CERTIFICATE_OF_ORIGIN, OTHER, PRO_FORMA_INVOICE }

[XmlType(Namespace = UploadDocumentService.Ns)]
public enum UploadDocumentStatusType { ERROR, FAILURE, SUCCESS }

[XmlType(Namespace = UploadDocumentService.Ns)]
public enum UploadDocumentStatusInfoType { DOCUMENT_CONTENT_FAILED_VIRUS_CHECK, UPLOAD_NOT_ATTEMPTED }

// Named by the types of FedexDocumentUploadService.Reference.cs that the program does not use; no member of them is used.

[XmlType(Namespace = UploadDocumentService.Ns)]
public class Localization
{
}

[XmlType(Namespace = UploadDocumentService.Ns)]
public class DocumentRequirementsDetail
{
}

[XmlType(Namespace = UploadDocumentService.Ns)]
public class UploadDocumentReferenceDetail
{
}

[XmlType(Namespace = UploadDocumentService.Ns)]
public class RequestedShipment
{
}

[XmlType(Namespace = UploadDocumentService.Ns)]
public class CompletedShipmentDetail
{
}

[XmlType(Namespace = UploadDocumentService.Ns)]
public enum ImageId { }

[XmlType(Namespace = UploadDocumentService.Ns)]
public enum InternalImageType { }

[XmlType(Namespace = UploadDocumentService.Ns)]
public enum RequestedShippingDocumentType { }

[XmlType(Namespace = UploadDocumentService.Ns)]
public enum UploadImageStatusType { }

[XmlType(Namespace = UploadDocumentService.Ns)]
public enum UploadImageStatusInfoType { }

[XmlType(Namespace = UploadDocumentService.Ns)]
public enum UploadDocumentsProcessingOptionType { }
