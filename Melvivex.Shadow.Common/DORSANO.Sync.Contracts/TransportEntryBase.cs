/*
 * Abstract base of the transport entries, holding the package id, display name, sync id, sync hash
 * and MelvivexId, each marked HashIgnore; the debugger shows DisplayName.
 */
using System;
using System.Diagnostics;

namespace DORSANO.Sync.Contracts
{
    [DebuggerDisplay("Name = {DisplayName}")]
    public abstract class TransportEntryBase
    {
        [HashIgnore]
        public string AccountingPackageId { get; set; }

        [HashIgnore]
        public string DisplayName { get; set; }

        [HashIgnore]
        public Guid? SyncId { get; set; }

        [HashIgnore]
        public string SyncHash { get; set; }

        [HashIgnore]
        public Guid? MelvivexId { get; set; }
    }
}
