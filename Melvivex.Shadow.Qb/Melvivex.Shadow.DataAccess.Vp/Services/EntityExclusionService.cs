/*
 * Keeps exclusion lists in generic storage under a key that each subclass supplies, so document,
 * customer and vendor exclusions live in separate entries. Trading partner exclusions are stored
 * as plain client reference strings, while document exclusions are stored as dated
 * ExcludedDocument records, and the two read methods mirror those shapes. Saving documents is a
 * read-modify-write: load the stored list, drop entries older than the cutoff, apply each
 * document's excluded flag, then save the whole list back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public abstract class EntityExclusionService 
    {
        private readonly IGenericStorageService _genericStorageService;
        /// <summary>
        /// Storage key for this service's entry; each concrete subclass returns a fixed string.
        /// </summary>
        protected abstract string Key { get; }

        /// <summary>
        /// The cutoff is taken once from the local clock when the instance is built, and a
        /// long-lived instance keeps that cutoff. For example, if the instance is built on day D,
        /// records dated before D minus 365 days are purged.
        /// </summary>
        private readonly DateTime _oldestExcludedDocumentToSave = DateTime.Now.Subtract(TimeSpan.FromDays(OneYearInDays));
        private const int OneYearInDays = 365;

        protected EntityExclusionService(IGenericStorageService genericStorageService)
        {
            genericStorageService.RequireNotNull("genericStorageService");
            _genericStorageService = genericStorageService;
        }


        /// <summary>
        /// A missing entry yields an empty array, so callers never receive null.
        /// </summary>
        public string[] GetExcludedEntities()
        {
            var ids = _genericStorageService.Get<string[]>(Key);
            return ids ?? new string[] { };
        }

        public ExcludedDocument[] GetExcludedDocuments()
        {
            var ids = _genericStorageService.Get<ExcludedDocument[]>(Key);
            return ids ?? new ExcludedDocument[] { };
        }

        /// <summary>
        /// Overwrites the stored entry with only the given partners' references, so any partner not
        /// in the array stops being excluded.
        /// </summary>
        public void ExcludeTradingPartners(TradingPartner[] excludedTradingPartners)
        {
            _genericStorageService.Save(Key, excludedTradingPartners.Select(x => x.ClientReferenceId));
        }

        public void SaveExcludedDocuments(IExcludableDocument[] documents)
        {
            documents.RequireNotNull("documents");

            // If nothing is stored, the merge starts from an empty list. Old records are purged
            // before matching, so stale entries are dropped even when no incoming document refers
            // to them.
            var exclusions = (_genericStorageService.Get<ExcludedDocument[]>(Key) ?? new ExcludedDocument[] { }).ToList();
            CleanOldExcludedDocuments(exclusions);

            foreach (var document in documents)
            {
                // A stored id matches either the document's client reference or its Id as a
                // string, so a record saved under either form is found.
                var existingExclusion = exclusions.FirstOrDefault(
                    x => document.ClientReferenceId == x.DocumentId
                      || document.Id.ToString() == x.DocumentId);

                // There are four outcomes. Stored and no longer excluded means it is removed.
                // Stored and still excluded means it is kept as is. Not stored but excluded means
                // it is added, keyed by the client reference or, when that is null or empty, by
                // the Id string. Not stored and not excluded means nothing happens.
                if (existingExclusion != null)
                {
                    // if existing and no longer excluded, remove.
                    if (!document.IsExcluded)
                    {
                        exclusions.Remove(existingExclusion);
                    }
                    // no need to replace here, they're the same data.
                } 
                else if (document.IsExcluded)
                {
                    // if new, and being added, add.
                    exclusions.Add(new ExcludedDocument
                    {
                        DocumentId = String.IsNullOrEmpty(document.ClientReferenceId) ? document.Id.ToString() : document.ClientReferenceId,
                        DocumentDate = document.DocumentDate
                    });
                }
            }

            // The whole list, with removals and purges applied, replaces the stored entry under
            // the same key.
            _genericStorageService.Save(Key, exclusions);
        }

        private void CleanOldExcludedDocuments(List<ExcludedDocument> exclusions)
        {
            exclusions.RemoveAll(x => x.DocumentDate < _oldestExcludedDocumentToSave);
        }
    }

    public class DocumentExclusionService : EntityExclusionService, IDocumentExclusionService
    {
        public DocumentExclusionService(IGenericStorageService genericStorageService) : base(genericStorageService) { }
        protected override string Key { get { return "ExcludedDocumentIds"; } }
    }

    /// <summary>
    /// The string array stored under this key is what TradingPartnerExclusionService reads to flag
    /// excluded customers.
    /// </summary>
    public class CustomerExclusionService : EntityExclusionService, ICustomerExclusionService
    {
        public CustomerExclusionService(IGenericStorageService genericStorageService) : base(genericStorageService) { }
        protected override string Key { get { return "ExcludedCustomerClientReferenceIds"; } }
    }

    public class VendorExclusionService : EntityExclusionService, IVendorExclusionService
    {
        public VendorExclusionService(IGenericStorageService genericStorageService) : base(genericStorageService) { }
        protected override string Key { get { return "ExcludedVendorClientReferenceIds"; } }
    }
}
