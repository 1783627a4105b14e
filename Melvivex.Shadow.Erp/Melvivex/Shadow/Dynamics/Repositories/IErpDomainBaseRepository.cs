/*
 * Runs NHibernate queries on a caller-supplied session, returning all rows of T or only those
 * matching an expression.
 */
using System;
using System.Collections.Generic;
using NHibernate;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    public interface IErpDomainBaseRepository
    {
        IList<T> QueryOver<T>(ISession session) where T : class;
        IList<T> QueryOver<T>(ISession session, System.Linq.Expressions.Expression<Func<T, bool>> conditional) where T : class;
    }
}
