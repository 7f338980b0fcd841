namespace RateWebServiceClient.RateServiceWebReference {
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/rate/v14")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    public enum TermsOfSaleType {
            CFR_OR_CPT,
            CIF_OR_CIP,
            DAP,
            DAT,
            DDP,
            DDU,
            EXW,
            FOB_OR_FCA,
    }
}
