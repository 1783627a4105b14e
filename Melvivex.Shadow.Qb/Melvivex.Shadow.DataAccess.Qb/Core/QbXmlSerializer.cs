using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.DataAccess.Qb.Core
{
    // this class encapsulates all of the XML serialization needed for the
    // interop layer and XML schema layer
    internal class QbXmlSerializer
    {
        private readonly XmlSerializer _xmlSerializer;

        public QbXmlSerializer()
        {
            _xmlSerializer = new XmlSerializer(typeof(QBXML));
        }

        public QBXML Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                // DTDs are ignored and no resolver is set, so the response cannot pull in external
                // entities.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                using (var xmlReader = XmlReader.Create(reader, settings))
                {
                    return (QBXML)_xmlSerializer.Deserialize(xmlReader);
                }
            }
        }

        public string Serialize(QBXML item)
        {
            var builder = new StringBuilder();
            using (var writer = new StringWriter(builder))
            {
                var namespaces = new XmlSerializerNamespaces();
                // An empty prefix and namespace stop the serializer from emitting the default xsi
                // and xsd declarations.
                namespaces.Add(string.Empty, string.Empty);
                _xmlSerializer.Serialize(writer, item, namespaces);
            }

            // this removes the xml namespace added by the serializer
            var itemNoNameSpace = (XDocument.Parse(builder.ToString())).Root.ToString();
            // Escaping runs after the parse round trip so the numeric references stay in the final
            // text and are not turned back into characters.
            itemNoNameSpace = EscapeNonAsciiCharacters(itemNoNameSpace);

            // The qbxml processing instruction always announces version 8.0, whatever the request
            // contains.
            return string.Format("<?xml version=\"1.0\"?><?qbxml version=\"{0}\"?>{1}", "8.0", itemNoNameSpace);
        }

        private static string EscapeNonAsciiCharacters(string request)
        {
            var sb = new StringBuilder(request.Length);
            foreach (var c in request)
            {
                // change any non ascii characters into their XML equivalent so
                // QuickBooks doesn't fail on the way in -- Note: we could also
                // use System.Net.WebUtility.HtmlEncode(), but that's not in all
                // version of .NET platforms we run on
                if (c > 127)
                {
                    sb.Append("&#");
                    sb.Append(((int)c).ToString(CultureInfo.InvariantCulture));
                    sb.Append(";");
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }
    }
}
