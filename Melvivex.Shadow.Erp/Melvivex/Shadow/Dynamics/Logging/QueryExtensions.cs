/*
 * Reads the named parameters bound to an NHibernate query and returns them as plain name-to-value
 * pairs, so they can be written to a log.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NHibernate;
using NHibernate.Engine;
using NHibernate.Impl;

namespace Melvivex.Shadow.Dynamics.Logging
{
    public static class QueryExtensions
    {
        public static IDictionary<string, object> GetNamedParametersWithValues(this IQuery query)
        {
            var abstractQueryImplQuery = query as AbstractQueryImpl;
            
            // NamedParams is not public on AbstractQueryImpl, so it is reached by reflection, and
            // the lookup yields null if the property is absent.
            var namedParamsProperty = typeof(AbstractQueryImpl)
                .GetProperty("NamedParams", BindingFlags.Instance | BindingFlags.NonPublic);

            // Callers get null, not an empty dictionary, when the query is not an
            // AbstractQueryImpl or the property cannot be found.
            if (abstractQueryImplQuery == null || namedParamsProperty == null)
            {
                return null;
            }

            var namedParams = (Dictionary<string, TypedValue>)namedParamsProperty.GetValue(abstractQueryImplQuery, null);

            // Each TypedValue is unwrapped to its raw Value, which drops the NHibernate type
            // information.
            return namedParams.ToDictionary(x => x.Key, x => x.Value.Value);
        }
    }
}
