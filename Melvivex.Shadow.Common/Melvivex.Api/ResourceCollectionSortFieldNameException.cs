/*
 * Signals an unsupported sort field name, keeping the bad name and a copy of the supported names.
 */
namespace Melvivex.Api
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class ResourceCollectionSortFieldNameException : Exception
    {
        public ResourceCollectionSortFieldNameException(
            string invalidFieldName, IEnumerable<string> supportedFieldNames)
            : base("Invalid Field Name for Sort: " + invalidFieldName)
        {
            this.InvalidFieldName = invalidFieldName;
            this.SupportedFieldNames = new List<string>();
            // AddRange copies the names into a fresh list, so later changes to the caller's
            // sequence don't show here; a null sequence throws.
            this.SupportedFieldNames.AddRange(supportedFieldNames);
        }

        public string InvalidFieldName { get; set; }

        public List<string> SupportedFieldNames { get; private set; }
    }
}
