using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IUniqueMelvivexInvoiceProvider : IMelvivexInvoiceProvider, IEntitiesProvider<Invoice>
    {
        /// <summary>
        /// Returns entities that are not found within the exclusion criteria.
        /// </summary>
        /// <param name="exclusionCriteria">A list of objects describing which invoices to exclude.</param>
        IEnumerable<Invoice> GetEntities(IEnumerable<IInvoiceHeader> exclusionCriteria, int daysBackToSearch);
        /// <summary>
        /// Returns headers dated from the given time onward.
        /// </summary>
        Invoice[] GetInvoiceHeaders(DateTime fromDateTime);
    }
}
