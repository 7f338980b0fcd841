using System.CodeDom.Compiler;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace UPSClient.PickupWebReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
    public delegate void ProcessPickupGetPoliticalDivision1ListCompletedEventHandler(object sender, ProcessPickupGetPoliticalDivision1ListCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
    public delegate void ProcessPickupGetServiceCenterFacilitiesCompletedEventHandler(object sender, ProcessPickupGetServiceCenterFacilitiesCompletedEventArgs e);
}
