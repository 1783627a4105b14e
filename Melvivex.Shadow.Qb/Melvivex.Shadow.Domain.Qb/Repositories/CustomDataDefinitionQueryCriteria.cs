/*
 * Holds a single filter, a set of owner ids, for
 * ICustomDataRepository.GetDataExtensionDefinitions.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class CustomDataDefinitionQueryCriteria
    {
        public IEnumerable<String> OwnerIds { get; set; }
    }
}
