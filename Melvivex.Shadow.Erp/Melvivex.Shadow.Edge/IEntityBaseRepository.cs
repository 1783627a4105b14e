namespace Melvivex.Shadow.Edge
{
    using System.Collections.Generic;
    using NHibernate;
    using Melvivex.Shadow.Edge.DataAccess;

    /// <summary>
    /// Entity base repository is responsible for the collection of all 'data access provider' code that returns entity lists.
    /// Example: All payable transaction queries will not be in class receivables provider with all other p.t. business logic,
    /// but be collected here for consistency and access restriction. Assuming unit tests will not be heavily utilized.
    /// 
    /// This code is designed to be specific to the NHibernate db/3rd party adapter.
    /// </summary>
    public interface IEntityBaseRepository
    {
        /// <summary>
        /// Queries all entities of the given type.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        IList<T> QueryOver<T>(IStatelessSession session) where T: class;       

        /// <summary>
        /// Deletes the processed generic import entities.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="session">The session.</param>
        /// <param name="refIds">The reference ids.</param>
        void DeleteProcessedImportEntities<T>(ISession session, ICollection<string> refIds);

        /// <summary>
        /// Update the import entity state in batch mode.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="session">The session.</param>
        /// <param name="ids">The identifiers.</param>
        /// <param name="syncId">The sync identifier.</param>
        /// <param name="newStatus">The new status.</param>
        void UpdateWaitingImportEntitiesStatusById<T>(IStatelessSession session, ICollection<int> ids, int syncId, InboundSyncStatus newStatus);

        /// <summary>
        /// Update the import entity state in batch mode.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="session">The session.</param>
        /// <param name="refIds">The ref ids.</param>
        /// <param name="syncId">The sync identifier.</param>
        /// <param name="newStatus">The new status.</param>
        void UpdateImportEntitiesStatusByRefId<T>(ISession session, ICollection<string> refIds, int syncId, InboundSyncStatus newStatus);

        /// <summary>
        /// Update the outbound payment command vcc status by ref id.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="refIds">The reference ids.</param>
        /// <param name="isPendingVcc">if set to <c>true</c> [is pending VCC].</param>
        void UpdateOutboundPaymentCommandVccStatusByRefId(ISession session, ICollection<string> refIds, bool isPendingVcc);
    }
}
