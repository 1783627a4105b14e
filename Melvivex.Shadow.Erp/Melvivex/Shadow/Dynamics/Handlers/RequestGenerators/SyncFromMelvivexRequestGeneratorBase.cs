/*
 * Base for generators whose direction is FromMelvivex. It enables them through the connection's
 * CanSyncFromMelvivexDownToErp flag rather than a filter setting. It also gives subclasses a
 * checkpoint lookup keyed by company database, both users and entity type.
 */
using Melvivex.ContextData;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Enums;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    public abstract class SyncFromMelvivexRequestGeneratorBase<T1> : SyncRequestGeneratorBase<T1>
        where T1 : ErpDomainBase
    {
        protected SyncFromMelvivexRequestGeneratorBase(ISyncAgentContext syncAgentContext,
                                                       ISqlGPRepository sqlGpRepository,
                                                       IGPConnectionContextData gpConnectionContextData,
                                                       GPSettingsContext gpSettingsContext)
            : base(syncAgentContext, sqlGpRepository, gpConnectionContextData, gpSettingsContext)
        {
        }
        #region Overrides of SyncRequestGeneratorBase<T1>

        public override SyncDirection SyncDirection
        {
            get { return SyncDirection.FromMelvivex; }
        }

        /// <summary>
        /// Unlike the ToMelvivex base, this ignores filter settings and reads a single
        /// connection-level flag.
        /// </summary>
        public override bool IsEnabled
        {
            get { return GpConnectionContextData.CanSyncFromMelvivexDownToErp; }
        }

        #endregion

        /// <summary>
        /// Resolves the entity type by T1's simple class name through a freshly built
        /// SyncEntityTypeDictionary. It passes the current company database, the GP user and the
        /// Melvivex signed-in user to the repository's checkpoint query.
        /// </summary>
        protected long GetCheckpoint()
        {
            var checkPoint = SqlGpRepository.GetCheckpointToken(
                GpConnectionContextData.CompanyDbName,
                GpContext.CurrentUser,
                MelvivexContext.Instance.SignedInUser,
                new SyncEntityTypeDictionary()[typeof(T1).Name]);

            return checkPoint;
        }
    }
}
