/*
 * Gathers, per entity kind, the import rows still waiting for the current company, but only for
 * kinds whose capability flag is set; the other kinds get empty arrays, so none of these
 * properties is left null. Each fetch opens its own session and transaction, first deletes
 * duplicates through the deduplication service, then reads the waiting rows and commits, so the
 * deletions and the read happen in one transaction. Open payables are further filtered against
 * existing payment commands.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using Melvivex.Shadow.Edge.DataAccess;
using Melvivex.Shadow.Edge.Services;

namespace Melvivex.Shadow.Edge.Providers
{
    public class SyncSessionImportEntitiesProvider : ISyncSessionImportEntitiesProvider
    {
        private readonly EdgeAccountingPackageContext _edgeAccountingPackageContext;
        private readonly IDatabaseDeduplicationService _databaseDeduplicationService;

        /// <summary>
        /// The company id comes from the shared EdgeAccountingPackageContext instance and is read
        /// each time a query is built, not copied here.
        /// </summary>
        public SyncSessionImportEntitiesProvider(IDatabaseDeduplicationService databaseDeduplicationService)
        {
            _databaseDeduplicationService = databaseDeduplicationService;
            _edgeAccountingPackageContext = EdgeAccountingPackageContext.Instance;
        }

        public SyncSessionImportEntities GetSyncSessionImportEntities(SyncCapabilities syncCapabilities)
        {
            return new SyncSessionImportEntities
            {
                PaymentCommands = syncCapabilities.CanSyncPaymentCommand ? GetEntities<PaymentCommand>() : new PaymentCommand[0],
                VoidCommands = syncCapabilities.CanSyncVoidCommand ? GetEntities<VoidCommand>() : new VoidCommand[0],
                VendorPayments = syncCapabilities.CanSyncVendorPayments ? GetEntities<VendorPayment>() : new VendorPayment[0],
                Customers = syncCapabilities.CanSyncCustomer ? GetEntities<Customer>() : new Customer[0],
                Vendors = syncCapabilities.CanSyncVendor ? GetEntities<Vendor>() : new Vendor[0],
                OpenPayables = syncCapabilities.CanSyncOpenPayables ? GetEntities<OpenPayable>() : new OpenPayable[0],
                OpenReceivables = syncCapabilities.CanSyncOpenReceivableDetail ? GetEntities<OpenReceivableDetail>() : new OpenReceivableDetail[0],
                PayableInvoiceUpdates = syncCapabilities.CanSyncPayableUpdates ? GetEntities<PayableInvoiceUpdate>() : new PayableInvoiceUpdate[0],
                CompanyNodes = syncCapabilities.CanSyncCompanyNodes ? GetEntities<CompanyNode>() : new CompanyNode[0]
            };
        }

        private TEntity[] GetEntities<TEntity>() where TEntity : ImportEntityBase
        {
            using (var session = NHibernateHelper.OpenSession())
            {
                using (var transaction = session.BeginTransaction())
                {
                    // Duplicates are removed before reading so the waiting list does not include
                    // them; the deletes persist only when Commit runs below.
                    DeleteDuplicates<TEntity>(session);
                    var waitingEntities = GetWaitingEntities<TEntity>(session).ToList();
                    // A payable is dropped when a PaymentCommand for the same company already has
                    // its RefId and document invoice number, and this issues one count query per
                    // payable; for example, three waiting payables with one match leave two.
                    if (typeof(TEntity) == typeof(OpenPayable))
                    {
                        waitingEntities = waitingEntities.Cast<OpenPayable>().Where(payable =>
                                session.QueryOver<PaymentCommand>().Where(pc =>
                                        pc.OrganizationId == _edgeAccountingPackageContext.DbCompanyId &&
                                        pc.RemittancePayableRefId == payable.RefId &&
                                        pc.RemittanceDocumentNumber == payable.DocumentInvoiceNumber).RowCount() ==
                                    0)
                            .Cast<TEntity>().ToList();
                    }
                    // If anything above throws, Commit is skipped and the deletions are not
                    // committed.
                    transaction.Commit();    
                    return waitingEntities.ToArray();
                }
            }
        }

        private void DeleteDuplicates<TEntity>(ISession session) where TEntity : ImportEntityBase
        {
            // PaymentCommand and VendorPayment use dedicated service methods; every other type
            // goes to the generic DeleteDuplicates.
            if (typeof(TEntity) == typeof(PaymentCommand))
            {
                _databaseDeduplicationService.DeleteDuplicatePaymentCommands(session);
            }
            else if (typeof(TEntity) == typeof(VendorPayment))
            {
                _databaseDeduplicationService.DeleteDuplicateVendorPayments(session);
            }
            else
            {
                _databaseDeduplicationService.DeleteDuplicates<TEntity>(session);
            }
        }

        /// <summary>
        /// Waiting means SyncProcessStatus equals the Waiting enum value cast to int; List runs the
        /// query at once inside the caller's transaction.
        /// </summary>
        private IEnumerable<TEntity> GetWaitingEntities<TEntity>(ISession session) where TEntity : ImportEntityBase => 
            session.QueryOver<TEntity>()
                .Where(x =>
                    x.OrganizationId == _edgeAccountingPackageContext.DbCompanyId &&
                    x.SyncProcessStatus == (int)SyncProcessStatus.Waiting)
                .List();
    }
}
