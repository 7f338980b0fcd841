namespace RateWebServiceClient.RateServiceWebReference {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/rate/v14")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    public enum TaxType {
            EXPORT,
            GST,
            HST,
            INTRACOUNTRY,
            OTHER,
            PST,
            VAT,
    }
}
