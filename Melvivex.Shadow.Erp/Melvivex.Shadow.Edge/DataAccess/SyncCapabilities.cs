/*
 * Holds independent boolean flags, one per kind of record or command that can be synced, plus one
 * for whether error tables are present; every flag is false until something sets it.
 */
using System.Diagnostics.CodeAnalysis;

namespace Melvivex.Shadow.Edge.DataAccess
{
    public class SyncCapabilities
    {
        public bool CanSyncCustomer { get; set; }
        public bool CanSyncVendorPayments { get; set; }
        public bool CanSyncOpenPayables { get; set; }
        public bool CanSyncVendor { get; set; }
        public bool CanSyncVoidCommand { get; set; }
        public bool CanSyncPaymentCommand { get; set; }
        public bool CanSyncPayableUpdates { get; set; }
        public bool AreErrorTablesPresent { get; set; }
        /// <summary>
        /// Suppresses the spelling analyzer rule for the Vpx token in the next property's name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vpx")]
        public bool CanSyncVpxRequest { get; set; }
        public bool CanSyncPaymentHistory { get; set; }
        public bool CanSyncOpenReceivableDetail { get; set; }
        public bool CanSyncCustomerPayment { get; set; }
        public bool CanSyncPayableInvoice { get; set; }
        public bool CanSyncInboundPayableUpdates { get; set; }
        public bool CanSyncCompanyNodes { get; set; }
    }
}
