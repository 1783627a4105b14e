namespace Melvivex.Shadow.Edge.Xml
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [XmlRoot("record", Namespace = "http://www.melvivex.com/interchange/response")]
    public class responseRecordsRecord
    {
        private string[] messagesField;

        private string refIdField;

        private string displayNameField;

        private responseRecordsRecordResult resultField;

        private decimal monetaryValueField;

        private bool monetaryValueFieldSpecified;

        /// <remarks/>
        [XmlArrayItem("message", IsNullable = false)]
        public string[] messages
        {
            get
            {
                return this.messagesField;
            }
            set
            {
                this.messagesField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string refId
        {
            get
            {
                return this.refIdField;
            }
            set
            {
                this.refIdField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string displayName
        {
            get
            {
                return this.displayNameField;
            }
            set
            {
                this.displayNameField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public responseRecordsRecordResult result
        {
            get
            {
                return this.resultField;
            }
            set
            {
                this.resultField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public decimal monetaryValue
        {
            get
            {
                return this.monetaryValueField;
            }
            set
            {
                this.monetaryValueField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool monetaryValueSpecified
        {
            get
            {
                return this.monetaryValueFieldSpecified;
            }
            set
            {
                this.monetaryValueFieldSpecified = value;
            }
        }
    }
}
