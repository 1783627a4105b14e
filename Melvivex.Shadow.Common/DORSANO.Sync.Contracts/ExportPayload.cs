/*
 * Bundles the data for one export: per-type collections of transport entries, per-type time
 * filters and a bulk session id. The constructor seeds ExportedEntries and
 * PullFromPackageTimeFilters from SyncEntryTypeDictionary, so callers can index them by any mapped
 * type without adding keys first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DORSANO.Sync.Contracts
{
    public class ExportPayload
    {
        public ExportPayload()
        {
            // Only ExportedEntries and PullFromPackageTimeFilters get a key per type below;
            // LastPullFromMelvivexTimeFilters starts empty.
            this.ExportedEntries = new Dictionary<SyncEntryType, ICollection<TransportEntryBase>>();
            this.PullFromPackageTimeFilters = new Dictionary<SyncEntryType, DateTime?>();
            // Reading a type that is absent from this map through the indexer throws
            // KeyNotFoundException, so readers need TryGetValue or ContainsKey.
            this.LastPullFromMelvivexTimeFilters = new Dictionary<SyncEntryType, DateTime?>();

            var entries = new SyncEntryTypeDictionary();
            foreach (var entry in entries)
            {
                this.ExportedEntries.Add(entry.Value, new Collection<TransportEntryBase>());
                this.PullFromPackageTimeFilters.Add(entry.Value, null);
            }
        }

        public IDictionary<SyncEntryType, ICollection<TransportEntryBase>> ExportedEntries { get; private set; }

        public IDictionary<SyncEntryType, DateTime?> PullFromPackageTimeFilters { get; private set; }

        public IDictionary<SyncEntryType, DateTime?> LastPullFromMelvivexTimeFilters { get; private set; }

        public Guid BulkSyncSessionId { get; set; }
    }
}
