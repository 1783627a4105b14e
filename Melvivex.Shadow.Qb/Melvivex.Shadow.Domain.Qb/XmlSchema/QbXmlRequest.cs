namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// Extension methods valid for types in this namespace.
    /// </summary>
    public static class QbXmlExtensions {
        /// <summary>
        /// Builds a name-to-value map of custom fields. ToDictionary throws ArgumentException on a
        /// repeated DataExtName and ArgumentNullException on a null name, so the input must carry
        /// each field name once.
        /// </summary>
        public static Dictionary<string, string> CustomFieldsToDictionary(this IEnumerable<DataExtRet> extensionData) {
            if (extensionData == null) {
                throw new ArgumentNullException("extensionData");
            }

            // Values are taken as they are, so a null DataExtValue becomes a null entry rather
            // than being skipped.
            return extensionData.ToDictionary(ed => ed.DataExtName, ed => ed.DataExtValue);
        }
    }

    /// <summary>
    /// Base class of all request types.  (Often referred to as an RqType in the QuickBooks documentation.)
    /// </summary>
    [Serializable]
    public abstract class RequestType {
        /// <remarks/>
        [XmlAttribute("requestID")]
        public string RequestId { get; set; }
    }

    /// <summary>
    /// A request for data from QuickBooks.
    /// </summary>    
    [Serializable]
    public abstract class QueryRequestType : RequestType {
        /// <summary>
        /// Default constructor.
        /// </summary>
        protected QueryRequestType() {
            // Set here so the property matches its DefaultValue; the serializer then leaves out
            // the metaData attribute unless another value is chosen.
            Metadata = QueryRequestTypeMetadata.NoMetadata;
        }
        /// <remarks/>
        [XmlAttribute("metaData")]
        [System.ComponentModel.DefaultValue(QueryRequestTypeMetadata.NoMetadata)]
        public QueryRequestTypeMetadata Metadata { get; set; }
    }

    /// <summary>
    /// Class that represents the response metadata returned from QuickBooks.
    /// </summary>
    [System.SerializableAttribute()]
    public class ResponseType : IResponseType {

        /// <remarks/>
        [XmlAttribute("requestID")]
        public string RequestId { get; set; }

        /// <remarks/>
        [XmlAttribute("statusCode")]
        public int StatusCode { get; set; }

        /// <remarks/>
        [XmlAttribute("statusSeverity")]
        public string StatusSeverity { get; set; }

        /// <remarks/>
        [XmlAttribute("statusMessage")]
        public string StatusMessage { get; set; }
    }

    /// <summary>
    /// Reply to a query; ReturnCount carries the retCount attribute, and stays 0 when the reply
    /// omits it.
    /// </summary>
    [System.SerializableAttribute()]
    public class QueryResponseType : ResponseType {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("retCount")]
        public int ReturnCount {
            get;
            set;
        }
    }

    /// <summary>
    /// Generic form with no members; the non-generic ReturnType below is the one carrying the
    /// timestamps.
    /// </summary>
    public class ReturnType<T> {

    }

    /// <summary>
    /// Base class for all return types.  (Often referred to as RetType in the QuickBooks documentation.)
    /// </summary>
    [System.SerializableAttribute()]
    public abstract class ReturnType : IReturnType {

        /// <remarks/>
        public DateTime TimeCreated {
            // Non-nullable, so a reply without this element leaves DateTime.MinValue.
            get;
            set;
        }

        /// <remarks/>
        public DateTime TimeModified {
            get;
            set;
        }
    }

    /// <summary>
    /// Base class for all transaction-based return types.
    /// </summary>
    [System.SerializableAttribute()]
    public abstract class TransactionReturnType : ReturnType, ITransactionReturnType {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TxnID")]
        public string TransactionId {
            get;
            set;
        }

        /// <remarks/>
        public CurrencyRef CurrencyRef {
            get;
            set;
        }

        /// <remarks/>
        public string EditSequence {
            get;
            set;
        }
    }

    /// <summary>
    /// Base class for all list-based return types.
    /// </summary>
    [System.SerializableAttribute()]
    public abstract class ListReturnType : ReturnType {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ListID")]
        public string ListId { get; set; }

        /// <remarks/>
        public string EditSequence { get; set; }

        /// <remarks/>
        public string Name { get; set; }

        /// <remarks/>
        public string FullName { get; set; }

        /// <remarks/>
        public bool IsActive { get; set; }
    }
}
