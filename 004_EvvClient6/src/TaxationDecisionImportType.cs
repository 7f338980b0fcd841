namespace EvvClient6 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public partial class TaxationDecisionImportType {
        
        private DocumentInformationType documentInformationField;
        
        private string traderDeclarationNumberField;
        
        private string traderReferenceField;
        
        private string bordereauNumberField;
        
        private string accessCodeField;
        
        private System.DateTime acceptanceDateField;
        
        private System.DateTime acceptanceTimeField;
        
        private string declarationTypeField;
        
        private TaxationDecisionImportTypeCorrectionCode correctionCodeField;
        
        private string reasonField;
        
        private string dispatchCountryField;
        
        private ConfirmationCode dispatchCountryConfirmationField;
        
        private bool dispatchCountryConfirmationFieldSpecified;
        
        private TransportMeansType transportMeansField;
        
        private YesNoCode transportInContainerField;
        
        private ContainerType[] containerField;
        
        private PreviousDocumentType[] previousDocumentField;
        
        private SpecialMentionType[] specialMentionField;
        
        private CustomsOfficeType customsOfficeField;
        
        private TaxationDecisionImportTypeConsignor consignorField;
        
        private TaxationDecisionImportTypeImporter importerField;
        
        private TaxationDecisionImportTypeConsignee consigneeField;
        
        private DeclarantType declarantField;
        
        private TaxationDecisionImportTypeAuthorizedConsignee authorizedConsigneeField;
        
        private ValuationSummaryType valuationSummaryField;
        
        private string incotermsField;
        
        private string invoiceCurrencyTypeField;
        
        private string numberOfGoodsItemsField;
        
        private GoodsItemType[] goodsItemField;
        
        private LegalAdvisoryType[] legalAdvisoryField;
        
        private object[] commentField;
        
        private object[] otherElementsField;
        
        /// <remarks/>
        public DocumentInformationType documentInformation {
            get {
                return this.documentInformationField;
            }
            set {
                this.documentInformationField = value;
            }
        }
        
        /// <remarks/>
        public string traderDeclarationNumber {
            get {
                return this.traderDeclarationNumberField;
            }
            set {
                this.traderDeclarationNumberField = value;
            }
        }
        
        /// <remarks/>
        public string traderReference {
            get {
                return this.traderReferenceField;
            }
            set {
                this.traderReferenceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string bordereauNumber {
            get {
                return this.bordereauNumberField;
            }
            set {
                this.bordereauNumberField = value;
            }
        }
        
        /// <remarks/>
        public string accessCode {
            get {
                return this.accessCodeField;
            }
            set {
                this.accessCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime acceptanceDate {
            get {
                return this.acceptanceDateField;
            }
            set {
                this.acceptanceDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
        public System.DateTime acceptanceTime {
            get {
                return this.acceptanceTimeField;
            }
            set {
                this.acceptanceTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string declarationType {
            get {
                return this.declarationTypeField;
            }
            set {
                this.declarationTypeField = value;
            }
        }
        
        /// <remarks/>
        public TaxationDecisionImportTypeCorrectionCode correctionCode {
            get {
                return this.correctionCodeField;
            }
            set {
                this.correctionCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string reason {
            get {
                return this.reasonField;
            }
            set {
                this.reasonField = value;
            }
        }
        
        /// <remarks/>
        public string dispatchCountry {
            get {
                return this.dispatchCountryField;
            }
            set {
                this.dispatchCountryField = value;
            }
        }
        
        /// <remarks/>
        public ConfirmationCode dispatchCountryConfirmation {
            get {
                return this.dispatchCountryConfirmationField;
            }
            set {
                this.dispatchCountryConfirmationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dispatchCountryConfirmationSpecified {
            get {
                return this.dispatchCountryConfirmationFieldSpecified;
            }
            set {
                this.dispatchCountryConfirmationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public TransportMeansType transportMeans {
            get {
                return this.transportMeansField;
            }
            set {
                this.transportMeansField = value;
            }
        }
        
        /// <remarks/>
        public YesNoCode transportInContainer {
            get {
                return this.transportInContainerField;
            }
            set {
                this.transportInContainerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("container")]
        public ContainerType[] container {
            get {
                return this.containerField;
            }
            set {
                this.containerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("previousDocument")]
        public PreviousDocumentType[] previousDocument {
            get {
                return this.previousDocumentField;
            }
            set {
                this.previousDocumentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("specialMention")]
        public SpecialMentionType[] specialMention {
            get {
                return this.specialMentionField;
            }
            set {
                this.specialMentionField = value;
            }
        }
        
        /// <remarks/>
        public CustomsOfficeType customsOffice {
            get {
                return this.customsOfficeField;
            }
            set {
                this.customsOfficeField = value;
            }
        }
        
        /// <remarks/>
        public TaxationDecisionImportTypeConsignor consignor {
            get {
                return this.consignorField;
            }
            set {
                this.consignorField = value;
            }
        }
        
        /// <remarks/>
        public TaxationDecisionImportTypeImporter importer {
            get {
                return this.importerField;
            }
            set {
                this.importerField = value;
            }
        }
        
        /// <remarks/>
        public TaxationDecisionImportTypeConsignee consignee {
            get {
                return this.consigneeField;
            }
            set {
                this.consigneeField = value;
            }
        }
        
        /// <remarks/>
        public DeclarantType declarant {
            get {
                return this.declarantField;
            }
            set {
                this.declarantField = value;
            }
        }
        
        /// <remarks/>
        public TaxationDecisionImportTypeAuthorizedConsignee authorizedConsignee {
            get {
                return this.authorizedConsigneeField;
            }
            set {
                this.authorizedConsigneeField = value;
            }
        }
        
        /// <remarks/>
        public ValuationSummaryType valuationSummary {
            get {
                return this.valuationSummaryField;
            }
            set {
                this.valuationSummaryField = value;
            }
        }
        
        /// <remarks/>
        public string incoterms {
            get {
                return this.incotermsField;
            }
            set {
                this.incotermsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string invoiceCurrencyType {
            get {
                return this.invoiceCurrencyTypeField;
            }
            set {
                this.invoiceCurrencyTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string numberOfGoodsItems {
            get {
                return this.numberOfGoodsItemsField;
            }
            set {
                this.numberOfGoodsItemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("goodsItem")]
        public GoodsItemType[] goodsItem {
            get {
                return this.goodsItemField;
            }
            set {
                this.goodsItemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("legalAdvisory")]
        public LegalAdvisoryType[] legalAdvisory {
            get {
                return this.legalAdvisoryField;
            }
            set {
                this.legalAdvisoryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("comment")]
        public object[] comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("otherElements")]
        public object[] otherElements {
            get {
                return this.otherElementsField;
            }
            set {
                this.otherElementsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public partial class TaxationDecisionImportTypeConsignor : AddressType {
        
        private string consignorReferenceField;
        
        /// <remarks/>
        public string consignorReference {
            get {
                return this.consignorReferenceField;
            }
            set {
                this.consignorReferenceField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public partial class TaxationDecisionImportTypeImporter : AddressType {
        
        private string importerReferenceField;
        
        /// <remarks/>
        public string importerReference {
            get {
                return this.importerReferenceField;
            }
            set {
                this.importerReferenceField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public partial class TaxationDecisionImportTypeConsignee : AddressType {
        
        private string consigneeReferenceField;
        
        /// <remarks/>
        public string consigneeReference {
            get {
                return this.consigneeReferenceField;
            }
            set {
                this.consigneeReferenceField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public partial class TaxationDecisionImportTypeAuthorizedConsignee : AddressType {
        
        private string authorizedConsigneeReferenceField;
        
        /// <remarks/>
        public string authorizedConsigneeReference {
            get {
                return this.authorizedConsigneeReferenceField;
            }
            set {
                this.authorizedConsigneeReferenceField = value;
            }
        }
    }
}
