namespace UPSClient.PaperlessDocumentReference {
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Web.Services.Protocols;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void ProcessDeletingCompletedEventHandler(object sender, ProcessDeletingCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void ProcessPushToImageRepositoryCompletedEventHandler(object sender, ProcessPushToImageRepositoryCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void ProcessUploadingCompletedEventHandler(object sender, ProcessUploadingCompletedEventArgs e);
}
