namespace RateWebServiceClient.RateServiceWebReference {
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/rate/v14")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    public enum UploadDocumentType {
            CERTIFICATE_OF_ORIGIN,
            COMMERCIAL_INVOICE,
            ETD_LABEL,
            NAFTA_CERTIFICATE_OF_ORIGIN,
            OTHER,
            PRO_FORMA_INVOICE,
    }
}
