/*
 * Deletes entities of a mapped type by id with NHibernate bulk HQL deletes, splitting the ids into
 * batches of at most InClauseMax so each IN list stays bounded, and logs every batch.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Edge.Extensions
{
    public static class SessionExtensions
    {
        private const int InClauseMax = 200;

        public static void DeleteEntities<T>(this ISession session, ICollection<int> ids)
        {
            session.RequireNotNull(nameof(session));
            ids.RequireNotNull(nameof(ids));
            // For 450 ids this runs three statements covering 200, 200 and 50 ids; an empty
            // collection runs none.
            for (var i = 0; i < ids.Count; i += InClauseMax)
            {
                const string queryPrefix = "delete {0} where Id in (:Ids)";
                // The HQL entity name is the type's short name.
                var query = string.Format(queryPrefix, typeof (T).Name);
                session.CreateQuery(query).SetParameterList("Ids", ids.Skip(i).Take(InClauseMax).ToArray()).ExecuteUpdate();
                SyncLogger.InfoFormat("delete " + typeof (T).Name + " where Id in ({0})", string.Join(", ", ids.Skip(i).Take(InClauseMax).ToArray()));
            }
        }
    }
}
