namespace Sam3Service
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BasicHttpBinding_ISam3Service2", Namespace="http://tempuri.org/")]
    public partial class Sam3ServiceImpl2 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback Check2OperationCompleted;
        private System.Threading.SendOrPostCallback CheckList2OperationCompleted;

        public Sam3ServiceImpl2() {
        }

        public event Check2CompletedEventHandler Check2Completed;

        public event CheckList2CompletedEventHandler CheckList2Completed;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ISam3Service2/Check2", RequestNamespace="http://vendor.example", ResponseNamespace="http://vendor.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SoapResult2 Check2([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string tenantRuid, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string dataGroupIdent, bool returnDetails, [System.Xml.Serialization.XmlIgnoreAttribute()] bool returnDetailsSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string erpNumber, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string name, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string address, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string countryCode, int entityType, [System.Xml.Serialization.XmlIgnoreAttribute()] bool entityTypeSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info01, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info02, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info03, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info04, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info05, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info06, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info07, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info08, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info09, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info10, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info11, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info12, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info13, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info14, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info15, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info16, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info17, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info18, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info19, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string info20) {
            object[] results = this.Invoke("Check2", new object[] {
                        tenantRuid,
                        dataGroupIdent,
                        returnDetails,
                        returnDetailsSpecified,
                        erpNumber,
                        name,
                        address,
                        countryCode,
                        entityType,
                        entityTypeSpecified,
                        info01,
                        info02,
                        info03,
                        info04,
                        info05,
                        info06,
                        info07,
                        info08,
                        info09,
                        info10,
                        info11,
                        info12,
                        info13,
                        info14,
                        info15,
                        info16,
                        info17,
                        info18,
                        info19,
                        info20});
            return ((SoapResult2)(results[0]));
        }

        public System.IAsyncResult BeginCheck2(string tenantRuid, string dataGroupIdent, bool returnDetails, bool returnDetailsSpecified, string erpNumber, string name, string address, string countryCode, int entityType, bool entityTypeSpecified, string info01, string info02, string info03, string info04, string info05, string info06, string info07, string info08, string info09, string info10, string info11, string info12, string info13, string info14, string info15, string info16, string info17, string info18, string info19, string info20, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Check2", new object[] {
                        tenantRuid,
                        dataGroupIdent,
                        returnDetails,
                        returnDetailsSpecified,
                        erpNumber,
                        name,
                        address,
                        countryCode,
                        entityType,
                        entityTypeSpecified,
                        info01,
                        info02,
                        info03,
                        info04,
                        info05,
                        info06,
                        info07,
                        info08,
                        info09,
                        info10,
                        info11,
                        info12,
                        info13,
                        info14,
                        info15,
                        info16,
                        info17,
                        info18,
                        info19,
                        info20}, callback, asyncState);
        }

        public SoapResult2 EndCheck2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SoapResult2)(results[0]));
        }

        public void Check2Async(string tenantRuid, string dataGroupIdent, bool returnDetails, bool returnDetailsSpecified, string erpNumber, string name, string address, string countryCode, int entityType, bool entityTypeSpecified, string info01, string info02, string info03, string info04, string info05, string info06, string info07, string info08, string info09, string info10, string info11, string info12, string info13, string info14, string info15, string info16, string info17, string info18, string info19, string info20) {
            this.Check2Async(tenantRuid, dataGroupIdent, returnDetails, returnDetailsSpecified, erpNumber, name, address, countryCode, entityType, entityTypeSpecified, info01, info02, info03, info04, info05, info06, info07, info08, info09, info10, info11, info12, info13, info14, info15, info16, info17, info18, info19, info20, null);
        }

        public void Check2Async(string tenantRuid, string dataGroupIdent, bool returnDetails, bool returnDetailsSpecified, string erpNumber, string name, string address, string countryCode, int entityType, bool entityTypeSpecified, string info01, string info02, string info03, string info04, string info05, string info06, string info07, string info08, string info09, string info10, string info11, string info12, string info13, string info14, string info15, string info16, string info17, string info18, string info19, string info20, object userState) {
            if ((this.Check2OperationCompleted == null)) {
                this.Check2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheck2OperationCompleted);
            }
            this.InvokeAsync("Check2", new object[] {
                        tenantRuid,
                        dataGroupIdent,
                        returnDetails,
                        returnDetailsSpecified,
                        erpNumber,
                        name,
                        address,
                        countryCode,
                        entityType,
                        entityTypeSpecified,
                        info01,
                        info02,
                        info03,
                        info04,
                        info05,
                        info06,
                        info07,
                        info08,
                        info09,
                        info10,
                        info11,
                        info12,
                        info13,
                        info14,
                        info15,
                        info16,
                        info17,
                        info18,
                        info19,
                        info20}, this.Check2OperationCompleted, userState);
        }

        private void OnCheck2OperationCompleted(object arg) {
            if ((this.Check2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Check2Completed(this, new Check2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ISam3Service2/CheckList2", RequestNamespace="http://vendor.example", ResponseNamespace="http://vendor.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SoapListResponse2 CheckList2([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string tenantRuid, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string dataGroupIdent, bool returnDetails, [System.Xml.Serialization.XmlIgnoreAttribute()] bool returnDetailsSpecified, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3")] SoapRecord2[] records) {
            object[] results = this.Invoke("CheckList2", new object[] {
                        tenantRuid,
                        dataGroupIdent,
                        returnDetails,
                        returnDetailsSpecified,
                        records});
            return ((SoapListResponse2)(results[0]));
        }

        public System.IAsyncResult BeginCheckList2(string tenantRuid, string dataGroupIdent, bool returnDetails, bool returnDetailsSpecified, SoapRecord2[] records, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckList2", new object[] {
                        tenantRuid,
                        dataGroupIdent,
                        returnDetails,
                        returnDetailsSpecified,
                        records}, callback, asyncState);
        }

        public SoapListResponse2 EndCheckList2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SoapListResponse2)(results[0]));
        }

        public void CheckList2Async(string tenantRuid, string dataGroupIdent, bool returnDetails, bool returnDetailsSpecified, SoapRecord2[] records) {
            this.CheckList2Async(tenantRuid, dataGroupIdent, returnDetails, returnDetailsSpecified, records, null);
        }

        public void CheckList2Async(string tenantRuid, string dataGroupIdent, bool returnDetails, bool returnDetailsSpecified, SoapRecord2[] records, object userState) {
            if ((this.CheckList2OperationCompleted == null)) {
                this.CheckList2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckList2OperationCompleted);
            }
            this.InvokeAsync("CheckList2", new object[] {
                        tenantRuid,
                        dataGroupIdent,
                        returnDetails,
                        returnDetailsSpecified,
                        records}, this.CheckList2OperationCompleted, userState);
        }

        private void OnCheckList2OperationCompleted(object arg) {
            if ((this.CheckList2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckList2Completed(this, new CheckList2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
