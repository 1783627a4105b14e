/*
 * Parses XML from a reader into a ParseResult of T.
 */
using System.Xml;

namespace Melvivex.Shadow.Dynamics.Parsers
{
    public interface IParser<T>
    {
        ParseResult<T> Parse(XmlReader xmlReader);
    }
}
