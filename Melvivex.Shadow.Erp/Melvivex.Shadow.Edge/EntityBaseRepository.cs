/*
 * Runs bulk HQL deletes and updates against the entity named by the generic type argument, always
 * limited to the organization id read from the shared accounting package context. Each bulk method
 * splits its id list into slices of at most InClauseMax, issues one statement per slice, and then
 * logs that slice. The status updates stamp the change time from the injected time provider.
 * QueryOver is the only read, and it returns whole tables without any organization filter.
 */
using System.Collections.Generic;
using System.Linq;

using Castle.Core.Internal;

using NHibernate;

using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Edge.DataAccess;

namespace Melvivex.Shadow.Edge
{
  public class EntityBaseRepository : IEntityBaseRepository
  {
    /// <summary>
    /// Upper bound on the values bound into one IN list. With 450 ids the loops run at i = 0, 200
    /// and 400, giving slices of 200, 200 and 50.
    /// </summary>
    private const int InClauseMax = 200;

    private readonly EdgeAccountingPackageContext _edgeAccountingPackageContext;

    private readonly ITimeProvider _timeProvider;

    public EntityBaseRepository(ITimeProvider timeProvider)
    {
      // The context singleton is captured once here, so if Instance is reassigned later this
      // repository keeps using the earlier object.
      _edgeAccountingPackageContext = EdgeAccountingPackageContext.Instance;
      _timeProvider = timeProvider;
    }

    /// <summary>
    /// Loads every row of T through a stateless session, with no filtering.
    /// </summary>
    public IList<T> QueryOver<T>(IStatelessSession session) where T : class
    {
      return session.QueryOver<T>().List();
    }

    /// <summary>
    /// A null collection throws at Count, and an empty one runs no statement.
    /// </summary>
    public void DeleteProcessedImportEntities<T>(ISession session, ICollection<string> refIds)
    {
      for (int i = 0; i < refIds.Count; i += InClauseMax)
      {
        string[] refIdsBatch = refIds.Skip(i).Take(InClauseMax).ToArray();

        // The entity name is typeof(T).Name, so T's class name must match its HQL entity name.
        // Rows still in Waiting status are excluded from the delete.
        string query =
          string.Format(
            "delete {0} where OrganizationId = :orgId and RefId in (:refIds) and SyncProcessStatus <> :waitStatus", typeof(T).Name);
        session.CreateQuery(query)
        .SetInt32("orgId", _edgeAccountingPackageContext.DbCompanyId)
        .SetEnum("waitStatus", InboundSyncStatus.Waiting)
        .SetParameterList("refIds", refIdsBatch)
        .ExecuteUpdate();
        // Logging happens after each slice executes, so a failure part-way leaves earlier slices
        // deleted and logged.
        SyncLogger.InfoFormat(
          "delete " + typeof(T).Name + " where OrganizationId = {0} and RefId in ({1})",
          _edgeAccountingPackageContext.DbCompanyId,
          string.Join(", ", refIdsBatch));
      }
    }

