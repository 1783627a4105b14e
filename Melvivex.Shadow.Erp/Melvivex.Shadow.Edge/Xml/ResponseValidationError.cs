namespace Melvivex.Shadow.Edge.Xml
{
    using System.Dynamic;
    using System.Xml.Serialization;
    using RalveVio.Telemetry;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    [XmlRoot("validationError", Namespace = "http://www.melvivex.com/interchange/response")]
    public class responseValidationError : ITelemeterizable
    {
        private string typeField;

        private string valueField;

        /// <remarks/>
        [XmlAttribute]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        [XmlText]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }

        /// <inheritdoc />
        [XmlIgnore]
        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic exp = new ExpandoObject();

                exp.ItemName = nameof(responseValidationError);
                exp.ValidationValue = Value;
                exp.ValidationType = type;
                
                return (ExpandoObject)exp;
            }
        }
    }
}
