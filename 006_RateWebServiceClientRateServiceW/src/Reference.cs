namespace RateWebServiceClient.RateServiceWebReference {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.5420")]
    public delegate void getRatesCompletedEventHandler(object sender, getRatesCompletedEventArgs e);
}
