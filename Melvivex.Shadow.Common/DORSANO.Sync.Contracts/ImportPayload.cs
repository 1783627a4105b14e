/*
 * Carries the data for one import run: entries to write, deleted entries and per-entry write
 * results, each grouped by SyncEntryType, plus time filters, client time and a session id. With
 * initAll true the constructor gives every mapped type an empty collection in the three entry
 * maps. With initAll false all maps start empty. UpdateFromExportPayload then carries the session
 * id and filters over from an ExportPayload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DORSANO.Sync.Contracts
{
    public class ImportPayload
    {
        /// <summary>
        /// Chains to initAll true, so all per-type collections exist.
        /// </summary>
        public ImportPayload() : this(true)
        {
        }

        public ImportPayload(bool initAll)
        {
            this.DeletedEntries = new Dictionary<SyncEntryType, ICollection<TransportDeletedEntry>>();
            this.ImportEntries = new Dictionary<SyncEntryType, ICollection<TransportEntryBase>>();
            this.ExportResults = new Dictionary<SyncEntryType, ICollection<TransportWriteResultEntry>>();
            this.LastPullFromMelvivexTimeFilters = new Dictionary<SyncEntryType, DateTime?>();

            // LastPullFromMelvivexTimeFilters is never seeded here, even when initAll is true.
            if (initAll)
            {
                var entries = new SyncEntryTypeDictionary();

                foreach (var entry in entries)
                {
                    this.ImportEntries.Add(entry.Value, new Collection<TransportEntryBase>());
                    this.ExportResults.Add(entry.Value, new Collection<TransportWriteResultEntry>());
                }

                // DeletedEntries is filled in the reverse of SyncEntryTypeDictionary's enumeration
                // order, while the other two maps use the forward order.
                foreach (var entry in entries.Reverse())
                {
                    this.DeletedEntries.Add(entry.Value, new Collection<TransportDeletedEntry>());
                }
            }
        }

        public IDictionary<SyncEntryType, ICollection<TransportEntryBase>> ImportEntries { get; private set; }

        public IDictionary<SyncEntryType, ICollection<TransportDeletedEntry>> DeletedEntries { get; private set; }

        public IDictionary<SyncEntryType, ICollection<TransportWriteResultEntry>> ExportResults { get; private set; }

        public IDictionary<SyncEntryType, DateTime?> LastPullFromMelvivexTimeFilters { get; private set; }

        /// <summary>
        /// No constructor sets this, so it holds default(DateTime) until assigned.
        /// </summary>
        public DateTime CurrentClientTime { get; set; }

        public Guid? BulkSyncSessionId { get; set; }

        /// <summary>
        /// Copies the session id and merges the Melvivex time filters: matching keys are
        /// overwritten, other keys already here are kept.
        /// </summary>
        public void UpdateFromExportPayload(ExportPayload exportPayload)
        {
            if (exportPayload == null)
            {
                throw new ArgumentNullException("exportPayload");
            }

            // After this the id is never null, even when the export carried Guid.Empty; null
            // filter values are copied as null.
            this.BulkSyncSessionId = exportPayload.BulkSyncSessionId;

            foreach (var item in exportPayload.LastPullFromMelvivexTimeFilters)
            {
                this.LastPullFromMelvivexTimeFilters[item.Key] = item.Value;
            }
        }
    }
}
