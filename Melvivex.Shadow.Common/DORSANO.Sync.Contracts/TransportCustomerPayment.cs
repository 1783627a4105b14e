/*
 * Customer payment with a date, reference, notes, amount and remittance items. RemittanceItems is
 * created empty with each payment and filled in place, and Amount is not checked against the items
 * here.
 */
using System;
using System.Collections.ObjectModel;

namespace DORSANO.Sync.Contracts
{
    public class TransportCustomerPayment : TransportEntryBase
    {
        public string AccountingPackageCustomerKey { get; set; }

        public DateTime? ReceivedDate { get; set; }

        public string ReferenceNumber { get; set; }

        public string Notes { get; set; }

        public decimal Amount { get; set; }

        public Collection<TransportReceivableRemittanceItem> RemittanceItems => this._remittanceItems;

        private readonly Collection<TransportReceivableRemittanceItem> _remittanceItems = new Collection<TransportReceivableRemittanceItem>();
    }
}
