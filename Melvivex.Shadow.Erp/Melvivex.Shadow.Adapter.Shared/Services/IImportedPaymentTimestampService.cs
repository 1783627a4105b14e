/*
 * Contract for reading saved imported-payment identifiers back as an array and for saving a list
 * of them.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public interface IImportedPaymentTimestampService
    {
        ImportedPaymentIdentifier[] GetSavedImportedPaymentIdentifiers();
        void SaveSameDaysImportedPayments(List<ImportedPaymentIdentifier> paymentIdentifiers);
    }
}
