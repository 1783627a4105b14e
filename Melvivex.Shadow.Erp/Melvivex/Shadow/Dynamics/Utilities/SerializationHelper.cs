/*
 * Supports XML serialization of request payloads. Create builds an object that sets the matching
 * XxxSpecified flag whenever property Xxx raises PropertyChanged. SerializeRequestPayload turns a
 * request into UTF-8 XML bytes with XmlSerializer.
 */
#region

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;

#endregion

namespace Melvivex.Shadow.Dynamics.Utilities
{
    public static class SerializationHelper
    {
        public static T Create<T>() where T : INotifyPropertyChanged, new()
        {
            var ret = new T();

            ret.PropertyChanged += (s, e) =>
            {
                // XmlSerializer writes an optional member only when its Specified flag is true, so
                // changing Amount also sets AmountSpecified. Properties with no such flag, or with
                // a read-only one, are skipped.
                var specifiedPropInfo = typeof (T).GetProperty(e.PropertyName + "Specified");
                if (specifiedPropInfo != null)
                {
                    var sm = specifiedPropInfo.GetSetMethod();
                    if (sm != null)
                    {
                        sm.Invoke(ret, new object[] {true});
                    }
                }
            };
            return ret;
        }


        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        public static byte[] SerializeRequestPayload(request requestObject)
        {
            var xmlWriterSettings = new XmlWriterSettings {Encoding = Encoding.UTF8};
            using (var memoryStream = new MemoryStream())
            using (XmlWriter xmlTextWriter = XmlWriter.Create(memoryStream, xmlWriterSettings))
            {
                var xmlSerializer = new XmlSerializer(typeof (request));
                xmlSerializer.Serialize(xmlTextWriter, requestObject);
                // Pushes buffered XML into the stream before ToArray copies it; otherwise the
                // returned bytes could be cut short.
                xmlTextWriter.Flush();
                return memoryStream.ToArray();
            }
        }
    }
}
