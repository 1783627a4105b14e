/*
 * Base for handlers that process a sync response for one domain type T1. It keeps the sync agent
 * context, the SQL repository, the GP settings and the connection data given at construction, and
 * exposes them to subclasses through protected properties. The Type property returns typeof(T1),
 * which lets callers match a handler to the entity type it serves. Subclasses implement
 * HandleResponse to consume the XML reader for a given sync request id and payload.
 */
using System;
using System.Xml;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Dynamics.Handlers.ResponseHandlers
{
    public abstract class SyncResponseHandlerBase<T1> : IHandleType, ISyncResponseHandler where T1 : ErpDomainBase, new()
    {
        private readonly GPSettingsContext _gpAccountingPackageContext;
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly ISyncAgentContext _syncAgentContext;
        private readonly IGPConnectionContextData _gpConnectionContextData;

        /// <summary>
        /// Only the repository and the sync agent context go through RequireNotNull; the settings
        /// context and the connection data are stored as given.
        /// </summary>
        protected SyncResponseHandlerBase(ISyncAgentContext syncAgentContext, ISqlGPRepository sqlGpRepository, GPSettingsContext gpSettingsContext, IGPConnectionContextData gpConnectionContextData)
        {
            sqlGpRepository.RequireNotNull("sqlGpRepository");
            syncAgentContext.RequireNotNull("syncAgentContext");
            _sqlGpRepository = sqlGpRepository;
            _syncAgentContext = syncAgentContext;
            _gpAccountingPackageContext = gpSettingsContext;
            _gpConnectionContextData = gpConnectionContextData;
        }

        public Type Type
        {
            get { return typeof(T1); }
        } 

        protected GPSettingsContext GpContext
        {
            get { return _gpAccountingPackageContext; }
        }

        protected IGPConnectionContextData GpConnectionContextData
        {
            get { return _gpConnectionContextData; }
        }


        protected ISqlGPRepository SqlGpRepository
        {
            get { return _sqlGpRepository; }
        }

        protected ISyncAgentContext SyncAgentContext
        {
            get { return _syncAgentContext; }
        }

        public abstract void HandleResponse(XmlReader reader, int syncRequestId, string payload);
    }
}
