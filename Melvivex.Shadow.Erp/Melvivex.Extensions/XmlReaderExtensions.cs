namespace Melvivex.Extensions
{
    using System.Collections.Generic;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Reads the records under the reader's current element one at a time.
    /// </summary>
    public static class XmlReaderExtensions
    {
        /// <summary>
        /// Deserializes each element inside the current element's subtree whose name and namespace
        /// are those of <typeparamref name="T"/>'s <see cref="XmlRootAttribute"/> (or its type name).
        /// The outer reader ends on the current element's end.
        /// </summary>
        public static IEnumerable<T> GetSubtreeAsEnumerable<T>(this XmlReader reader)
        {
            var root = typeof(T).GetCustomAttribute<XmlRootAttribute>() ?? new XmlRootAttribute(typeof(T).Name);
            var elementName = string.IsNullOrEmpty(root.ElementName) ? typeof(T).Name : root.ElementName;
            var serializer = new XmlSerializer(typeof(T), root);

            using (var subtree = reader.ReadSubtree())
            {
                subtree.Read();
                while (!subtree.EOF)
                {
                    if (subtree.NodeType == XmlNodeType.Element && subtree.LocalName == elementName
                        && (root.Namespace == null || subtree.NamespaceURI == root.Namespace))
                    {
                        T item;
                        using (var itemReader = subtree.ReadSubtree())
                        {
                            item = (T)serializer.Deserialize(itemReader);
                        }

                        // Closing the item's reader leaves the subtree on the item's end.
                        yield return item;
                        subtree.Read();
                    }
                    else
                    {
                        subtree.Read();
                    }
                }
            }
        }
    }
}
