/*
 * Defines a SOAP client for one tracking call and the XML-serialized classes it sends and
 * receives. A caller wraps a TrackingRequest in a pubTrackingRequest: a header, the AWB numbers, a
 * detail level and a pieces setting. It passes that to trackShipmentRequest and gets back a
 * pubTrackingResponse. The response's TrackingResponse holds an array of AWBInfo, each with status
 * conditions, shipment events and piece events. The client inherits WebServicesClientProtocol, so
 * its Url and other protocol settings are set on the instance before the call.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Microsoft.Web.Services3;

namespace DHLWebService
{
    /// <summary>
    /// Client of the tracking service: status and events of one or more AWB numbers.
    /// </summary>
    [WebServiceBinding(Name = "gblDHLExpressTrackBinding", Namespace = Ns)]
    public class gblDHLExpressTrack : WebServicesClientProtocol
    {
        private const string Ns = "http://scxgxtt.phx-dc.dhl.com/glDHLExpressTrack/providerServices/TrackingShipment";

        /// <summary>
        /// The SOAP action is the namespace plus the operation name, and the request and response
        /// elements use the same namespace.
        /// </summary>
        [SoapDocumentMethod(Ns + "/trackShipmentRequest", RequestNamespace = Ns, ResponseNamespace = Ns)]
        [return: XmlElement("trackingResponse")]
        public pubTrackingResponse trackShipmentRequest(pubTrackingRequest trackingRequest)
        {
            // Invoke serializes the one argument into the body and returns the reply parts in an
            // array; part 0 is the trackingResponse element, cast to its class.
            return (pubTrackingResponse)Invoke("trackShipmentRequest", new object[] { trackingRequest })[0];
        }
    }

    public class pubTrackingRequest
    {
        public TrackingRequest TrackingRequest { get; set; }
    }

    public class TrackingRequest
    {
        public Request Request { get; set; }
        /// <summary>
        /// Each number is written as an ArrayOfAWBNumberItem element inside an AWBNumber wrapper,
        /// so two numbers give one wrapper with two items.
        /// </summary>
        [XmlArrayItem("ArrayOfAWBNumberItem")] public string[] AWBNumber { get; set; }
        /// <summary>
        /// Enum values are written by member name, e.g. ALL_CHECKPOINTS as that exact text.
        /// </summary>
        public LevelOfDetails LevelOfDetails { get; set; }
        public PiecesEnabled PiecesEnabled { get; set; }
    }

    public enum LevelOfDetails { LAST_CHECKPOINT, ALL_CHECKPOINTS }

    public enum PiecesEnabled { B, P, S }

    /// <summary>Request header of the tracking and the shipment request.</summary>
    public class Request
    {
        public ServiceHeader ServiceHeader { get; set; }
    }

    public class ServiceHeader
    {
        /// <summary>
        /// Written as an xs:dateTime, so the DateTime kind decides whether an offset appears in the
        /// text.
        /// </summary>
        public DateTime MessageTime { get; set; }
        public string MessageReference { get; set; }
    }

    public class pubTrackingResponse
    {
        public TrackingResponse TrackingResponse { get; set; }
    }

    public class TrackingResponse
    {
        /// <summary>
        /// When reading, each ArrayOfAWBInfoItem inside the AWBInfo wrapper becomes one array
        /// entry.
        /// </summary>
        [XmlArrayItem("ArrayOfAWBInfoItem")] public AWBInfo[] AWBInfo { get; set; }
    }

    public class AWBInfo
    {
        public string AWBNumber { get; set; }
        public TrackingStatus Status { get; set; }
        public TrackingShipmentInfo ShipmentInfo { get; set; }
        public TrackingPieces Pieces { get; set; }
    }

    public class TrackingStatus
    {
        public string ActionStatus { get; set; }
        /// <summary>
        /// Conditions pair a code with free text, both kept as strings and not parsed here.
        /// </summary>
        [XmlArrayItem("ArrayOfConditionItem")] public TrackingCondition[] Condition { get; set; }
    }

    public class TrackingCondition
    {
        public string ConditionCode { get; set; }
        public string ConditionData { get; set; }
    }

    public class TrackingShipmentInfo
    {
        public DateTime ShipmentDate { get; set; }
        [XmlArrayItem("ArrayOfShipmentEventItem")] public ShipmentEvent[] ShipmentEvent { get; set; }
    }

    public class TrackingPieces
    {
        [XmlArrayItem("ArrayOfPieceInfoItem")] public TrackingPieceInfo[] PieceInfo { get; set; }
    }

    public class TrackingPieceInfo
    {
        [XmlArrayItem("ArrayOfPieceEventItem")] public PieceEvent[] PieceEvent { get; set; }
    }

    public class PieceEvent
    {
        /// <summary>
        /// Date carries only the day and Time only the time of day, because of the date and time
        /// DataTypes; combine Date.Date with Time.TimeOfDay to get the full moment of the event.
        /// </summary>
        [XmlElement(DataType = "date")] public DateTime Date { get; set; }
        [XmlElement(DataType = "time")] public DateTime Time { get; set; }
        public ServiceEvent ServiceEvent { get; set; }
        public string Signatory { get; set; }
        public ServiceArea ServiceArea { get; set; }
    }

    /// <summary>
    /// Inherits every PieceEvent field and adds remarks, so code that reads PieceEvent data also
    /// works on shipment events.
    /// </summary>
    public class ShipmentEvent : PieceEvent
    {
        public EventRemarks EventRemarks { get; set; }
    }

    public class ServiceEvent
    {
        public string EventCode { get; set; }
        public string Description { get; set; }
    }

    public class ServiceArea
    {
        public string ServiceAreaCode { get; set; }
        public string Description { get; set; }
    }

    public class EventRemarks
    {
        public string FurtherDetails { get; set; }
        public string NextSteps { get; set; }
    }
}
