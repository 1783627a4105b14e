/*
 * Builds one SyncPreviewInfo from each row of an NHibernate scalar query, matching columns by
 * alias. TransformList returns the list as it is.
 */
using System.Collections;
using NHibernate.Transform;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Dynamics.Domain
{
    internal class SyncPreviewInfoResultTransformer : IResultTransformer
    {
        public IList TransformList(IList collection)
        {
            return collection;
        }

        public object TransformTuple(object[] tuple, string[] aliases)
        {
            tuple.RequireNotNull(nameof(tuple));
            aliases.RequireNotNull(nameof(aliases));

            var entity = new SyncPreviewInfo {IsSuccess = true};

            // Aliases other than EligibleCount and DollarSum are ignored. A row with neither
            // leaves NoOfRecords, Total and IsMonetary at their defaults.
            for (int i = 0; i < aliases.Length; i++)
            {
                string alias = aliases[i];
                var result = tuple[i];
                switch (alias)
                {
                    case "EligibleCount":
                        // This is how many items are going to be created
                        entity.NoOfRecords = (int) result;
                        break;

                    case "DollarSum":
                        // A null sum, as SUM gives over no rows, becomes 0, and the row is still
                        // marked as monetary.
                        entity.Total = result == null ? 0 : (decimal) result;
                        entity.IsMonetary = true;
                        break;
                }
            }

            return entity;
        }
    }
}
