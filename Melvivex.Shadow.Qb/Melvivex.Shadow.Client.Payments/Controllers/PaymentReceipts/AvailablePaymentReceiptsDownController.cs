/*
 * Builds the payment receipts available to bring down for the given customers. It asks for headers
 * of receipts not yet synced and loads the full receipt for each header, one provider call per
 * header. The document provider then attaches and validates remittance documents for all receipts
 * in one pass, and the receipts are returned as an array.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public class AvailablePaymentReceiptsDownController : IAvailablePaymentReceiptsDownController
    {
        private readonly IMelvivexPaymentReceiptProvider _melvivexPaymentReceiptProvider;
        private readonly IUnsyncedReceiptHeaderDownProvider _unsyncedReceiptHeaderDownProvider;
        private readonly IReceiptDocumentProvider _receiptDocumentProvider;
        private readonly log4net.ILog _log;

        public AvailablePaymentReceiptsDownController(ILogManager logManager, IMelvivexPaymentReceiptProvider melvivexPaymentReceiptProvider, IUnsyncedReceiptHeaderDownProvider unsyncedReceiptHeaderDownProvider, IReceiptDocumentProvider receiptDocumentProvider)
        {
            logManager.RequireNotNull("logManager");
            _melvivexPaymentReceiptProvider = melvivexPaymentReceiptProvider;
            _unsyncedReceiptHeaderDownProvider = unsyncedReceiptHeaderDownProvider;
            _receiptDocumentProvider = receiptDocumentProvider;
            _log = logManager.GetLogger(GetType());
        }

        public PaymentReceipt[] GetAvailablePaymentReceipts(Customer[] customers)
        {
            // An empty customers array passes this check, is logged as 0 and is still handed to
            // the header provider.
            customers.RequireNotNull("customers");
            _log.InfoFormat("GetAvailablePaymentReceiptsAsync(customers={0})", customers.Length);

            var checkHeaders = _unsyncedReceiptHeaderDownProvider.GetUnsyncedPaymentReceiptHeadersFromMelvivex(customers);
            var availableReceipts = new List<PaymentReceipt>();

            foreach (var checkHeader in checkHeaders)
            {
                var receipt = _melvivexPaymentReceiptProvider.GetPaymentReceipt(checkHeader);
                availableReceipts.Add(receipt);
            }

            // This call fills in the receipts' remittance documents in place and returns nothing.
            // It therefore runs after the loop has loaded every receipt.
            _receiptDocumentProvider.FindDocumentsForReceipts(availableReceipts);

            return availableReceipts.ToArray();
        }
    }
}
