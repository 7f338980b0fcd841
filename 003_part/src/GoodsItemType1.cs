using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecResponse/v3")]
[System.Xml.Serialization.XmlRootAttribute("goodsItem", Namespace="http://www.e-dec.ch/xml/schema/edecResponse/v3", IsNullable=false)]
public partial class GoodsItemType1 {
    
    private string traderItemIDField;
    
    private string customsItemNumberField;
    
    private string selectionResultField;
    
    private decimal valuationRateField;
    
    private bool valuationRateFieldSpecified;
    
    private ValuationType valuationDetailField;
    
    private GoodsItemTypeAdditionalTaxDetail[] additionalTaxDetailField;
    
    private FeeType1[] feeDetailField;
    
    private object[] otherElementsField;

    public string traderItemID {
        get {
            return this.traderItemIDField;
        }
        set {
            this.traderItemIDField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string customsItemNumber {
        get {
            return this.customsItemNumberField;
        }
        set {
            this.customsItemNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string selectionResult {
        get {
            return this.selectionResultField;
        }
        set {
            this.selectionResultField = value;
        }
    }
    
    public decimal valuationRate {
        get {
            return this.valuationRateField;
        }
        set {
            this.valuationRateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool valuationRateSpecified {
        get {
            return this.valuationRateFieldSpecified;
        }
        set {
            this.valuationRateFieldSpecified = value;
        }
    }
    
    public ValuationType valuationDetail {
        get {
            return this.valuationDetailField;
        }
        set {
            this.valuationDetailField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("additionalTaxDetail")]
    public GoodsItemTypeAdditionalTaxDetail[] additionalTaxDetail {
        get {
            return this.additionalTaxDetailField;
        }
        set {
            this.additionalTaxDetailField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("feeDetail")]
    public FeeType1[] feeDetail {
        get {
            return this.feeDetailField;
        }
        set {
            this.feeDetailField = value;
        }
    }
    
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
