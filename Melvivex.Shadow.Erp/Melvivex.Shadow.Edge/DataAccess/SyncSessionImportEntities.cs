/*
 * Groups arrays of each import entity type for one sync session; each array property is null
 * rather than empty until it is assigned.
 */
namespace Melvivex.Shadow.Edge.DataAccess
{
    public class SyncSessionImportEntities
    {
        public PaymentCommand[] PaymentCommands { get; set; }
        public VoidCommand[] VoidCommands { get; set; }
        public VendorPayment[] VendorPayments { get; set; }
        public Customer[] Customers { get; set; }
        public Vendor[] Vendors { get; set; }
        public OpenPayable[] OpenPayables { get; set; }
        public OpenReceivableDetail[] OpenReceivables { get; set; }
        public PayableInvoiceUpdate[] PayableInvoiceUpdates { get; set; }
        public CompanyNode[] CompanyNodes { get; set; }
    }
}
