// Stand-in for the UPS void web service (Void v1.1, ProcessVoid). It checks the UPSSecurity header and voids a
// shipment the ship stand-in made, whole or by the tracking numbers given; an unknown shipment or package is a fault.
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace ServiceStandIn
{
    /// <summary>
    /// Shipments come from the shared UpsShip.Shipments table. An empty tracking list voids every
    /// package, and the shipment leaves the table only once none of its packages is left.
    /// </summary>
    public class UpsVoid : StandInService
    {
        private static readonly XNamespace Void = "http://www.ups.com/XMLSchema/XOLTWS/Void/v1.1";

        public override string Path => "/ups/void";

        public override void Handle(HttpListenerContext context)
        {
            var request = ReadXml(context);
            if (!UpsShip.LoggedOn(context, request))
            {
                return;
            }
            var shipment = Find(request, "VoidShipment");
            var number = Text(shipment, "ShipmentIdentificationNumber");
            var packages = shipment?.Elements().Where(e => e.Name.LocalName == "TrackingNumber").Select(e => e.Value.Trim()).ToList();
            var tracking = UpsShip.Shipments.TryGetValue(number, out var left) ? left : null;
            if (tracking == null)
            {
                UpsShip.Fault(context, "Hard", "190117", "No shipment found with the identification number " + number);
                return;
            }
            var unknown = packages.FirstOrDefault(p => !tracking.Contains(p));
            if (unknown != null)
            {
                UpsShip.Fault(context, "Hard", "190118", "The package " + unknown + " is not part of the shipment " + number);
                return;
            }
            lock (tracking)
            {
                tracking.RemoveAll(t => packages.Count == 0 || packages.Contains(t));
            }
            if (tracking.Count == 0)
            {
                UpsShip.Shipments.TryRemove(number, out left);
            }
            SoapReply(context, new XElement(Void + "VoidShipmentResponse", UpsShip.Response(request, null),
                new XElement(Void + "SummaryResult", UpsShip.Code(Void + "Status", tracking.Count == 0 ? "1" : "2", tracking.Count == 0 ? "Voided" : "Partially Voided"))));
        }
    }
}
