namespace RateWebServiceClient.RateServiceWebReference {
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fedex.com/ws/rate/v14")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    public enum ShipmentSpecialServiceType {
        BROKER_SELECT_OPTION,
        CALL_BEFORE_DELIVERY,
        COD,
        CUSTOM_DELIVERY_WINDOW,
        DANGEROUS_GOODS,
        DO_NOT_BREAK_DOWN_PALLETS,
        DO_NOT_STACK_PALLETS,
        DRY_ICE,
        EAST_COAST_SPECIAL,
        ELECTRONIC_TRADE_DOCUMENTS,
        EMAIL_NOTIFICATION,
        EXTREME_LENGTH,
        FOOD,
        FREIGHT_GUARANTEE,
        FREIGHT_TO_COLLECT,
        FUTURE_DAY_SHIPMENT,
        HOLD_AT_LOCATION,
        HOME_DELIVERY_PREMIUM,
        INSIDE_DELIVERY,
        INSIDE_PICKUP,
        INTERNATIONAL_CONTROLLED_EXPORT_SERVICE,
        INTERNATIONAL_TRAFFIC_IN_ARMS_REGULATIONS,
        LIFTGATE_DELIVERY,
        LIFTGATE_PICKUP,
        LIMITED_ACCESS_DELIVERY,
        LIMITED_ACCESS_PICKUP,
        PENDING_SHIPMENT,
        POISON,
        PROTECTION_FROM_FREEZING,
        RETURNS_CLEARANCE,
        RETURN_SHIPMENT,
        SATURDAY_DELIVERY,
        SATURDAY_PICKUP,
        TOP_LOAD,
    }
}
