/*
 * Declares a single call that runs a qbXML request and returns its QBXMLMsgsRs response.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.DataAccess.Qb.Core
{
    public interface IQbCommand
    {
        QBXMLMsgsRs ExecuteRequest(RequestType request);
    }
}
