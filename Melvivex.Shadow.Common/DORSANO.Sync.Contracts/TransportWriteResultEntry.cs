/*
 * Write result for one entry: sync id, package id, current hash, status and errors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DORSANO.Sync.Contracts
{
    public class TransportWriteResultEntry
    {
        public TransportWriteResultEntry()
        {
        }

        /// <summary>
        /// Keeps the caller's array itself as SyncErrors, so calling Add on that collection throws
        /// NotSupportedException.
        /// </summary>
        public TransportWriteResultEntry(params SyncError[] syncErrors)
        {
            this._syncErrors = syncErrors;
        }

        public Guid SyncId { get; set; }

        public string AccountingPackageId { get; set; }

        public string CurrentSyncHash { get; set; }

        public Status Status { get; set; }

        public ICollection<SyncError> SyncErrors
        {
            get { return this._syncErrors; }
        }

        private readonly ICollection<SyncError> _syncErrors = new Collection<SyncError>();
    }

    /// <summary>
    /// Failure is 0, so Status reads Failure until set.
    /// </summary>
    public enum Status
    {
        Failure,
        Success
    }
}
