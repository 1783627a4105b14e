/*
 * Shared base for every GP sync request generator. It stores the repository, connection, settings
 * and agent context, and gives each concrete class its own logger. GenerateSyncRequest fills in
 * the GP current user and the Melvivex signed-in user, then defers to the abstract
 * GenerateRequest. Type returns T1 so the Map extension can filter generators by the supported
 * sync types. AppendCollection is the chunking helper that subclasses call from AppendToRequest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Enums;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    public abstract class SyncRequestGeneratorBase<T1> : IHandleType, ISyncRequestGenerator where T1 : ErpDomainBase
    {
        /// <summary>
        /// Settings context. It supplies the GP current user that GenerateSyncRequest passes on.
        /// </summary>
        private readonly GPSettingsContext _gpAccountingPackageContext;
        private readonly log4net.ILog _log;
        private readonly IGPConnectionContextData _gpConnectionContextData;
        private readonly ISqlGPRepository _sqlGpRepository;
        private readonly ISyncAgentContext _syncAgentContext;

        /// <summary>
        /// Only the repository and agent context are checked. The settings and connection contexts
        /// are stored as given.
        /// </summary>
        protected SyncRequestGeneratorBase(ISyncAgentContext syncAgentContext,
                                           ISqlGPRepository sqlGpRepository,
                                           IGPConnectionContextData gpConnectionContextData,
                                           GPSettingsContext gpSettingsContext)
        {
            sqlGpRepository.RequireNotNull("sqlGpRepository");
            syncAgentContext.RequireNotNull("syncAgentContext");

            // GetType() returns the concrete subclass, so log entries name the actual generator.
            _log = LogManager.GetLogger(GetType());
            _sqlGpRepository = sqlGpRepository;
            _syncAgentContext = syncAgentContext;
            _gpAccountingPackageContext = gpSettingsContext;
            _gpConnectionContextData = gpConnectionContextData;
        }


        #region ISyncRequestGenerator Members

        /// <summary>
        /// This is what Map reads through IHandleType to decide whether a generator's type is
        /// supported.
        /// </summary>
        public Type Type { get { return typeof(T1); } }

        public abstract bool AppendToRequest(request request,
                                             object gpSyncTypeRequest,
                                             int offset,
                                             int chunkSize,
                                             out int copiedCount);

        /// <summary>
        /// Template entry point: it fills in both user ids, so subclasses only implement
        /// GenerateRequest.
        /// </summary>
        public GPSyncTypeRequest GenerateSyncRequest(IEnumerable<GPSyncTypeRequest> existingRequests, int syncRequestId)
        {
            return GenerateRequest(existingRequests, syncRequestId, _gpAccountingPackageContext.CurrentUser, MelvivexContext.Instance.SignedInUser);
        }

        public abstract bool IsEnabled { get; }

        public abstract SyncDirection SyncDirection { get; }

        #endregion ISyncRequestGenerator Members

        #region Methods

        protected abstract GPSyncTypeRequest GenerateRequest(IEnumerable<GPSyncTypeRequest> existingRequests,
                                                             int syncRequestId,
                                                             string userId,
                                                             string melvivexUserId);

        #endregion Methods

        #region Properties

        protected log4net.ILog Log { get { return _log; } }

        protected GPSettingsContext GpContext { get { return _gpAccountingPackageContext; } }

        protected IGPConnectionContextData GpConnectionContextData { get { return _gpConnectionContextData; } }

        protected ISqlGPRepository SqlGpRepository { get { return _sqlGpRepository; } }
        protected ISyncAgentContext SyncAgentContext { get { return _syncAgentContext; } }

        #endregion Properties

        #region Helpers

        /// <summary>
        /// Copies up to count entries starting at offset, and returns true once the copy reaches
        /// the end of the source. target starts as an empty array, so the out value is never null.
        /// A source that is not an IEnumerable of T, or is empty, gives true. For example, with 10
        /// entries, offset 4 and count 3, entries 4 to 6 are copied and the result is false. With
        /// offset 7, entries 7 to 9 are copied and the result is true. A count of zero gives an
        /// empty array and false while entries remain.
        /// </summary>
        protected bool AppendCollection<T>(object source, out T[] target, int offset, int count)
        {
            target = new T[0];
            var requestEntries = source as IEnumerable<T>;
            if (requestEntries == null || !requestEntries.Any())
                return true;

            // Any, Count and Skip each enumerate the source, so a lazy sequence runs several
            // times.
            int originalCount = requestEntries.Count();
            int potentialAppendCount = originalCount - offset;

            // An offset at or past the end gives an empty chunk and true, so the caller stops.
            if (potentialAppendCount < 1)
                return true;

            int willAppendCount = count > potentialAppendCount ? potentialAppendCount : count;

            target = requestEntries.Skip(offset).Take(willAppendCount).ToArray();

            return target.Length == potentialAppendCount;
        }

        #endregion
    }
}
