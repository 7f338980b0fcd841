namespace EvvClient6 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.e-dec.ch/xml/schema/edecReceiptResponse/v3")]
    public class DeclarantType {
        
        private string traderIdentificationNumberField;
        
        private string declarantNumberField;
        
        private string nameField;
        
        private string streetField;
        
        private string postalCodeField;
        
        private string cityField;
        
        private string countryField;
        
        /// <remarks/>
        public string traderIdentificationNumber {
            get {
                return this.traderIdentificationNumberField;
            }
            set {
                this.traderIdentificationNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string declarantNumber {
            get {
                return this.declarantNumberField;
            }
            set {
                this.declarantNumberField = value;
            }
        }
        
        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }
        
        /// <remarks/>
        public string postalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
            }
        }
        
        /// <remarks/>
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        /// <remarks/>
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
    }
}
