namespace Melvivex.Shadow.Edge.Xml
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [XmlRoot(Namespace = "http://www.melvivex.com/interchange/response", IsNullable = false)]
    public class response
    {
        private responseValidationError[] validationErrorsField;

        private responseRecords[] importResultsField;

        private responseExportResults exportResultsField;

        private string sessionIdField;

        private System.DateTime requestCreationTimeField;

        private string requestIdModifierField;

        private string organizationalUnitField;

        /// <remarks/>
        [XmlArrayItem("validationError", IsNullable = false)]
        public responseValidationError[] validationErrors
        {
            get
            {
                return this.validationErrorsField;
            }
            set
            {
                this.validationErrorsField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItem("records", IsNullable = false)]
        public responseRecords[] importResults
        {
            get
            {
                return this.importResultsField;
            }
            set
            {
                this.importResultsField = value;
            }
        }

        /// <remarks/>
        public responseExportResults exportResults
        {
            get
            {
                return this.exportResultsField;
            }
            set
            {
                this.exportResultsField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string sessionId
        {
            get
            {
                return this.sessionIdField;
            }
            set
            {
                this.sessionIdField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public System.DateTime requestCreationTime
        {
            get
            {
                return this.requestCreationTimeField;
            }
            set
            {
                this.requestCreationTimeField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string requestIdModifier
        {
            get
            {
                return this.requestIdModifierField;
            }
            set
            {
                this.requestIdModifierField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string organizationalUnit
        {
            get
            {
                return this.organizationalUnitField;
            }
            set
            {
                this.organizationalUnitField = value;
            }
        }
    }
}
