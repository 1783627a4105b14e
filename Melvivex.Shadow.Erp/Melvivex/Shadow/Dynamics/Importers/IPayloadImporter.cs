/*
 * Imports a sync request's XML payload, with T1 an ERP domain type and T2 the result item type;
 * PollPreviewInfo returns preview information from a reader.
 */
using System.Xml;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Parsers;

namespace Melvivex.Shadow.Dynamics.Importers
{
    public interface IPayloadImporter<T1, T2> where T1 : ErpDomainBase where T2 : class
    {
        ImportFromMelvivexResult<T2> Import(int syncRequestId, XmlReader reader, string payload, bool isSyncToGp);

        SyncPreviewInfo PollPreviewInfo(XmlReader reader);
    }
}
