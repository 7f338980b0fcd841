namespace Sam3Service
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3")]
    public partial class SoapResponse {
        
        private int addressScoreField;
        
        private bool addressScoreFieldSpecified;
        
        private int checkStateField;
        
        private bool checkStateFieldSpecified;
        
        private string erpNumberField;
        
        private int nameScoreField;
        
        private bool nameScoreFieldSpecified;
        
        private int scoreField;
        
        private bool scoreFieldSpecified;
        
        public int AddressScore {
            get {
                return this.addressScoreField;
            }
            set {
                this.addressScoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AddressScoreSpecified {
            get {
                return this.addressScoreFieldSpecified;
            }
            set {
                this.addressScoreFieldSpecified = value;
            }
        }
        
        public int CheckState {
            get {
                return this.checkStateField;
            }
            set {
                this.checkStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CheckStateSpecified {
            get {
                return this.checkStateFieldSpecified;
            }
            set {
                this.checkStateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ErpNumber {
            get {
                return this.erpNumberField;
            }
            set {
                this.erpNumberField = value;
            }
        }
        
        public int NameScore {
            get {
                return this.nameScoreField;
            }
            set {
                this.nameScoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NameScoreSpecified {
            get {
                return this.nameScoreFieldSpecified;
            }
            set {
                this.nameScoreFieldSpecified = value;
            }
        }
        
        public int Score {
            get {
                return this.scoreField;
            }
            set {
                this.scoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScoreSpecified {
            get {
                return this.scoreFieldSpecified;
            }
            set {
                this.scoreFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3")]
    public partial class SoapListResponse2 {
        
        private SoapResult2[] resultsField;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SoapResult2[] Results {
            get {
                return this.resultsField;
            }
            set {
                this.resultsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3")]
    public partial class SoapResult2 {
        
        private int addressScoreField;
        
        private bool addressScoreFieldSpecified;
        
        private int checkStateField;
        
        private bool checkStateFieldSpecified;
        
        private System.Nullable<System.DateTime> dtStateChangeField;
        
        private bool dtStateChangeFieldSpecified;
        
        private string erpNumberField;
        
        private string matchStateCommentField;
        
        private string matchStateUserLoginField;
        
        private int nameScoreField;
        
        private bool nameScoreFieldSpecified;
        
        private int scoreField;
        
        private bool scoreFieldSpecified;
        
        private SoapSlMatch2[] slMatchesField;
        
        public int AddressScore {
            get {
                return this.addressScoreField;
            }
            set {
                this.addressScoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AddressScoreSpecified {
            get {
                return this.addressScoreFieldSpecified;
            }
            set {
                this.addressScoreFieldSpecified = value;
            }
        }
        
        public int CheckState {
            get {
                return this.checkStateField;
            }
            set {
                this.checkStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CheckStateSpecified {
            get {
                return this.checkStateFieldSpecified;
            }
            set {
                this.checkStateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DtStateChange {
            get {
                return this.dtStateChangeField;
            }
            set {
                this.dtStateChangeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DtStateChangeSpecified {
            get {
                return this.dtStateChangeFieldSpecified;
            }
            set {
                this.dtStateChangeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ErpNumber {
            get {
                return this.erpNumberField;
            }
            set {
                this.erpNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MatchStateComment {
            get {
                return this.matchStateCommentField;
            }
            set {
                this.matchStateCommentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MatchStateUserLogin {
            get {
                return this.matchStateUserLoginField;
            }
            set {
                this.matchStateUserLoginField = value;
            }
        }
        
        public int NameScore {
            get {
                return this.nameScoreField;
            }
            set {
                this.nameScoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NameScoreSpecified {
            get {
                return this.nameScoreFieldSpecified;
            }
            set {
                this.nameScoreFieldSpecified = value;
            }
        }
        
        public int Score {
            get {
                return this.scoreField;
            }
            set {
                this.scoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScoreSpecified {
            get {
                return this.scoreFieldSpecified;
            }
            set {
                this.scoreFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SoapSlMatch2[] SlMatches {
            get {
                return this.slMatchesField;
            }
            set {
                this.slMatchesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3")]
    public partial class SoapSlMatch2 {
        
        private int addrScoreField;
        
        private bool addrScoreFieldSpecified;
        
        private SoapSlAddr2[] addrsField;
        
        private System.DateTime calDayListedFromField;
        
        private bool calDayListedFromFieldSpecified;
        
        private System.Nullable<System.DateTime> calDayListedToField;
        
        private bool calDayListedToFieldSpecified;
        
        private string countryCodeField;
        
        private int entityTypeField;
        
        private bool entityTypeFieldSpecified;
        
        private SoapSlInfo2[] infosField;
        
        private System.Nullable<System.DateTime> listCalDayPublishedField;
        
        private bool listCalDayPublishedFieldSpecified;
        
        private System.DateTime listDtFromField;
        
        private bool listDtFromFieldSpecified;
        
        private System.DateTime listDtPublicAvailableField;
        
        private bool listDtPublicAvailableFieldSpecified;
        
        private System.DateTime listDtSlfAvailableField;
        
        private bool listDtSlfAvailableFieldSpecified;
        
        private System.Nullable<System.DateTime> listDtToField;
        
        private bool listDtToFieldSpecified;
        
        private string listIdentField;
        
        private string listNameField;
        
        private string listUrlField;
        
        private int listVersionField;
        
        private bool listVersionFieldSpecified;
        
        private int nameScoreField;
        
        private bool nameScoreFieldSpecified;
        
        private SoapSlName2[] namesField;
        
        private int scoreField;
        
        private bool scoreFieldSpecified;
        
        private bool slRecordIsDeletedField;
        
        private bool slRecordIsDeletedFieldSpecified;
        
        public int AddrScore {
            get {
                return this.addrScoreField;
            }
            set {
                this.addrScoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AddrScoreSpecified {
            get {
                return this.addrScoreFieldSpecified;
            }
            set {
                this.addrScoreFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SoapSlAddr2[] Addrs {
            get {
                return this.addrsField;
            }
            set {
                this.addrsField = value;
            }
        }
        
        public System.DateTime CalDayListedFrom {
            get {
                return this.calDayListedFromField;
            }
            set {
                this.calDayListedFromField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalDayListedFromSpecified {
            get {
                return this.calDayListedFromFieldSpecified;
            }
            set {
                this.calDayListedFromFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> CalDayListedTo {
            get {
                return this.calDayListedToField;
            }
            set {
                this.calDayListedToField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalDayListedToSpecified {
            get {
                return this.calDayListedToFieldSpecified;
            }
            set {
                this.calDayListedToFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CountryCode {
            get {
                return this.countryCodeField;
            }
            set {
                this.countryCodeField = value;
            }
        }
        
        public int EntityType {
            get {
                return this.entityTypeField;
            }
            set {
                this.entityTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EntityTypeSpecified {
            get {
                return this.entityTypeFieldSpecified;
            }
            set {
                this.entityTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SoapSlInfo2[] Infos {
            get {
                return this.infosField;
            }
            set {
                this.infosField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> ListCalDayPublished {
            get {
                return this.listCalDayPublishedField;
            }
            set {
                this.listCalDayPublishedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ListCalDayPublishedSpecified {
            get {
                return this.listCalDayPublishedFieldSpecified;
            }
            set {
                this.listCalDayPublishedFieldSpecified = value;
            }
        }
        
        public System.DateTime ListDtFrom {
            get {
                return this.listDtFromField;
            }
            set {
                this.listDtFromField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ListDtFromSpecified {
            get {
                return this.listDtFromFieldSpecified;
            }
            set {
                this.listDtFromFieldSpecified = value;
            }
        }
        
        public System.DateTime ListDtPublicAvailable {
            get {
                return this.listDtPublicAvailableField;
            }
            set {
                this.listDtPublicAvailableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ListDtPublicAvailableSpecified {
            get {
                return this.listDtPublicAvailableFieldSpecified;
            }
            set {
                this.listDtPublicAvailableFieldSpecified = value;
            }
        }
        
        public System.DateTime ListDtSlfAvailable {
            get {
                return this.listDtSlfAvailableField;
            }
            set {
                this.listDtSlfAvailableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ListDtSlfAvailableSpecified {
            get {
                return this.listDtSlfAvailableFieldSpecified;
            }
            set {
                this.listDtSlfAvailableFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> ListDtTo {
            get {
                return this.listDtToField;
            }
            set {
                this.listDtToField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ListDtToSpecified {
            get {
                return this.listDtToFieldSpecified;
            }
            set {
                this.listDtToFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ListIdent {
            get {
                return this.listIdentField;
            }
            set {
                this.listIdentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ListName {
            get {
                return this.listNameField;
            }
            set {
                this.listNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ListUrl {
            get {
                return this.listUrlField;
            }
            set {
                this.listUrlField = value;
            }
        }
        
        public int ListVersion {
            get {
                return this.listVersionField;
            }
            set {
                this.listVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ListVersionSpecified {
            get {
                return this.listVersionFieldSpecified;
            }
            set {
                this.listVersionFieldSpecified = value;
            }
        }
        
        public int NameScore {
            get {
                return this.nameScoreField;
            }
            set {
                this.nameScoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NameScoreSpecified {
            get {
                return this.nameScoreFieldSpecified;
            }
            set {
                this.nameScoreFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SoapSlName2[] Names {
            get {
                return this.namesField;
            }
            set {
                this.namesField = value;
            }
        }
        
        public int Score {
            get {
                return this.scoreField;
            }
            set {
                this.scoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScoreSpecified {
            get {
                return this.scoreFieldSpecified;
            }
            set {
                this.scoreFieldSpecified = value;
            }
        }
        
        public bool SlRecordIsDeleted {
            get {
                return this.slRecordIsDeletedField;
            }
            set {
                this.slRecordIsDeletedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlRecordIsDeletedSpecified {
            get {
                return this.slRecordIsDeletedFieldSpecified;
            }
            set {
                this.slRecordIsDeletedFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3")]
    public partial class SoapSlAddr2 {
        
        private string addrField;
        
        private string countryCodeField;
        
        private System.DateTime dtFromField;
        
        private bool dtFromFieldSpecified;
        
        private System.Nullable<System.DateTime> dtToField;
        
        private bool dtToFieldSpecified;
        
        private int scoreField;
        
        private bool scoreFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Addr {
            get {
                return this.addrField;
            }
            set {
                this.addrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CountryCode {
            get {
                return this.countryCodeField;
            }
            set {
                this.countryCodeField = value;
            }
        }
        
        public System.DateTime DtFrom {
            get {
                return this.dtFromField;
            }
            set {
                this.dtFromField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DtFromSpecified {
            get {
                return this.dtFromFieldSpecified;
            }
            set {
                this.dtFromFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DtTo {
            get {
                return this.dtToField;
            }
            set {
                this.dtToField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DtToSpecified {
            get {
                return this.dtToFieldSpecified;
            }
            set {
                this.dtToFieldSpecified = value;
            }
        }
        
        public int Score {
            get {
                return this.scoreField;
            }
            set {
                this.scoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScoreSpecified {
            get {
                return this.scoreFieldSpecified;
            }
            set {
                this.scoreFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3")]
    public partial class SoapSlInfo2 {
        
        private System.DateTime dtFromField;
        
        private bool dtFromFieldSpecified;
        
        private System.Nullable<System.DateTime> dtToField;
        
        private bool dtToFieldSpecified;
        
        private int infoTypeField;
        
        private bool infoTypeFieldSpecified;
        
        private string textField;
        
        public System.DateTime DtFrom {
            get {
                return this.dtFromField;
            }
            set {
                this.dtFromField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DtFromSpecified {
            get {
                return this.dtFromFieldSpecified;
            }
            set {
                this.dtFromFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DtTo {
            get {
                return this.dtToField;
            }
            set {
                this.dtToField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DtToSpecified {
            get {
                return this.dtToFieldSpecified;
            }
            set {
                this.dtToFieldSpecified = value;
            }
        }
        
        public int InfoType {
            get {
                return this.infoTypeField;
            }
            set {
                this.infoTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InfoTypeSpecified {
            get {
                return this.infoTypeFieldSpecified;
            }
            set {
                this.infoTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3")]
    public partial class SoapSlName2 {
        
        private System.DateTime dtFromField;
        
        private bool dtFromFieldSpecified;
        
        private System.Nullable<System.DateTime> dtToField;
        
        private bool dtToFieldSpecified;
        
        private string nameField;
        
        private int nameTypeField;
        
        private bool nameTypeFieldSpecified;
        
        private int scoreField;
        
        private bool scoreFieldSpecified;
        
        public System.DateTime DtFrom {
            get {
                return this.dtFromField;
            }
            set {
                this.dtFromField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DtFromSpecified {
            get {
                return this.dtFromFieldSpecified;
            }
            set {
                this.dtFromFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DtTo {
            get {
                return this.dtToField;
            }
            set {
                this.dtToField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DtToSpecified {
            get {
                return this.dtToFieldSpecified;
            }
            set {
                this.dtToFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public int NameType {
            get {
                return this.nameTypeField;
            }
            set {
                this.nameTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NameTypeSpecified {
            get {
                return this.nameTypeFieldSpecified;
            }
            set {
                this.nameTypeFieldSpecified = value;
            }
        }
        
        public int Score {
            get {
                return this.scoreField;
            }
            set {
                this.scoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScoreSpecified {
            get {
                return this.scoreFieldSpecified;
            }
            set {
                this.scoreFieldSpecified = value;
            }
        }
    }
}
