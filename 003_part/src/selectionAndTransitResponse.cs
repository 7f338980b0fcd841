using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-dec.ch/xml/schema/edecResponse/v3")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecResponse/v3", IsNullable=false)]
public partial class selectionAndTransitResponse {
    
    private GoodsDeclarationAcceptanceType[] goodsDeclarationAcceptanceField;
    
    private GoodsDeclarationRejectionType[] goodsDeclarationRejectionField;
    
    private GoodsDeclarationStatusType[] goodsDeclarationStatusField;
    
    private string schemaVersionField;

    [System.Xml.Serialization.XmlElementAttribute("goodsDeclarationAcceptance")]
    public GoodsDeclarationAcceptanceType[] goodsDeclarationAcceptance {
        get {
            return this.goodsDeclarationAcceptanceField;
        }
        set {
            this.goodsDeclarationAcceptanceField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("goodsDeclarationRejection")]
    public GoodsDeclarationRejectionType[] goodsDeclarationRejection {
        get {
            return this.goodsDeclarationRejectionField;
        }
        set {
            this.goodsDeclarationRejectionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("goodsDeclarationStatus")]
    public GoodsDeclarationStatusType[] goodsDeclarationStatus {
        get {
            return this.goodsDeclarationStatusField;
        }
        set {
            this.goodsDeclarationStatusField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string schemaVersion {
        get {
            return this.schemaVersionField;
        }
        set {
            this.schemaVersionField = value;
        }
    }
}
