/*
 * Default base for generators that send GP data in the ToMelvivex direction. It is always enabled
 * unless a subclass overrides that. GenerateRequest reads out-queue rows of type T1 for the sync
 * request id and both user ids, maps the whole array to T2 with the injected mapper, and returns
 * both the raw rows and the mapped request. Subclasses then split the mapped result into chunks
 * through AppendCollection.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Enums;
using Melvivex.Shadow.Dynamics.Mapper;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    public abstract class SyncToMelvivexRequestGeneratorBase<T1, T2>
            : SyncRequestGeneratorBase<T1>
            where T1 : ErpDomainBase, new()
            where T2 : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Used only by this class's GenerateRequest. Subclasses that override GenerateRequest keep
        /// their own reference.
        /// </summary>
        private readonly IMapper<T1, T2> _mapper;

        protected SyncToMelvivexRequestGeneratorBase(ISyncAgentContext syncAgentContext,
                                                     ISqlGPRepository sqlGpRepository,
                                                     IGPConnectionContextData gpConnectionContextData,
                                                     IMapper<T1, T2> mapper, GPSettingsContext gpSettingsContext)
            : base(syncAgentContext, sqlGpRepository, gpConnectionContextData, gpSettingsContext)
        {
            mapper.RequireNotNull("mapper");
            _mapper = mapper;
        }

        #region ISyncRequestGenerator Member

        /// <summary>
        /// Subclasses that depend on a filter setting replace this.
        /// </summary>
        public override bool IsEnabled
        {
            get { return true; }
        }

        #endregion

        #region SyncRequestGeneratorBase<T1> overrides

        public override SyncDirection SyncDirection
        {
            get { return SyncDirection.ToMelvivex; }
        }

        #endregion

        /// <summary>
        /// existingRequests is ignored here. Each call queries again and does not reuse earlier
        /// results.
        /// </summary>
        protected override GPSyncTypeRequest GenerateRequest(IEnumerable<GPSyncTypeRequest> existingRequests, int syncRequestId, string userId, string melvivexUserId)
        {
            // ToArray materializes the rows once, so the mapper and GPEntries share the same
            // snapshot.
            var gpEntries = SqlGpRepository.QueryOutQueueByFilters<T1>(syncRequestId, userId, melvivexUserId).ToArray();
            var typeRequest = _mapper.MapFrom(gpEntries);

            return new GPSyncTypeRequest
                       {
                           GPEntries = gpEntries,
                           TypeRequest = typeRequest
                       };
        }
    }
}
