/*
 * Runs NHibernate QueryOver queries on a session the caller supplies and returns the matching
 * entities of type T as a list: either every row or only those that satisfy the given predicate.
 */
namespace Melvivex.Shadow.Dynamics.Repositories {
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using NHibernate;
    using RalveVio.Core.CodeContracts;

    public class ErpDomainBaseRepository : IErpDomainBaseRepository
    {
        public IList<T> QueryOver<T>(ISession session, Expression<Func<T, bool>> conditional) where T : class
        {
            session.RequireNotNull("session");
            return session.QueryOver<T>().Where(conditional).List();
        }

        public IList<T> QueryOver<T>(ISession session) where T : class
        {
            session.RequireNotNull("session");
            return session.QueryOver<T>().List();
        }
    }
}
