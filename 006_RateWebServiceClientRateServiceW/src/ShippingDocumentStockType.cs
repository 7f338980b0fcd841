namespace RateWebServiceClient.RateServiceWebReference {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/rate/v14")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    public enum ShippingDocumentStockType {
        OP_900_LG_B,
        OP_900_LL_B,
        PAPER_4X6,
        PAPER_LETTER,
        STOCK_4X6,
        [System.Xml.Serialization.XmlEnumAttribute("STOCK_4X6.75_LEADING_DOC_TAB")]
        STOCK_4X675_LEADING_DOC_TAB,
        [System.Xml.Serialization.XmlEnumAttribute("STOCK_4X6.75_TRAILING_DOC_TAB")]
        STOCK_4X675_TRAILING_DOC_TAB,
        STOCK_4X8,
        STOCK_4X9_LEADING_DOC_TAB,
        STOCK_4X9_TRAILING_DOC_TAB,
    }
}
