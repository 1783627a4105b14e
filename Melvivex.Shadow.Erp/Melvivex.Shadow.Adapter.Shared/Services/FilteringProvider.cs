/*
 * Keeps the items where any public string property, including those declared on implemented
 * interfaces, contains the criteria text regardless of case. The properties are found by
 * reflection once per call, and the result is a materialized list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class FilteringProvider : IFilteringProvider
    {
        public IEnumerable<T> FilterVendors<T>(IEnumerable<T> originalList, string criteria)
        {
            originalList.RequireNotNull("originalList");
            criteria.RequireNotNullOrEmpty("criteria");
            var lowerCriteria = criteria.ToLower();

            var propertInfos = GetAllStringProperties(typeof(T));

            // Null property values never match. For example, criteria "acme" keeps an item whose
            // Name is "ACME Corp". ToList runs the filter before returning, so later changes to
            // the source don't alter the result.
            return originalList.Where(x => propertInfos.Any(y => ((string)y.GetValue(x, null))?.ToLower().Contains(lowerCriteria) == true)).ToList();
        }

        private IEnumerable<PropertyInfo> GetAllStringProperties(Type type)
        {
            var result = new List<PropertyInfo>();

            result.AddRange(type.GetProperties().Where(x => x.PropertyType == typeof(string)));

            // Interfaces are walked recursively, so a property can be listed more than once; that
            // only repeats a check and doesn't change which items match.
            foreach (var interfaceType in type.GetInterfaces())
            {
                result.AddRange(GetAllStringProperties(interfaceType));
            }
            return result;
        }
    }
}
