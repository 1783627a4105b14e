/*
 * Keeps a list of imported payment identifiers in generic storage under one key, reading it as an
 * empty array when nothing is stored. Each save merges the new identifiers with the stored ones
 * imported today and writes the combined array, so entries from earlier days drop out.
 */
using System.Collections.Generic;
using System.Linq;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class ImportedPaymentTimestampService : IImportedPaymentTimestampService
    {
        private readonly IGenericStorageService _genericStorageService;
        private const string PaymentTimestampKey = "ImportedPaymentTimestamps";

        public ImportedPaymentTimestampService(IGenericStorageService genericStorageService)
        {
            genericStorageService.RequireNotNull("genericStorageService");
            _genericStorageService = genericStorageService;
        }

        public ImportedPaymentIdentifier[] GetSavedImportedPaymentIdentifiers()
        {
            var result = _genericStorageService.Get<ImportedPaymentIdentifier[]>(PaymentTimestampKey);
            // Storage yields null when the key is not found; this becomes an empty array so
            // callers can always enumerate the result.
            return result ?? new ImportedPaymentIdentifier[] {};
        }

        public void SaveSameDaysImportedPayments(List<ImportedPaymentIdentifier> paymentIdentifiers)
        {
            paymentIdentifiers.RequireNotNull("paymentIdentifiers");
            var existingPayments = GetSavedImportedPaymentIdentifiers();

            // New identifiers come first, followed by today's stored ones, with no deduplication.
            // Example: stored entries imported yesterday and today, plus two new ones, are saved
            // as three entries.
            var paymentsToKeep = paymentIdentifiers.Concat(PaymentsToContinueSaving(existingPayments)).ToArray();

            _genericStorageService.Save(PaymentTimestampKey, paymentsToKeep);
        }

        private static List<ImportedPaymentIdentifier> PaymentsToContinueSaving(ImportedPaymentIdentifier[] existingPayments)
        {
            // Today is DateTime.Today, the local date, so the cut-off moves at local midnight.
            return existingPayments.Where(x => x.ImportDate.Date == System.DateTime.Today.Date).ToList();
        }
    }
}
