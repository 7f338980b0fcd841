using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecResponse/v3")]
public partial class GoodsItemTypeAdditionalTaxDetail : FeeType1 {
    
    private string keyField;

    public string key {
        get {
            return this.keyField;
        }
        set {
            this.keyField = value;
        }
    }
}
