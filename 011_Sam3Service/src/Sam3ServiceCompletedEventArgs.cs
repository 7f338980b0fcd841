namespace Sam3Service
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;


    [GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public partial class Check2CompletedEventArgs : AsyncCompletedEventArgs {

        private object[] results;

        internal Check2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SoapResult2 Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SoapResult2)(this.results[0]));
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public partial class CheckList2CompletedEventArgs : AsyncCompletedEventArgs {

        private object[] results;

        internal CheckList2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SoapListResponse2 Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SoapListResponse2)(this.results[0]));
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public partial class CheckCompletedEventArgs : AsyncCompletedEventArgs {

        private object[] results;

        internal CheckCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SoapResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SoapResult)(this.results[0]));
            }
        }
    }

    [GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public partial class CheckListCompletedEventArgs : AsyncCompletedEventArgs {

        private object[] results;

        internal CheckListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SoapListResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SoapListResponse)(this.results[0]));
            }
        }
    }
}
