/*
 * Defines a SOAP client for retrieving shipment documents and the attribute-heavy XML message
 * classes it exchanges. A caller fills a shipmentDocumentRetrieveReqMSG with an HDR header and a
 * body of shipments and generic criteria, which are type code and value pairs. It then calls
 * ShipmentDocumentRetrieve. The reply has its own HDR, shipments whose document images sit two
 * array levels deep, and optional DatTrErr entries. Each DatTrErr entry holds a message detail and
 * a per-field error list. The request and reply reuse HDR and CdmShipment_Shipment, so changing
 * either affects both directions.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Microsoft.Web.Services3;

namespace DHLWebService
{
    /// <summary>
    /// Client of the ePOD service: fetches the proof-of-delivery documents of shipments.
    /// </summary>
    [WebServiceBinding(Name = "glDHLExpressePODBinding", Namespace = Ns)]
    public class glDHLExpressePOD : WebServicesClientProtocol
    {
        private const string Ns = "http://scxgxtt.phx-dc.dhl.com/glDHLExpressePOD/providerServices/ShipmentDocumentRetrieve";

        /// <summary>
        /// The request element is shipmentDocumentRetrieveReq and the response
        /// shipmentDocumentRetrieveResp, both in Ns; the SOAP action is Ns plus the operation name.
        /// </summary>
        [SoapDocumentMethod(Ns + "/ShipmentDocumentRetrieve", RequestElementName = "shipmentDocumentRetrieveReq", RequestNamespace = Ns, ResponseElementName = "shipmentDocumentRetrieveResp", ResponseNamespace = Ns)]
        [return: XmlElement("MSG")]
        public shipmentDocumentRetrieveRespMSG ShipmentDocumentRetrieve(shipmentDocumentRetrieveReqMSG MSG)
        {
            // Invoke returns the reply parts; part 0 is the MSG element, cast to the response
            // class.
            return (shipmentDocumentRetrieveRespMSG)Invoke("ShipmentDocumentRetrieve", new object[] { MSG })[0];
        }
    }

    public class shipmentDocumentRetrieveReqMSG
    {
        public HDR Hdr { get; set; }
        public shipmentDocumentRetrieveReqMSGBD Bd { get; set; }
    }

    /// <summary>Message header, of the request and of the response.</summary>
    public class HDR
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlAttribute] public string Ver { get; set; }
        /// <summary>
        /// Dtm is written as an xs:dateTime attribute, with no Specified flag, so it is always
        /// sent.
        /// </summary>
        [XmlAttribute] public DateTime Dtm { get; set; }
        public PartIdentification Sndr { get; set; }
    }

    public class PartIdentification
    {
        [XmlAttribute] public string AppCd { get; set; }
        [XmlAttribute] public string AppNm { get; set; }
    }

    public class shipmentDocumentRetrieveReqMSGBD
    {
        /// <summary>
        /// Shipments are repeated Shp elements directly inside the body, with no wrapper.
        /// </summary>
        [XmlElement("Shp")] public CdmShipment_Shipment[] Shp { get; set; }
        /// <summary>
        /// Criteria go inside one GenrcRq wrapper, each as a GenrcRqCritr element with TyCd and Val
        /// attributes.
        /// </summary>
        [XmlArrayItem("GenrcRqCritr")] public CdmGenericRequest_GenericRequestCriteria[] GenrcRq { get; set; }
    }

    public class CdmShipment_Shipment
    {
        [XmlAttribute] public string Id { get; set; }
        /// <summary>
        /// The outer array gives the SDocs elements inside ShpInDoc, and each inner array gives the
        /// SDoc elements inside one SDocs. The initializer creates an outer array of length one
        /// whose only entry is null.
        /// </summary>
        [XmlArrayItem("SDocs")]
        [XmlArrayItem("SDoc", NestingLevel = 1)]
        public CdmShipment_CustomsDocuments_ShipmentDocumentation[][] ShpInDoc { get; set; } = new CdmShipment_CustomsDocuments_ShipmentDocumentation[1][];
    }

    public class CdmShipment_CustomsDocuments_ShipmentDocumentation
    {
        [XmlAttribute] public string DocTyCd { get; set; }
        /// <summary>
        /// Each image is a repeated Img element directly inside its document.
        /// </summary>
        [XmlElement("Img")] public DocumentImg[] Img { get; set; }
    }

    public class DocumentImg
    {
        /// <summary>
        /// The image bytes travel as base64 text in the Img attribute, not as element content.
        /// </summary>
        [XmlAttribute] public byte[] Img { get; set; }
    }

    public class CdmGenericRequest_GenericRequestCriteria
    {
        [XmlAttribute] public string TyCd { get; set; }
        [XmlAttribute] public string Val { get; set; }
    }

    public class shipmentDocumentRetrieveRespMSG
    {
        public HDR Hdr { get; set; }
        /// <summary>
        /// In the reply, Bd is a wrapper whose Shp children fill this array.
        /// </summary>
        [XmlArrayItem("Shp")] public CdmShipment_Shipment[] Bd { get; set; }
        [XmlElement("DatTrErr")] public DataTransferErrorMessage[] DatTrErr { get; set; }
    }

    public class DataTransferErrorMessage
    {
        /// <summary>
        /// Only DatErrMsg elements are mapped, and each is read as a
        /// DataTransferErrorMessageDatErrMsg, so entries are cast to that type before use.
        /// </summary>
        [XmlElement("DatErrMsg", typeof(DataTransferErrorMessageDatErrMsg))] public object[] Items { get; set; }
    }

    public class DataTransferErrorMessageDatErrMsg
    {
        public ErrorMessageDetail ErrMsgDtl { get; set; }
        public BusinessObjectError BOErr { get; set; }
    }

    public class ErrorMessageDetail
    {
        [XmlAttribute] public string MsgCIgd { get; set; }
        [XmlAttribute] public string Dsc { get; set; }
        [XmlAttribute] public string DtlDsc { get; set; }
    }

    public class BusinessObjectError
    {
        /// <summary>
        /// Each FldErr pairs a field identifier with the detail of that field's error.
        /// </summary>
        [XmlElement("FldErr")] public FieldError[] FldErr { get; set; }
    }

    public class FieldError
    {
        public FieldIdentifier FldId { get; set; }
        public ErrorMessageDetail ErrMsgDtl { get; set; }
    }

    public class FieldIdentifier
    {
        [XmlAttribute] public string FldXPth { get; set; }
    }
}
