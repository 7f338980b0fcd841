namespace EvvClient6
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class TaxationDecisionExportType
    {
        
        private DocumentInformationType documentInformationField;
        
        private string traderDeclarationNumberField;
        
        private string traderReferenceField;
        
        private string accessCodeField;
        
        private System.DateTime acceptanceDateField;
        
        private System.DateTime acceptanceTimeField;
        
        private string declarationTypeField;
        
        private TaxationDecisionExportTypeCorrectionCode correctionCodeField;
        
        private string reasonField;
        
        private string deliveryDestinationField;
        
        private TransportMeansType transportMeansField;
        
        private YesNoCode transportInContainerField;
        
        private ContainerType[] containerField;
        
        private PreviousDocumentType[] previousDocumentField;
        
        private SpecialMentionType[] specialMentionField;
        
        private CustomsOfficeType customsOfficeField;
        
        private TaxationDecisionExportTypeConsignor consignorField;
        
        private TaxationDecisionExportTypeConsignee consigneeField;
        
        private DeclarantType declarantField;
        
        private TaxationDecisionExportTypeCarrier carrierField;
        
        private string vATNumberField;
        
        private YesNoCode vATSuffixField;
        
        private bool vATSuffixFieldSpecified;
        
        private string incotermsField;
        
        private string invoiceCurrencyTypeField;
        
        private string numberOfGoodsItemsField;
        
        private GoodsItemType[] goodsItemField;
        
        private LegalAdvisoryType[] legalAdvisoryField;
        
        private object[] commentField;
        
        private object[] otherElementsField;
        
        public DocumentInformationType documentInformation
        {
            get
            {
                return this.documentInformationField;
            }
            set
            {
                this.documentInformationField = value;
            }
        }
        
        public string traderDeclarationNumber
        {
            get
            {
                return this.traderDeclarationNumberField;
            }
            set
            {
                this.traderDeclarationNumberField = value;
            }
        }
        
        public string traderReference
        {
            get
            {
                return this.traderReferenceField;
            }
            set
            {
                this.traderReferenceField = value;
            }
        }
        
        public string accessCode
        {
            get
            {
                return this.accessCodeField;
            }
            set
            {
                this.accessCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime acceptanceDate
        {
            get
            {
                return this.acceptanceDateField;
            }
            set
            {
                this.acceptanceDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
        public System.DateTime acceptanceTime
        {
            get
            {
                return this.acceptanceTimeField;
            }
            set
            {
                this.acceptanceTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string declarationType
        {
            get
            {
                return this.declarationTypeField;
            }
            set
            {
                this.declarationTypeField = value;
            }
        }
        
        public TaxationDecisionExportTypeCorrectionCode correctionCode
        {
            get
            {
                return this.correctionCodeField;
            }
            set
            {
                this.correctionCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string reason
        {
            get
            {
                return this.reasonField;
            }
            set
            {
                this.reasonField = value;
            }
        }
        
        public string deliveryDestination
        {
            get
            {
                return this.deliveryDestinationField;
            }
            set
            {
                this.deliveryDestinationField = value;
            }
        }
        
        public TransportMeansType transportMeans
        {
            get
            {
                return this.transportMeansField;
            }
            set
            {
                this.transportMeansField = value;
            }
        }
        
        public YesNoCode transportInContainer
        {
            get
            {
                return this.transportInContainerField;
            }
            set
            {
                this.transportInContainerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("container")]
        public ContainerType[] container
        {
            get
            {
                return this.containerField;
            }
            set
            {
                this.containerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("previousDocument")]
        public PreviousDocumentType[] previousDocument
        {
            get
            {
                return this.previousDocumentField;
            }
            set
            {
                this.previousDocumentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("specialMention")]
        public SpecialMentionType[] specialMention
        {
            get
            {
                return this.specialMentionField;
            }
            set
            {
                this.specialMentionField = value;
            }
        }
        
        public CustomsOfficeType customsOffice
        {
            get
            {
                return this.customsOfficeField;
            }
            set
            {
                this.customsOfficeField = value;
            }
        }
        
        public TaxationDecisionExportTypeConsignor consignor
        {
            get
            {
                return this.consignorField;
            }
            set
            {
                this.consignorField = value;
            }
        }
        
        public TaxationDecisionExportTypeConsignee consignee
        {
            get
            {
                return this.consigneeField;
            }
            set
            {
                this.consigneeField = value;
            }
        }
        
        public DeclarantType declarant
        {
            get
            {
                return this.declarantField;
            }
            set
            {
                this.declarantField = value;
            }
        }
        
        public TaxationDecisionExportTypeCarrier carrier
        {
            get
            {
                return this.carrierField;
            }
            set
            {
                this.carrierField = value;
            }
        }
        
        public string VATNumber
        {
            get
            {
                return this.vATNumberField;
            }
            set
            {
                this.vATNumberField = value;
            }
        }
        
        public YesNoCode VATSuffix
        {
            get
            {
                return this.vATSuffixField;
            }
            set
            {
                this.vATSuffixField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VATSuffixSpecified
        {
            get
            {
                return this.vATSuffixFieldSpecified;
            }
            set
            {
                this.vATSuffixFieldSpecified = value;
            }
        }
        
        public string incoterms
        {
            get
            {
                return this.incotermsField;
            }
            set
            {
                this.incotermsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string invoiceCurrencyType
        {
            get
            {
                return this.invoiceCurrencyTypeField;
            }
            set
            {
                this.invoiceCurrencyTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string numberOfGoodsItems
        {
            get
            {
                return this.numberOfGoodsItemsField;
            }
            set
            {
                this.numberOfGoodsItemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("goodsItem")]
        public GoodsItemType[] goodsItem
        {
            get
            {
                return this.goodsItemField;
            }
            set
            {
                this.goodsItemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("legalAdvisory")]
        public LegalAdvisoryType[] legalAdvisory
        {
            get
            {
                return this.legalAdvisoryField;
            }
            set
            {
                this.legalAdvisoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("comment")]
        public object[] comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("otherElements")]
        public object[] otherElements
        {
            get
            {
                return this.otherElementsField;
            }
            set
            {
                this.otherElementsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class DocumentInformationType
    {
        
        private DocumentTypeList documentTypeField;
        
        private bool documentTypeFieldSpecified;
        
        private string documentTitleField;
        
        private string documentSubTitleField;
        
        private System.DateTime documentDateField;
        
        private System.DateTime documentTimeField;
        
        private string documentNumberField;
        
        private string documentVersionField;
        
        private string documentLanguageField;
        
        public DocumentTypeList documentType
        {
            get
            {
                return this.documentTypeField;
            }
            set
            {
                this.documentTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool documentTypeSpecified
        {
            get
            {
                return this.documentTypeFieldSpecified;
            }
            set
            {
                this.documentTypeFieldSpecified = value;
            }
        }
        
        public string documentTitle
        {
            get
            {
                return this.documentTitleField;
            }
            set
            {
                this.documentTitleField = value;
            }
        }
        
        public string documentSubTitle
        {
            get
            {
                return this.documentSubTitleField;
            }
            set
            {
                this.documentSubTitleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime documentDate
        {
            get
            {
                return this.documentDateField;
            }
            set
            {
                this.documentDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
        public System.DateTime documentTime
        {
            get
            {
                return this.documentTimeField;
            }
            set
            {
                this.documentTimeField = value;
            }
        }
        
        public string documentNumber
        {
            get
            {
                return this.documentNumberField;
            }
            set
            {
                this.documentNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string documentVersion
        {
            get
            {
                return this.documentVersionField;
            }
            set
            {
                this.documentVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="language")]
        public string documentLanguage
        {
            get
            {
                return this.documentLanguageField;
            }
            set
            {
                this.documentLanguageField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class TransportMeansType
    {
        
        private string transportModeField;
        
        private string transportationTypeField;
        
        private string transportationCountryField;
        
        private string transportationNumberField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string transportMode
        {
            get
            {
                return this.transportModeField;
            }
            set
            {
                this.transportModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string transportationType
        {
            get
            {
                return this.transportationTypeField;
            }
            set
            {
                this.transportationTypeField = value;
            }
        }
        
        public string transportationCountry
        {
            get
            {
                return this.transportationCountryField;
            }
            set
            {
                this.transportationCountryField = value;
            }
        }
        
        public string transportationNumber
        {
            get
            {
                return this.transportationNumberField;
            }
            set
            {
                this.transportationNumberField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class ContainerType
    {
        
        private string containerNumberField;
        
        public string containerNumber
        {
            get
            {
                return this.containerNumberField;
            }
            set
            {
                this.containerNumberField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class PreviousDocumentType
    {
        
        private string previousDocumentTypeField;
        
        private string previousDocumentReferenceField;
        
        private string additionalInformationField;
        
        public string previousDocumentType
        {
            get
            {
                return this.previousDocumentTypeField;
            }
            set
            {
                this.previousDocumentTypeField = value;
            }
        }
        
        public string previousDocumentReference
        {
            get
            {
                return this.previousDocumentReferenceField;
            }
            set
            {
                this.previousDocumentReferenceField = value;
            }
        }
        
        public string additionalInformation
        {
            get
            {
                return this.additionalInformationField;
            }
            set
            {
                this.additionalInformationField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class SpecialMentionType
    {
        
        private string sequenceNumberField;
        
        private string textField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string sequenceNumber
        {
            get
            {
                return this.sequenceNumberField;
            }
            set
            {
                this.sequenceNumberField = value;
            }
        }
        
        public string text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class CustomsOfficeType
    {
        
        private string customsOfficeNumberField;
        
        private string phoneNumberField;
        
        private string nameField;
        
        private string addressSupplement1Field;
        
        private string addressSupplement2Field;
        
        private string streetField;
        
        private string postalCodeField;
        
        private string cityField;
        
        private string countryField;
        
        public string customsOfficeNumber
        {
            get
            {
                return this.customsOfficeNumberField;
            }
            set
            {
                this.customsOfficeNumberField = value;
            }
        }
        
        public string phoneNumber
        {
            get
            {
                return this.phoneNumberField;
            }
            set
            {
                this.phoneNumberField = value;
            }
        }
        
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
        
        public string addressSupplement1
        {
            get
            {
                return this.addressSupplement1Field;
            }
            set
            {
                this.addressSupplement1Field = value;
            }
        }
        
        public string addressSupplement2
        {
            get
            {
                return this.addressSupplement2Field;
            }
            set
            {
                this.addressSupplement2Field = value;
            }
        }
        
        public string street
        {
            get
            {
                return this.streetField;
            }
            set
            {
                this.streetField = value;
            }
        }
        
        public string postalCode
        {
            get
            {
                return this.postalCodeField;
            }
            set
            {
                this.postalCodeField = value;
            }
        }
        
        public string city
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
            }
        }
        
        public string country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class TaxationDecisionExportTypeConsignor : AddressType
    {
        
        private string consignorReferenceField;
        
        public string consignorReference
        {
            get
            {
                return this.consignorReferenceField;
            }
            set
            {
                this.consignorReferenceField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class AddressType
    {
        
        private string nameField;
        
        private string addressSupplement1Field;
        
        private string addressSupplement2Field;
        
        private string streetField;
        
        private string addressSupplement3Field;
        
        private string postalCodeField;
        
        private string cityField;
        
        private string countryField;
        
        private string traderIdentificationNumberField;
        
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
        
        public string addressSupplement1
        {
            get
            {
                return this.addressSupplement1Field;
            }
            set
            {
                this.addressSupplement1Field = value;
            }
        }
        
        public string addressSupplement2
        {
            get
            {
                return this.addressSupplement2Field;
            }
            set
            {
                this.addressSupplement2Field = value;
            }
        }
        
        public string street
        {
            get
            {
                return this.streetField;
            }
            set
            {
                this.streetField = value;
            }
        }
        
        public string addressSupplement3
        {
            get
            {
                return this.addressSupplement3Field;
            }
            set
            {
                this.addressSupplement3Field = value;
            }
        }
        
        public string postalCode
        {
            get
            {
                return this.postalCodeField;
            }
            set
            {
                this.postalCodeField = value;
            }
        }
        
        public string city
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
            }
        }
        
        public string country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
            }
        }
        
        public string traderIdentificationNumber
        {
            get
            {
                return this.traderIdentificationNumberField;
            }
            set
            {
                this.traderIdentificationNumberField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class TaxationDecisionExportTypeConsignee : AddressType
    {
        
        private string consigneeReferenceField;
        
        public string consigneeReference
        {
            get
            {
                return this.consigneeReferenceField;
            }
            set
            {
                this.consigneeReferenceField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class TaxationDecisionExportTypeCarrier : AddressType
    {
        
        private string carrierReferenceField;
        
        public string carrierReference
        {
            get
            {
                return this.carrierReferenceField;
            }
            set
            {
                this.carrierReferenceField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class GoodsItemType
    {
        
        private string customsItemNumberField;
        
        private string descriptionField;
        
        private string commodityCodeField;
        
        private ConfirmationCode commodityCodeConfirmationField;
        
        private bool commodityCodeConfirmationFieldSpecified;
        
        private string customsFavourCodeField;
        
        private string statisticalCodeField;
        
        private decimal grossMassField;
        
        private ConfirmationCode grossMassConfirmationField;
        
        private bool grossMassConfirmationFieldSpecified;
        
        private decimal netMassField;
        
        private bool netMassFieldSpecified;
        
        private ConfirmationCode netMassConfirmationField;
        
        private bool netMassConfirmationFieldSpecified;
        
        private decimal customsNetWeightField;
        
        private bool customsNetWeightFieldSpecified;
        
        private decimal additionalUnitField;
        
        private bool additionalUnitFieldSpecified;
        
        private ConfirmationCode additionalUnitConfirmationField;
        
        private bool additionalUnitConfirmationFieldSpecified;
        
        private YesNoCode materialCheckField;
        
        private bool materialCheckFieldSpecified;
        
        private string storageTypeField;
        
        private string permitObligationField;
        
        private string nonCustomsLawObligationField;
        
        private StatisticType statisticField;
        
        private OriginType originField;
        
        private RepairAndRefinementType repairAndRefinementField;
        
        private GoodsItemTypeGoodsItemDetail[] goodsItemDetailsField;
        
        private RefundType refundField;
        
        private PackagingType[] packagingField;
        
        private ValuationDetailsType valuationDetailsField;
        
        private SpecialMentionType[] specialMentionField;
        
        private ProducedDocumentType[] producedDocumentField;
        
        private PermitType[] permitField;
        
        private NonCustomsLawType[] nonCustomsLawField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string customsItemNumber
        {
            get
            {
                return this.customsItemNumberField;
            }
            set
            {
                this.customsItemNumberField = value;
            }
        }
        
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }
        
        public string commodityCode
        {
            get
            {
                return this.commodityCodeField;
            }
            set
            {
                this.commodityCodeField = value;
            }
        }
        
        public ConfirmationCode commodityCodeConfirmation
        {
            get
            {
                return this.commodityCodeConfirmationField;
            }
            set
            {
                this.commodityCodeConfirmationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool commodityCodeConfirmationSpecified
        {
            get
            {
                return this.commodityCodeConfirmationFieldSpecified;
            }
            set
            {
                this.commodityCodeConfirmationFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string customsFavourCode
        {
            get
            {
                return this.customsFavourCodeField;
            }
            set
            {
                this.customsFavourCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string statisticalCode
        {
            get
            {
                return this.statisticalCodeField;
            }
            set
            {
                this.statisticalCodeField = value;
            }
        }
        
        public decimal grossMass
        {
            get
            {
                return this.grossMassField;
            }
            set
            {
                this.grossMassField = value;
            }
        }
        
        public ConfirmationCode grossMassConfirmation
        {
            get
            {
                return this.grossMassConfirmationField;
            }
            set
            {
                this.grossMassConfirmationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool grossMassConfirmationSpecified
        {
            get
            {
                return this.grossMassConfirmationFieldSpecified;
            }
            set
            {
                this.grossMassConfirmationFieldSpecified = value;
            }
        }
        
        public decimal netMass
        {
            get
            {
                return this.netMassField;
            }
            set
            {
                this.netMassField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool netMassSpecified
        {
            get
            {
                return this.netMassFieldSpecified;
            }
            set
            {
                this.netMassFieldSpecified = value;
            }
        }
        
        public ConfirmationCode netMassConfirmation
        {
            get
            {
                return this.netMassConfirmationField;
            }
            set
            {
                this.netMassConfirmationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool netMassConfirmationSpecified
        {
            get
            {
                return this.netMassConfirmationFieldSpecified;
            }
            set
            {
                this.netMassConfirmationFieldSpecified = value;
            }
        }
        
        public decimal customsNetWeight
        {
            get
            {
                return this.customsNetWeightField;
            }
            set
            {
                this.customsNetWeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool customsNetWeightSpecified
        {
            get
            {
                return this.customsNetWeightFieldSpecified;
            }
            set
            {
                this.customsNetWeightFieldSpecified = value;
            }
        }
        
        public decimal additionalUnit
        {
            get
            {
                return this.additionalUnitField;
            }
            set
            {
                this.additionalUnitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool additionalUnitSpecified
        {
            get
            {
                return this.additionalUnitFieldSpecified;
            }
            set
            {
                this.additionalUnitFieldSpecified = value;
            }
        }
        
        public ConfirmationCode additionalUnitConfirmation
        {
            get
            {
                return this.additionalUnitConfirmationField;
            }
            set
            {
                this.additionalUnitConfirmationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool additionalUnitConfirmationSpecified
        {
            get
            {
                return this.additionalUnitConfirmationFieldSpecified;
            }
            set
            {
                this.additionalUnitConfirmationFieldSpecified = value;
            }
        }
        
        public YesNoCode materialCheck
        {
            get
            {
                return this.materialCheckField;
            }
            set
            {
                this.materialCheckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool materialCheckSpecified
        {
            get
            {
                return this.materialCheckFieldSpecified;
            }
            set
            {
                this.materialCheckFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string storageType
        {
            get
            {
                return this.storageTypeField;
            }
            set
            {
                this.storageTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string permitObligation
        {
            get
            {
                return this.permitObligationField;
            }
            set
            {
                this.permitObligationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string nonCustomsLawObligation
        {
            get
            {
                return this.nonCustomsLawObligationField;
            }
            set
            {
                this.nonCustomsLawObligationField = value;
            }
        }
        
        public StatisticType statistic
        {
            get
            {
                return this.statisticField;
            }
            set
            {
                this.statisticField = value;
            }
        }
        
        public OriginType origin
        {
            get
            {
                return this.originField;
            }
            set
            {
                this.originField = value;
            }
        }
        
        public RepairAndRefinementType repairAndRefinement
        {
            get
            {
                return this.repairAndRefinementField;
            }
            set
            {
                this.repairAndRefinementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("goodsItemDetail", IsNullable=false)]
        public GoodsItemTypeGoodsItemDetail[] goodsItemDetails
        {
            get
            {
                return this.goodsItemDetailsField;
            }
            set
            {
                this.goodsItemDetailsField = value;
            }
        }
        
        public RefundType refund
        {
            get
            {
                return this.refundField;
            }
            set
            {
                this.refundField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("packaging")]
        public PackagingType[] packaging
        {
            get
            {
                return this.packagingField;
            }
            set
            {
                this.packagingField = value;
            }
        }
        
        public ValuationDetailsType valuationDetails
        {
            get
            {
                return this.valuationDetailsField;
            }
            set
            {
                this.valuationDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("specialMention")]
        public SpecialMentionType[] specialMention
        {
            get
            {
                return this.specialMentionField;
            }
            set
            {
                this.specialMentionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("producedDocument")]
        public ProducedDocumentType[] producedDocument
        {
            get
            {
                return this.producedDocumentField;
            }
            set
            {
                this.producedDocumentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("permit")]
        public PermitType[] permit
        {
            get
            {
                return this.permitField;
            }
            set
            {
                this.permitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("nonCustomsLaw")]
        public NonCustomsLawType[] nonCustomsLaw
        {
            get
            {
                return this.nonCustomsLawField;
            }
            set
            {
                this.nonCustomsLawField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class StatisticType
    {
        
        private string customsClearanceTypeField;
        
        private StatisticTypeCommercialGood commercialGoodField;
        
        private string statisticalValueField;
        
        private ConfirmationCode statisticalValueConfirmationField;
        
        private bool statisticalValueConfirmationFieldSpecified;
        
        private YesNoCode repairField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string customsClearanceType
        {
            get
            {
                return this.customsClearanceTypeField;
            }
            set
            {
                this.customsClearanceTypeField = value;
            }
        }
        
        public StatisticTypeCommercialGood commercialGood
        {
            get
            {
                return this.commercialGoodField;
            }
            set
            {
                this.commercialGoodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string statisticalValue
        {
            get
            {
                return this.statisticalValueField;
            }
            set
            {
                this.statisticalValueField = value;
            }
        }
        
        public ConfirmationCode statisticalValueConfirmation
        {
            get
            {
                return this.statisticalValueConfirmationField;
            }
            set
            {
                this.statisticalValueConfirmationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statisticalValueConfirmationSpecified
        {
            get
            {
                return this.statisticalValueConfirmationFieldSpecified;
            }
            set
            {
                this.statisticalValueConfirmationFieldSpecified = value;
            }
        }
        
        public YesNoCode repair
        {
            get
            {
                return this.repairField;
            }
            set
            {
                this.repairField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class OriginType
    {
        
        private string originCountryField;
        
        private YesNoCode preferenceField;
        
        private ConfirmationCode preferenceConfirmationField;
        
        private bool preferenceConfirmationFieldSpecified;
        
        public string originCountry
        {
            get
            {
                return this.originCountryField;
            }
            set
            {
                this.originCountryField = value;
            }
        }
        
        public YesNoCode preference
        {
            get
            {
                return this.preferenceField;
            }
            set
            {
                this.preferenceField = value;
            }
        }
        
        public ConfirmationCode preferenceConfirmation
        {
            get
            {
                return this.preferenceConfirmationField;
            }
            set
            {
                this.preferenceConfirmationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool preferenceConfirmationSpecified
        {
            get
            {
                return this.preferenceConfirmationFieldSpecified;
            }
            set
            {
                this.preferenceConfirmationFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class RepairAndRefinementType
    {
        
        private string directionField;
        
        private string refinementTypeField;
        
        private string processTypeField;
        
        private string billingTypeField;
        
        private string repairReasonField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string direction
        {
            get
            {
                return this.directionField;
            }
            set
            {
                this.directionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string refinementType
        {
            get
            {
                return this.refinementTypeField;
            }
            set
            {
                this.refinementTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string processType
        {
            get
            {
                return this.processTypeField;
            }
            set
            {
                this.processTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string billingType
        {
            get
            {
                return this.billingTypeField;
            }
            set
            {
                this.billingTypeField = value;
            }
        }
        
        public string repairReason
        {
            get
            {
                return this.repairReasonField;
            }
            set
            {
                this.repairReasonField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class GoodsItemTypeGoodsItemDetail
    {
        
        private string nameField;
        
        private string valueField;
        
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
        
        public string value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
