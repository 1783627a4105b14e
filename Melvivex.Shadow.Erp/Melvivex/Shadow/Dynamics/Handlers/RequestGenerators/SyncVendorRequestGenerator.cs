/*
 * Supplies vendor records to outgoing requests in chunks. The inherited GenerateRequest reads the
 * vendor out queue for the sync request and both users, then maps it to requestImportVendor
 * entries. IsEnabled decides from a filter setting whether the generator runs. AppendToRequest
 * places one offset-and-size slice of those entries on the request per call.
 */
using System.Linq;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Mapper;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    /// <summary>
    /// Sends queued vendors.
    /// </summary>
    public class SyncVendorRequestGenerator : SyncToMelvivexRequestGeneratorBase<GPVendor, requestImportVendor>
    {
        public SyncVendorRequestGenerator(IMapper<GPVendor, requestImportVendor> mapper,
                                          ISyncAgentContext syncAgentContext,
                                          ISqlGPRepository sqlGpRepository,
                                          IGPConnectionContextData gpConnectionContextData,
                                          GPSettingsContext gpSettingsContext)
            : base(syncAgentContext, sqlGpRepository, gpConnectionContextData, mapper, gpSettingsContext)
        {
        }

        #region ISyncRequestGenerator Member

        /// <summary>
        /// Gated by the SyncAP filter setting. First throws if no such setting row exists.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                // The payable generator reads the same SyncAP row, so this one flag turns both
                // vendor and payable invoice sync on or off.
                var feature = SqlGpRepository.QuerySyncFilterSetting().First(x => x.SettingType == FilterSettingType.SyncAP);
                return feature.SettingValue;
            }
        }

        #endregion

        /// <summary>
        /// Overwrites the vendor slot on the request with this chunk and reports how many were
        /// copied.
        /// </summary>
        public override bool AppendToRequest(request request, object gpSyncTypeRequest, int offset, int chunkSize, out int copiedCount)
        {
            request.RequireNotNull("request");

            requestImportVendor[] requestEntries;
            bool fullyAppended = AppendCollection(gpSyncTypeRequest, out requestEntries, offset, chunkSize);

            request.import.vendors = requestEntries;
            // copiedCount is 0 when the source is empty, is not a requestImportVendor enumerable,
            // or the offset is at or past its end, and true is returned in each of those cases.
            copiedCount = requestEntries.Length;

            return fullyAppended;
        }
    }
}
