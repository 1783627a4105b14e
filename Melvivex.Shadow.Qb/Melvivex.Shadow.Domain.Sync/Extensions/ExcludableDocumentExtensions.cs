using System.Collections.Generic;
using System.Linq;

namespace Melvivex.Shadow.Domain.Sync.Extensions
{
    public static class ExcludableDocumentExtensions
    {
        /// <summary>
        /// True when the user excluded this document: the exclusion service keeps an exclusion
        /// under the document's ClientReferenceId or its Id, and finds it by either.
        /// </summary>
        public static bool IsDocumentInExclusionList(this IExcludableDocument document, IEnumerable<ExcludedDocument> excludedDocuments)
        {
            return excludedDocuments.Any(
                x => document.ClientReferenceId == x.DocumentId || document.Id.ToString() == x.DocumentId);
        }
    }
}
