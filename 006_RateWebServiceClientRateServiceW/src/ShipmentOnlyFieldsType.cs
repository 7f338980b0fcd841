namespace RateWebServiceClient.RateServiceWebReference {
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/rate/v14")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    public enum ShipmentOnlyFieldsType {
        DIMENSIONS,
        INSURED_VALUE,
        WEIGHT,
    }
}
