/*
 * Attaches QuickBooks documents to each remittance line of the given payment receipts and
 * validates them, changing the receipts in place. Invoice lines are looked up through the invoice
 * provider, and credit memo lines through the credit memo provider. Both lookups use the receipt's
 * customer and the line's document number, and the applied amount is then adjusted against the
 * found document's remaining balance. Each line's document is validated with the invoice
 * validator, and each receipt's whole remittance collection with the remittance validator; both
 * report through alerts.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators.Invoices;
using Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    using System;

    public class ReceiptDocumentProvider : IReceiptDocumentProvider
    {
        private readonly IQuickBooksCreditMemoProvider _quickBooksCreditMemoProvider;
        private readonly IQuickBooksInvoiceProvider _quickBooksInvoiceProvider;
        private readonly InvoiceValidator _invoiceValidator;
        private readonly PaymentReceiptRemittanceValidator _remittanceValidator;
        private readonly log4net.ILog _log;

        public ReceiptDocumentProvider(
            IQuickBooksCreditMemoProvider quickBooksCreditMemoProvider, 
            IQuickBooksInvoiceProvider quickBooksInvoiceProvider, 
            ILogManager logManager, 
            InvoiceValidator invoiceValidator,
            PaymentReceiptRemittanceValidator remittanceValidator)
        {
            logManager.RequireNotNull("logManager");
            _quickBooksCreditMemoProvider = quickBooksCreditMemoProvider;
            _quickBooksInvoiceProvider = quickBooksInvoiceProvider;
            _invoiceValidator = invoiceValidator;
            _remittanceValidator = remittanceValidator;
            _log = logManager.GetLogger(GetType());
        }

        public void FindDocumentsForReceipts(List<PaymentReceipt> receipts)
        {
            receipts.RequireNotNull("receipts");
            foreach (var paymentReceipt in receipts)
            {
                foreach (var remittanceDocument in paymentReceipt.Remittance)
                {
                    switch (remittanceDocument.RemittanceType)
                    {
                        case RemittanceType.Invoice:
                            // When no invoice is found, the null-conditional and ?? fallback on
                            // the next line make Math.Min compare the applied amount with itself.
                            remittanceDocument.Invoice = _quickBooksInvoiceProvider.GetInvoiceOrDefault(paymentReceipt.Customer, remittanceDocument.InvoiceNumber);
                            // The applied amount is capped at the invoice's remaining balance.
                            // Applied 150 against a balance of 100 becomes 100, applied 80 stays
                            // 80, and a missing invoice leaves it unchanged.
                            remittanceDocument.AppliedAmount = Math.Min(remittanceDocument.AppliedAmount, remittanceDocument.Invoice?.BalanceRemaining ?? remittanceDocument.AppliedAmount);
                            break;
                        case RemittanceType.CreditMemo:
                            remittanceDocument.Invoice = _quickBooksCreditMemoProvider.GetCreditMemo(paymentReceipt.Customer, remittanceDocument.InvoiceNumber);
                            // Here the larger of the applied amount and the credit memo's
                            // remaining balance is kept. The same fallback leaves the amount
                            // unchanged when no memo is found.
                            remittanceDocument.AppliedAmount = Math.Max(remittanceDocument.AppliedAmount, remittanceDocument.Invoice?.BalanceRemaining ?? remittanceDocument.AppliedAmount);
                            break;
                        default:
                            _log.Error("Unsupported remittance type.");
                            break;
                    }
                    remittanceDocument.Invoice.ValidateEntityWithAlerts(_invoiceValidator);
                }
                // Validation of the remittance collection runs once per receipt, after every line
                // has its document and adjusted amount.
                paymentReceipt.Remittance.ValidateEntityWithAlerts(_remittanceValidator);
            }
        }
    }
}
