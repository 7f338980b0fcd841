[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecBordereauResponse/v1")]
public enum BordereauListTypeBordereauInformationDocumentStatus
{
	read,
	unread,
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecBordereauRequest/v1")]
public enum bordereauRequestBordereauListDocumentStatus
{
	read,
	unread,
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThrough, System.ComponentModel.DesignerCategory("code"), System.Xml.Serialization.XmlType(Namespace="http://www.e-dec.ch/xml/schema/edecBordereauResponse/v1"), System.Xml.Serialization.XmlInclude(typeof(CustomsOfficeType))]
public class AddressType
{
	private string nameField;
	private string streetField;
	private string postalCodeField;
	private string cityField;
	private string countryField;
	public string name
	{
		get
		{
			return nameField;
		}
		set
		{
			nameField = value;
		}
	}
	public string street
	{
		get
		{
			return streetField;
		}
		set
		{
			streetField = value;
		}
	}
	public string postalCode
	{
		get
		{
			return postalCodeField;
		}
		set
		{
			postalCodeField = value;
		}
	}
	public string city
	{
		get
		{
			return cityField;
		}
		set
		{
			cityField = value;
		}
	}
	public string country
	{
		get
		{
			return countryField;
		}
		set
		{
			countryField = value;
		}
	}
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThrough, System.ComponentModel.DesignerCategory("code"), System.Xml.Serialization.XmlType(Namespace="http://www.e-dec.ch/xml/schema/edecBordereauResponse/v1")]
public class BordereauType
{
	private DocumentInformationType documentInformationField;
	private BordereauTypeProcessingCenter processingCenterField;
	private BordereauTypeConsignee consigneeField;
	private AccountType accountField;
	private BordereauSummaryType summaryField;
	private BordereauDetailsTypeCustomsOffice[] detailsField;
	private string[] commentField;
	private string[] otherElementsField;
	public DocumentInformationType documentInformation
	{
		get
		{
			return documentInformationField;
		}
		set
		{
			documentInformationField = value;
		}
	}
	public BordereauTypeProcessingCenter processingCenter
	{
		get
		{
			return processingCenterField;
		}
		set
		{
			processingCenterField = value;
		}
	}
	public BordereauTypeConsignee consignee
	{
		get
		{
			return consigneeField;
		}
		set
		{
			consigneeField = value;
		}
	}
	public AccountType account
	{
		get
		{
			return accountField;
		}
		set
		{
			accountField = value;
		}
	}
	public BordereauSummaryType summary
	{
		get
		{
			return summaryField;
		}
		set
		{
			summaryField = value;
		}
	}
	[System.Xml.Serialization.XmlArrayItem("customsOffice", IsNullable=false)]
	public BordereauDetailsTypeCustomsOffice[] details
	{
		get
		{
			return detailsField;
		}
		set
		{
			detailsField = value;
		}
	}
	[System.Xml.Serialization.XmlElement("comment")]
	public string[] comment
	{
		get
		{
			return commentField;
		}
		set
		{
			commentField = value;
		}
	}
	[System.Xml.Serialization.XmlElement("otherElements")]
	public string[] otherElements
	{
		get
		{
			return otherElementsField;
		}
		set
		{
			otherElementsField = value;
		}
	}
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.ComponentModel.DesignerCategory("code"), System.Diagnostics.DebuggerStepThrough, System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecBordereauResponse/v1")]
public class BordereauTypeProcessingCenter : CustomsOfficeType
{
	private string customsOfficePostalAbbreviationField;
	private string processingCenterNumberField;
	public string customsOfficePostalAbbreviation
	{
		get
		{
			return customsOfficePostalAbbreviationField;
		}
		set
		{
			customsOfficePostalAbbreviationField = value;
		}
	}
	public string processingCenterNumber
	{
		get
		{
			return processingCenterNumberField;
		}
		set
		{
			processingCenterNumberField = value;
		}
	}
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThrough, System.ComponentModel.DesignerCategory("code"), System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecBordereauResponse/v1")]
public class BordereauTypeConsignee
{
	private string nameField;
	private string[] addressLineField;
	public string name
	{
		get
		{
			return nameField;
		}
		set
		{
			nameField = value;
		}
	}
	[System.Xml.Serialization.XmlElement("addressLine")]
	public string[] addressLine
	{
		get
		{
			return addressLineField;
		}
		set
		{
			addressLineField = value;
		}
	}
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThrough, System.ComponentModel.DesignerCategory("code"), System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecBordereauResponse/v1")]
public class BordereauDetailsTypeCustomsOffice
{
	private string customsOfficeNameField;
	private string customsOfficeNumberField;
	private BordereauDetailsTypeCustomsOfficeDetail[] detailField;
	public string customsOfficeName
	{
		get
		{
			return customsOfficeNameField;
		}
		set
		{
			customsOfficeNameField = value;
		}
	}
	public string customsOfficeNumber
	{
		get
		{
			return customsOfficeNumberField;
		}
		set
		{
			customsOfficeNumberField = value;
		}
	}
	[System.Xml.Serialization.XmlElement("detail")]
	public BordereauDetailsTypeCustomsOfficeDetail[] detail
	{
		get
		{
			return detailField;
		}
		set
		{
			detailField = value;
		}
	}
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.Diagnostics.DebuggerStepThrough, System.ComponentModel.DesignerCategory("code"), System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecBordereauResponse/v1")]
public class BordereauDetailsTypeCustomsOfficeDetail
{
	private BordereauDetailsTypeCustomsOfficeDetailDocumentType documentTypeField;
	private string traderReferenceField;
	private string customsReferenceField;
	private string customsDeclarationVersionField;
	private decimal amountField;
	public BordereauDetailsTypeCustomsOfficeDetailDocumentType documentType
	{
		get
		{
			return documentTypeField;
		}
		set
		{
			documentTypeField = value;
		}
	}
	public string traderReference
	{
		get
		{
			return traderReferenceField;
		}
		set
		{
			traderReferenceField = value;
		}
	}
	public string customsReference
	{
		get
		{
			return customsReferenceField;
		}
		set
		{
			customsReferenceField = value;
		}
	}
	[System.Xml.Serialization.XmlElement(DataType="integer")]
	public string customsDeclarationVersion
	{
		get
		{
			return customsDeclarationVersionField;
		}
		set
		{
			customsDeclarationVersionField = value;
		}
	}
	public decimal amount
	{
		get
		{
			return amountField;
		}
		set
		{
			amountField = value;
		}
	}
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.ComponentModel.DesignerCategory("code"), System.Diagnostics.DebuggerStepThrough, System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecBordereauResponse/v1")]
public class BordereauDetailsTypeCustomsOfficeDetailDocumentType
{
	private string documentTypeAbbreviationField;
	private string documentTypeNameField;
	public string documentTypeAbbreviation
	{
		get
		{
			return documentTypeAbbreviationField;
		}
		set
		{
			documentTypeAbbreviationField = value;
		}
	}
	public string documentTypeName
	{
		get
		{
			return documentTypeNameField;
		}
		set
		{
			documentTypeNameField = value;
		}
	}
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.ComponentModel.DesignerCategory("code"), System.Diagnostics.DebuggerStepThrough, System.Xml.Serialization.XmlType(Namespace="http://www.e-dec.ch/xml/schema/edecBordereauResponse/v1")]
public class BordereauListType
{
	private BordereauListTypeBordereauRequestSummary bordereauRequestSummaryField;
	private BordereauListTypeBordereauInformation[] bordereauInformationField;
	public BordereauListTypeBordereauRequestSummary bordereauRequestSummary
	{
		get
		{
			return bordereauRequestSummaryField;
		}
		set
		{
			bordereauRequestSummaryField = value;
		}
	}
	[System.Xml.Serialization.XmlElement("bordereauInformation")]
	public BordereauListTypeBordereauInformation[] bordereauInformation
	{
		get
		{
			return bordereauInformationField;
		}
		set
		{
			bordereauInformationField = value;
		}
	}
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.ComponentModel.DesignerCategory("code"), System.Diagnostics.DebuggerStepThrough, System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecBordereauResponse/v1")]
public class BordereauListTypeBordereauRequestSummary
{
	private string numberOfDocumentsFoundField;
	private System.DateTime requestDateField;
	private System.DateTime requestTimeField;
	[System.Xml.Serialization.XmlElement(DataType="nonNegativeInteger")]
	public string numberOfDocumentsFound
	{
		get
		{
			return numberOfDocumentsFoundField;
		}
		set
		{
			numberOfDocumentsFoundField = value;
		}
	}
	[System.Xml.Serialization.XmlElement(DataType="date")]
	public System.DateTime requestDate
	{
		get
		{
			return requestDateField;
		}
		set
		{
			requestDateField = value;
		}
	}
	[System.Xml.Serialization.XmlElement(DataType="time")]
	public System.DateTime requestTime
	{
		get
		{
			return requestTimeField;
		}
		set
		{
			requestTimeField = value;
		}
	}
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.ComponentModel.DesignerCategory("code"), System.Diagnostics.DebuggerStepThrough, System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecBordereauResponse/v1")]
public class BordereauListTypeBordereauInformation
{
	private string bordereauNumberField;
	private string accountNumberField;
	private string processingCenterNumberField;
	private BordereauListTypeBordereauInformationDocumentStatus documentStatusField;
	private System.DateTime creationDateField;
	[System.Xml.Serialization.XmlElement(DataType="nonNegativeInteger")]
	public string bordereauNumber
	{
		get
		{
			return bordereauNumberField;
		}
		set
		{
			bordereauNumberField = value;
		}
	}
	public string accountNumber
	{
		get
		{
			return accountNumberField;
		}
		set
		{
			accountNumberField = value;
		}
	}
	[System.Xml.Serialization.XmlElement(DataType="nonNegativeInteger")]
	public string processingCenterNumber
	{
		get
		{
			return processingCenterNumberField;
		}
		set
		{
			processingCenterNumberField = value;
		}
	}
	public BordereauListTypeBordereauInformationDocumentStatus documentStatus
	{
		get
		{
			return documentStatusField;
		}
		set
		{
			documentStatusField = value;
		}
	}
	[System.Xml.Serialization.XmlElement(DataType="date")]
	public System.DateTime creationDate
	{
		get
		{
			return creationDateField;
		}
		set
		{
			creationDateField = value;
		}
	}
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.ComponentModel.DesignerCategory("code"), System.Diagnostics.DebuggerStepThrough, System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecBordereauRequest/v1")]
public class bordereauRequestBordereauList
{
	private bordereauRequestBordereauListDateRange dateRangeField;
	private string accountNumberField;
	private bordereauRequestBordereauListDocumentStatus documentStatusField;
	private bool documentStatusFieldSpecified;
	private string processingCenterNumberField;
	public bordereauRequestBordereauListDateRange dateRange
	{
		get
		{
			return dateRangeField;
		}
		set
		{
			dateRangeField = value;
		}
	}
	[System.Xml.Serialization.XmlElement(DataType="nonNegativeInteger")]
	public string accountNumber
	{
		get
		{
			return accountNumberField;
		}
		set
		{
			accountNumberField = value;
		}
	}
	public bordereauRequestBordereauListDocumentStatus documentStatus
	{
		get
		{
			return documentStatusField;
		}
		set
		{
			documentStatusField = value;
		}
	}
	[System.Xml.Serialization.XmlIgnore]
	public bool documentStatusSpecified
	{
		get
		{
			return documentStatusFieldSpecified;
		}
		set
		{
			documentStatusFieldSpecified = value;
		}
	}
	[System.Xml.Serialization.XmlElement(DataType="nonNegativeInteger")]
	public string processingCenterNumber
	{
		get
		{
			return processingCenterNumberField;
		}
		set
		{
			processingCenterNumberField = value;
		}
	}
}
[System.Serializable, System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
[System.ComponentModel.DesignerCategory("code"), System.Diagnostics.DebuggerStepThrough, System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecBordereauRequest/v1")]
public class bordereauRequestBordereauListDateRange
{
	private System.DateTime startDateField;
	private System.DateTime endDateField;
	[System.Xml.Serialization.XmlElement(DataType="date")]
	public System.DateTime startDate
	{
		get
		{
			return startDateField;
		}
		set
		{
			startDateField = value;
		}
	}
	[System.Xml.Serialization.XmlElement(DataType="date")]
	public System.DateTime endDate
	{
		get
		{
			return endDateField;
		}
		set
		{
			endDateField = value;
		}
	}
}
namespace FenroTra.Properties
{
	[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources()
		{
		}
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager("FenroTra.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = resourceManager;
				}
				return resourceMan;
			}
		}
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
	}
}
[System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.1432")]
public delegate void bordereauRequestCompletedEventHandler(object sender, bordereauRequestCompletedEventArgs e);
