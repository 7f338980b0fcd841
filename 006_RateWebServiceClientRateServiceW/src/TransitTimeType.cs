namespace RateWebServiceClient.RateServiceWebReference {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/rate/v14")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    public enum TransitTimeType {
        EIGHTEEN_DAYS,
        EIGHT_DAYS,
        ELEVEN_DAYS,
        FIFTEEN_DAYS,
        FIVE_DAYS,
        FOURTEEN_DAYS,
        FOUR_DAYS,
        NINETEEN_DAYS,
        NINE_DAYS,
        ONE_DAY,
        SEVENTEEN_DAYS,
        SEVEN_DAYS,
        SIXTEEN_DAYS,
        SIX_DAYS,
        TEN_DAYS,
        THIRTEEN_DAYS,
        THREE_DAYS,
        TWELVE_DAYS,
        TWENTY_DAYS,
        TWO_DAYS,
        UNKNOWN,
    }
}