    /// <summary>
    /// Moves only rows that are currently Waiting to newStatus, recording the sync id and time. Ids
    /// that are no longer Waiting, or that belong to another organization, are left unchanged.
    /// </summary>
    public void UpdateWaitingImportEntitiesStatusById<T>(
      IStatelessSession session, ICollection<int> ids, int syncId, InboundSyncStatus newStatus)
    {
      for (int i = 0; i < ids.Count; i += InClauseMax)
      {
        int[] idsBatch = ids.Skip(i).Take(InClauseMax).ToArray();
        string tableName = typeof(T).Name;

        string query =
          string.Format(@"update {0}
                     set SyncProcessStatus = :status, SyncProcessStatusChangeDate = :statusDate, SyncLogId = :syncId
                     where OrganizationId = :orgId and SyncProcessStatus = :waitStatus and ID in (:ids)", tableName);
        
        session.CreateQuery(query)
        .SetEnum("status", newStatus)
        .SetDateTime("statusDate", _timeProvider.UtcNow)
        .SetInt32("syncId", syncId)
        .SetInt32("orgId", _edgeAccountingPackageContext.DbCompanyId)
        .SetEnum("waitStatus", InboundSyncStatus.Waiting)
        .SetParameterList("ids", idsBatch)
        .ExecuteUpdate();
        SyncLogger.InfoFormat(
          "Executed query: update " + typeof(T).Name +
          " set SyncProcessStatus = {0}, SyncProcessStatusChangeDate = '{1}', SyncLogId = {2} where OrganizationId = {3} and ID in ({4})",
          newStatus, _timeProvider.UtcNow, syncId, _edgeAccountingPackageContext.DbCompanyId, string.Join(", ", idsBatch));
      }
    }

    /// <summary>
    /// Unlike the id-based update, this has no Waiting filter. It overwrites the status of every
    /// matching RefId, whatever its current status.
    /// </summary>
    public void UpdateImportEntitiesStatusByRefId<T>(
      ISession session, ICollection<string> refIds, int syncId, InboundSyncStatus newStatus)
    {
      for (int i = 0; i < refIds.Count; i += InClauseMax)
      {
        string[] refIdsBatch = refIds.Skip(i).Take(InClauseMax).ToArray();
        string tableName = typeof(T).Name;

        string query =
          string.Format(@"update {0}
                     set SyncProcessStatus = :status, SyncProcessStatusChangeDate = :statusDate, SyncLogId = :syncId
                     where OrganizationId = :orgId and RefId in (:refIds)", tableName);

        session.CreateQuery(query)
        .SetEnum("status", newStatus)
        .SetDateTime("statusDate", _timeProvider.UtcNow)
        .SetInt32("syncId", syncId)
        .SetInt32("orgId", _edgeAccountingPackageContext.DbCompanyId)
        .SetParameterList("refIds", refIdsBatch)
        .ExecuteUpdate();
        SyncLogger.InfoFormat(
          "Executed query: " + tableName + " update  set SyncProcessStatus = {0}, SyncProcessStatusChangeDate = '{1}', " +
          "SyncLogId = {2} where OrganizationId = {3} and RefId in ({4})", newStatus, _timeProvider.UtcNow, syncId,
          _edgeAccountingPackageContext.DbCompanyId, string.Join(", ", refIdsBatch));
      }
    }

    /// <summary>
    /// Sets IsVccPending on PaymentCommand rows. A null session fails the contract check, and null
    /// or empty refIds return before any query runs.
    /// </summary>
    public void UpdateOutboundPaymentCommandVccStatusByRefId(ISession session, ICollection<string> refIds, bool isPendingVcc)
    {
      session.RequireNotNull("session");

      if (refIds.IsNullOrEmpty())
      {
        return;
      }

      // The entity name is fixed, so the command text is built once outside the batching loop.
      string command = string.Format(
@"update {0}
                    set IsVccPending = :isPendingVcc
                    where OrganizationId = :orgId and RefId in (:refIds)", 
      "PaymentCommand");

      // batching 
      for (int i = 0; i < refIds.Count; i += InClauseMax)
      {
        string[] refIdsBatch = refIds.Skip(i).Take(InClauseMax).ToArray();

        session.CreateQuery(command)
          .SetBoolean("isPendingVcc", isPendingVcc)
          .SetInt32("orgId", _edgeAccountingPackageContext.DbCompanyId)
          .SetParameterList("refIds", refIdsBatch)
          .ExecuteUpdate();
        SyncLogger.InfoFormat(
          "Executed query: update {0} \n                      set IsVccPending = {1} \n                      where OrganizationId = {2} and RefId in ({3})",
          "PaymentCommand", isPendingVcc, _edgeAccountingPackageContext.DbCompanyId, string.Join(", ", refIdsBatch));
      }
    }
  }
}
