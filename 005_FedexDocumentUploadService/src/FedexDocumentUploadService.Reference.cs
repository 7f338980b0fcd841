using System;
using System.Web.Services;
using System.Diagnostics;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.ComponentModel;


/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/uploaddocument/v17")]
public class ImageReferenceDetail {
    
    private ImageId idField;
    
    private bool idFieldSpecified;
    
    private string internalIdField;

    private InternalImageType internalImageTypeField;

    private bool internalImageTypeFieldSpecified;

    /// <remarks/>
    public ImageId Id {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IdSpecified {
        get {
            return this.idFieldSpecified;
        }
        set {
            this.idFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string InternalId {
        get {
            return this.internalIdField;
        }
        set {
            this.internalIdField = value;
        }
    }
    
    /// <remarks/>
    public InternalImageType InternalImageType {
        get {
            return this.internalImageTypeField;
        }
        set {
            this.internalImageTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool InternalImageTypeSpecified {
        get {
            return this.internalImageTypeFieldSpecified;
        }
        set {
            this.internalImageTypeFieldSpecified = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/uploaddocument/v17")]
public class CustomerProvidedImage {
    
    private byte[] imageField;
    
    private ImageReferenceDetail imageReferenceDetailField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
    public byte[] Image {
        get {
            return this.imageField;
        }
        set {
            this.imageField = value;
        }
    }
    
    /// <remarks/>
    public ImageReferenceDetail ImageReferenceDetail {
        get {
            return this.imageReferenceDetailField;
        }
        set {
            this.imageReferenceDetailField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/uploaddocument/v17")]
public class UploadDocumentsWithShipmentDataRequest {
    
    private WebAuthenticationDetail webAuthenticationDetailField;
    
    private ClientDetail clientDetailField;
    
    private TransactionDetail transactionDetailField;
    
    private VersionId versionField;
    
    private RequestedShippingDocumentType[] shippingDocumentTypesToProduceField;
    
    private CustomerProvidedImage[] customerProvidedImagesField;
    
    private RequestedShipment requestedShipmentField;
    
    private CompletedShipmentDetail completedShipmentDetailField;
    
    private UploadDocumentDetail[] documentsField;
    
    private UploadDocumentReferenceDetail[] documentReferencesField;
    
    /// <remarks/>
    public WebAuthenticationDetail WebAuthenticationDetail {
        get {
            return this.webAuthenticationDetailField;
        }
        set {
            this.webAuthenticationDetailField = value;
        }
    }
    
    /// <remarks/>
    public ClientDetail ClientDetail {
        get {
            return this.clientDetailField;
        }
        set {
            this.clientDetailField = value;
        }
    }
    
    /// <remarks/>
    public TransactionDetail TransactionDetail {
        get {
            return this.transactionDetailField;
        }
        set {
            this.transactionDetailField = value;
        }
    }
    
    /// <remarks/>
    public VersionId Version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("ShippingDocumentTypesToProduce")]
    public RequestedShippingDocumentType[] ShippingDocumentTypesToProduce {
        get {
            return this.shippingDocumentTypesToProduceField;
        }
        set {
            this.shippingDocumentTypesToProduceField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CustomerProvidedImages")]
    public CustomerProvidedImage[] CustomerProvidedImages {
        get {
            return this.customerProvidedImagesField;
        }
        set {
            this.customerProvidedImagesField = value;
        }
    }
    
    /// <remarks/>
    public RequestedShipment RequestedShipment {
        get {
            return this.requestedShipmentField;
        }
        set {
            this.requestedShipmentField = value;
        }
    }
    
    /// <remarks/>
    public CompletedShipmentDetail CompletedShipmentDetail {
        get {
            return this.completedShipmentDetailField;
        }
        set {
            this.completedShipmentDetailField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Documents")]
    public UploadDocumentDetail[] Documents {
        get {
            return this.documentsField;
        }
        set {
            this.documentsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("DocumentReferences")]
    public UploadDocumentReferenceDetail[] DocumentReferences {
        get {
            return this.documentReferencesField;
        }
        set {
            this.documentReferencesField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/uploaddocument/v17")]
public class ClientDetail {
    
    private string accountNumberField;
    
    private string meterNumberField;
    
    private string integratorIdField;
    
    private Localization localizationField;
    
    /// <remarks/>
    public string AccountNumber {
        get {
            return this.accountNumberField;
        }
        set {
            this.accountNumberField = value;
        }
    }
    
    /// <remarks/>
    public string MeterNumber {
        get {
            return this.meterNumberField;
        }
        set {
            this.meterNumberField = value;
        }
    }
    
    /// <remarks/>
    public string IntegratorId {
        get {
            return this.integratorIdField;
        }
        set {
            this.integratorIdField = value;
        }
    }
    
    /// <remarks/>
    public Localization Localization {
        get {
            return this.localizationField;
        }
        set {
            this.localizationField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/uploaddocument/v17")]
public class ImageUploadStatusDetail {
    
    private ImageId idField;
    
    private bool idFieldSpecified;
    
    private UploadImageStatusType statusField;
    
    private bool statusFieldSpecified;
    
    private UploadImageStatusInfoType statusInfoField;
    
    private bool statusInfoFieldSpecified;
    
    private string messageField;
    
    /// <remarks/>
    public ImageId Id {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IdSpecified {
        get {
            return this.idFieldSpecified;
        }
        set {
            this.idFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public UploadImageStatusType Status {
        get {
            return this.statusField;
        }
        set {
            this.statusField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool StatusSpecified {
        get {
            return this.statusFieldSpecified;
        }
        set {
            this.statusFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public UploadImageStatusInfoType StatusInfo {
        get {
            return this.statusInfoField;
        }
        set {
            this.statusInfoField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool StatusInfoSpecified {
        get {
            return this.statusInfoFieldSpecified;
        }
        set {
            this.statusInfoFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string Message {
        get {
            return this.messageField;
        }
        set {
            this.messageField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/uploaddocument/v17")]
public class UploadImagesReply {
    
    private NotificationSeverityType highestSeverityField;
    
    private Notification[] notificationsField;
    
    private TransactionDetail transactionDetailField;
    
    private VersionId versionField;
    
    private ImageUploadStatusDetail[] imageStatusesField;
    
    /// <remarks/>
    public NotificationSeverityType HighestSeverity {
        get {
            return this.highestSeverityField;
        }
        set {
            this.highestSeverityField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Notifications")]
    public Notification[] Notifications {
        get {
            return this.notificationsField;
        }
        set {
            this.notificationsField = value;
        }
    }
    
    /// <remarks/>
    public TransactionDetail TransactionDetail {
        get {
            return this.transactionDetailField;
        }
        set {
            this.transactionDetailField = value;
        }
    }
    
    /// <remarks/>
    public VersionId Version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("ImageStatuses")]
    public ImageUploadStatusDetail[] ImageStatuses {
        get {
            return this.imageStatusesField;
        }
        set {
            this.imageStatusesField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/uploaddocument/v17")]
public class UploadImageDetail {
    
    private ImageId idField;
    
    private bool idFieldSpecified;
    
    private byte[] imageField;
    
    /// <remarks/>
    public ImageId Id {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IdSpecified {
        get {
            return this.idFieldSpecified;
        }
        set {
            this.idFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
    public byte[] Image {
        get {
            return this.imageField;
        }
        set {
            this.imageField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/uploaddocument/v17")]
public class UploadImagesRequest {
    
    private WebAuthenticationDetail webAuthenticationDetailField;
    
    private ClientDetail clientDetailField;
    
    private TransactionDetail transactionDetailField;
    
    private VersionId versionField;
    
    private UploadImageDetail[] imagesField;
    
    /// <remarks/>
    public WebAuthenticationDetail WebAuthenticationDetail {
        get {
            return this.webAuthenticationDetailField;
        }
        set {
            this.webAuthenticationDetailField = value;
        }
    }
    
    /// <remarks/>
    public ClientDetail ClientDetail {
        get {
            return this.clientDetailField;
        }
        set {
            this.clientDetailField = value;
        }
    }
    
    /// <remarks/>
    public TransactionDetail TransactionDetail {
        get {
            return this.transactionDetailField;
        }
        set {
            this.transactionDetailField = value;
        }
    }
    
    /// <remarks/>
    public VersionId Version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Images")]
    public UploadImageDetail[] Images {
        get {
            return this.imagesField;
        }
        set {
            this.imagesField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/uploaddocument/v17")]
public class UploadDocumentsReply {
    
    private NotificationSeverityType highestSeverityField;
    
    private Notification[] notificationsField;
    
    private TransactionDetail transactionDetailField;
    
    private VersionId versionField;
    
    private UploadDocumentStatusDetail[] documentStatusesField;
    
    private DocumentRequirementsDetail documentRequirementsField;
    
    /// <remarks/>
    public NotificationSeverityType HighestSeverity {
        get {
            return this.highestSeverityField;
        }
        set {
            this.highestSeverityField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Notifications")]
    public Notification[] Notifications {
        get {
            return this.notificationsField;
        }
        set {
            this.notificationsField = value;
        }
    }
    
    /// <remarks/>
    public TransactionDetail TransactionDetail {
        get {
            return this.transactionDetailField;
        }
        set {
            this.transactionDetailField = value;
        }
    }
    
    /// <remarks/>
    public VersionId Version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("DocumentStatuses")]
    public UploadDocumentStatusDetail[] DocumentStatuses {
        get {
            return this.documentStatusesField;
        }
        set {
            this.documentStatusesField = value;
        }
    }
    
    /// <remarks/>
    public DocumentRequirementsDetail DocumentRequirements {
        get {
            return this.documentRequirementsField;
        }
        set {
            this.documentRequirementsField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/uploaddocument/v17")]
public class PostShipmentUploadDetail {
    
    private string trackingNumberField;

    /// <remarks/>
    public string TrackingNumber {
        get {
            return this.trackingNumberField;
        }
        set {
            this.trackingNumberField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/uploaddocument/v17")]
public class UploadDocumentsProcessingOptionsRequested {
    
    private UploadDocumentsProcessingOptionType[] optionsField;
    
    private PostShipmentUploadDetail postShipmentUploadDetailField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Options")]
    public UploadDocumentsProcessingOptionType[] Options {
        get {
            return this.optionsField;
        }
        set {
            this.optionsField = value;
        }
    }
    
    /// <remarks/>
    public PostShipmentUploadDetail PostShipmentUploadDetail {
        get {
            return this.postShipmentUploadDetailField;
        }
        set {
            this.postShipmentUploadDetailField = value;
        }
    }
}
