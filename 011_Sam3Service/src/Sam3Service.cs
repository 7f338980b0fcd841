namespace Sam3Service {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3")]
    public class SoapRecord2 {
        
        private string addrField;
        
        private string countryCodeField;
        
        private int entityTypeField;
        
        private bool entityTypeFieldSpecified;
        
        private string erpNumberField;
        
        private string info01Field;
        
        private string info02Field;
        
        private string info03Field;
        
        private string info04Field;
        
        private string info05Field;
        
        private string info06Field;
        
        private string info07Field;
        
        private string info08Field;
        
        private string info09Field;
        
        private string info10Field;
        
        private string info11Field;
        
        private string info12Field;
        
        private string info13Field;
        
        private string info14Field;
        
        private string info15Field;
        
        private string info16Field;
        
        private string info17Field;
        
        private string info18Field;
        
        private string info19Field;
        
        private string info20Field;
        
        private string nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Addr {
            get {
                return this.addrField;
            }
            set {
                this.addrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CountryCode {
            get {
                return this.countryCodeField;
            }
            set {
                this.countryCodeField = value;
            }
        }
        
        /// <remarks/>
        public int EntityType {
            get {
                return this.entityTypeField;
            }
            set {
                this.entityTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EntityTypeSpecified {
            get {
                return this.entityTypeFieldSpecified;
            }
            set {
                this.entityTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ErpNumber {
            get {
                return this.erpNumberField;
            }
            set {
                this.erpNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info01 {
            get {
                return this.info01Field;
            }
            set {
                this.info01Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info02 {
            get {
                return this.info02Field;
            }
            set {
                this.info02Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info03 {
            get {
                return this.info03Field;
            }
            set {
                this.info03Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info04 {
            get {
                return this.info04Field;
            }
            set {
                this.info04Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info05 {
            get {
                return this.info05Field;
            }
            set {
                this.info05Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info06 {
            get {
                return this.info06Field;
            }
            set {
                this.info06Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info07 {
            get {
                return this.info07Field;
            }
            set {
                this.info07Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info08 {
            get {
                return this.info08Field;
            }
            set {
                this.info08Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info09 {
            get {
                return this.info09Field;
            }
            set {
                this.info09Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info10 {
            get {
                return this.info10Field;
            }
            set {
                this.info10Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info11 {
            get {
                return this.info11Field;
            }
            set {
                this.info11Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info12 {
            get {
                return this.info12Field;
            }
            set {
                this.info12Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info13 {
            get {
                return this.info13Field;
            }
            set {
                this.info13Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info14 {
            get {
                return this.info14Field;
            }
            set {
                this.info14Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info15 {
            get {
                return this.info15Field;
            }
            set {
                this.info15Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info16 {
            get {
                return this.info16Field;
            }
            set {
                this.info16Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info17 {
            get {
                return this.info17Field;
            }
            set {
                this.info17Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info18 {
            get {
                return this.info18Field;
            }
            set {
                this.info18Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info19 {
            get {
                return this.info19Field;
            }
            set {
                this.info19Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Info20 {
            get {
                return this.info20Field;
            }
            set {
                this.info20Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3")]
    public class SoapResult {
        
        private int addressScoreField;
        
        private bool addressScoreFieldSpecified;
        
        private int checkStateField;
        
        private bool checkStateFieldSpecified;
        
        private string erpNumberField;
        
        private int nameScoreField;
        
        private bool nameScoreFieldSpecified;
        
        private int scoreField;
        
        private bool scoreFieldSpecified;
        
        /// <remarks/>
        public int AddressScore {
            get {
                return this.addressScoreField;
            }
            set {
                this.addressScoreField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AddressScoreSpecified {
            get {
                return this.addressScoreFieldSpecified;
            }
            set {
                this.addressScoreFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int CheckState {
            get {
                return this.checkStateField;
            }
            set {
                this.checkStateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CheckStateSpecified {
            get {
                return this.checkStateFieldSpecified;
            }
            set {
                this.checkStateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ErpNumber {
            get {
                return this.erpNumberField;
            }
            set {
                this.erpNumberField = value;
            }
        }
        
        /// <remarks/>
        public int NameScore {
            get {
                return this.nameScoreField;
            }
            set {
                this.nameScoreField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NameScoreSpecified {
            get {
                return this.nameScoreFieldSpecified;
            }
            set {
                this.nameScoreFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int Score {
            get {
                return this.scoreField;
            }
            set {
                this.scoreField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3")]
    public class SoapListResponse {
        
        private SoapResult[] resultsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SoapResult[] Results {
            get {
                return this.resultsField;
            }
            set {
                this.resultsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Format.Sam.Business.Model.Check.Soap3")]
    public class SoapRecord {
        
        private string addrField;
        
        private string countryCodeField;
        
        private int entityTypeField;
        
        private bool entityTypeFieldSpecified;
        
        private string erpNumberField;
        
        private string nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Addr {
            get {
                return this.addrField;
            }
            set {
                this.addrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CountryCode {
            get {
                return this.countryCodeField;
            }
            set {
                this.countryCodeField = value;
            }
        }
        
        /// <remarks/>
        public int EntityType {
            get {
                return this.entityTypeField;
            }
            set {
                this.entityTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EntityTypeSpecified {
            get {
                return this.entityTypeFieldSpecified;
            }
            set {
                this.entityTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ErpNumber {
            get {
                return this.erpNumberField;
            }
            set {
                this.erpNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
}
