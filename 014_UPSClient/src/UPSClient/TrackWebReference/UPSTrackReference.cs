namespace UPSClient.TrackWebReference {
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Web.Services.Protocols;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
    public delegate void ProcessTrackCompletedEventHandler(object sender, ProcessTrackCompletedEventArgs e);
}
