/*
 * Builds the list of QuickBooks payment receipts to send up. It aligns customer ids with Melvivex,
 * then reads QuickBooks receipt headers newer than the cutoff. Locked headers with no check number
 * get a generated number. Headers Melvivex already has are dropped. Details are fetched for the
 * rest, and any missing reference number is filled from the generated check number. Only receipts
 * paying an open Melvivex invoice are kept. The customer array is changed in place before it
 * reaches the providers, so both QuickBooks and Melvivex lookups see Melvivex ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using log4net;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Workflow;
using Resources = Melvivex.Shadow.Client.Payments.Properties.Resources;
using GalaSoft.MvvmLight.Messaging;

namespace Melvivex.Shadow.Client.Payments.Providers
{
    /// <summary>
    /// Finds receipts recorded in QuickBooks within the configured age window that are not yet on
    /// Melvivex, and keeps only those paying an invoice that Melvivex still shows as open.
    /// </summary>
    public class UnsentPaymentReceiptUpProvider : IUnsentPaymentReceiptUpProvider
    {
        private readonly IUserSettings _userSettings;
        private readonly IQuickBooksCustomerProvider _quickBooksCustomerProvider;
        private readonly IMelvivexCustomerProvider _melvivexCustomerProvider;
        private readonly IMelvivexPaymentReceiptProvider _melvivexPaymentReceiptProvider;
        private readonly IQuickBooksPaymentReceiptProvider _quickBooksPaymentReceiptProvider;
        private readonly IUniqueMelvivexInvoiceProvider _melvivexInvoiceProvider;
        private readonly ILog _log;

        public UnsentPaymentReceiptUpProvider(ILogManager logManager, IUserSettings userSettings,
            IQuickBooksCustomerProvider quickBooksCustomerProvider, IMelvivexCustomerProvider melvivexCustomerProvider,
            IMelvivexPaymentReceiptProvider melvivexPaymentReceiptProvider,
            IQuickBooksPaymentReceiptProvider quickBooksPaymentReceiptProvider,
            IUniqueMelvivexInvoiceProvider melvivexInvoiceProvider)
        {
            logManager.RequireNotNull("logManager");

            _userSettings = userSettings;
            _quickBooksCustomerProvider = quickBooksCustomerProvider;
            _melvivexCustomerProvider = melvivexCustomerProvider;
            _melvivexPaymentReceiptProvider = melvivexPaymentReceiptProvider;
            _quickBooksPaymentReceiptProvider = quickBooksPaymentReceiptProvider;
            _melvivexInvoiceProvider = melvivexInvoiceProvider;
            _log = logManager.GetLogger(GetType());
        }

        public PaymentReceipt[] GetAvailablePaymentReceipts()
        {
            _log.InfoFormat("GetAvailablePaymentReceiptsAsync()");

            // The cutoff is today minus MaxPaymentAgeDays. With 30 days, only receipts from the
            // last 30 days are read from QuickBooks.
            var cutoffDate = DateTime.Today.SubtractDays(_userSettings.MaxPaymentAgeDays);

            var customers = _quickBooksCustomerProvider.GetEntities().ToArray();
            var melvivexCustomers = _melvivexCustomerProvider.GetEntities().ToArray();

            // Copies the Melvivex id onto each QuickBooks customer with the same ClientReferenceId,
            // so later lookups use Melvivex identities. Customers with no match keep their own id.
            foreach (var customer in customers.Where(customer => melvivexCustomers.Any(x => x.ClientReferenceId == customer.ClientReferenceId)))
            {
                // This changes the customer objects in the array itself. Every later call that is
                // passed customers therefore sees the replaced ids.
                customer.Id = melvivexCustomers.First(x => x.ClientReferenceId == customer.ClientReferenceId).Id;
            }


            var unsentReceipts = GetUnsentPaymentReceiptsFromAccountingPackage(cutoffDate, customers);
            // With no unsent headers, it returns an empty array and never asks QuickBooks for
            // receipt details.
            if (unsentReceipts == null || !unsentReceipts.Any())
                return new PaymentReceipt[] { };

            var payments = _quickBooksPaymentReceiptProvider.GetPaymentReceiptDetails(unsentReceipts.ToArray(), customers);
            // Receipts without a reference number take the FakeCheckNumber of the header with the
            // same ClientReferenceId. Only locked headers got a fake number, so the others stay
            // null. SingleOrDefault throws if two headers share a ClientReferenceId.
            payments.Where(x => string.IsNullOrEmpty(x.ReferenceNumber))
                .ForEach(x => x.ReferenceNumber = unsentReceipts.SingleOrDefault(y => y.ClientReferenceId == x.ClientReferenceId)?.FakeCheckNumber);

            return FilterReceiptsThatAffectMelvivexInvoices(payments).ToArray();
        }

        /// <summary>
        /// Open invoices are fetched from the earliest remittance invoice date onward. Min skips
        /// null dates. For dates Mar 3, null and Feb 20, the query starts at Feb 20. If every date
        /// is null or there are no remittances, no query is made and the result is empty.
        /// </summary>
        private IEnumerable<PaymentReceipt> FilterReceiptsThatAffectMelvivexInvoices(IEnumerable<PaymentReceipt> unsentReceipts)
        {
            var earliestInvoiceDate = unsentReceipts.SelectMany(receipt => receipt.Remittance?.Select(remittance => remittance.InvoiceDate) ?? Enumerable.Empty<DateTime?>())
                .Min();
            if (!earliestInvoiceDate.HasValue)
                return Enumerable.Empty<PaymentReceipt>();

            var openMelvivexInvoices = _melvivexInvoiceProvider.GetInvoiceHeaders(earliestInvoiceDate.GetValueOrDefault());

            // Receipts with null remittance are dropped. A receipt is kept if any one of its
            // remittance invoices equals an open invoice.
            return unsentReceipts.Where(x => x.Remittance != null && x.Remittance.Any(remittance => openMelvivexInvoices.Any(invoice => invoice.Equals(remittance.Invoice))));
        }

        /// <summary>
        /// Returns the QuickBooks headers after the cutoff that match no Melvivex receipt by
        /// Equals. An empty or null QuickBooks result gives an empty list.
        /// </summary>
        private List<PaymentReceiptHeader> GetUnsentPaymentReceiptsFromAccountingPackage(DateTime cutoffDate, Customer[] customers)
        {
            var receivedQbPayments = _quickBooksPaymentReceiptProvider.GetReceivedPaymentHeadersAfter(cutoffDate, customers);
            if (receivedQbPayments == null || !receivedQbPayments.Any())
                return new List<PaymentReceiptHeader>();

            // This runs before the comparison with Melvivex and before the headers are returned.
            // The FakeCheckNumber it sets is later read back as a reference number.
            PopulateLockedPaymentReceiptHeadersWithEmptyCheckNumbers(receivedQbPayments.ToArray());

            // The Melvivex window starts DeduplicationPaddingDays earlier than the QuickBooks one.
            // With a 30-day age and 5 days of padding, Melvivex is searched back 35 days, so a
            // receipt whose date differs slightly between systems still matches.
            var receivedVpPayments = _melvivexPaymentReceiptProvider.GetReceivedPaymentsAfter(
                cutoffDate.SubtractDays(_userSettings.DeduplicationPaddingDays),
                customers
            );

            var unsentPayments = new List<PaymentReceiptHeader>();
            foreach (var paymentReceipt in receivedQbPayments)
            {
                // Each QuickBooks header is compared by Equals against every Melvivex receipt in
                // the padded window.
                if (!receivedVpPayments.Any(x => x.Equals(paymentReceipt)))
                {
                    unsentPayments.Add(paymentReceipt);
                }
            }

            return unsentPayments;
        }

        /// <summary>
        /// Only headers with an empty or null check number are checked for a lock. For each locked
        /// one, it sends a telemetry message with the error, logs the error, and sets
        /// FakeCheckNumber from the received date and amount. Headers that are not locked keep an
        /// empty check number.
        /// </summary>
        private void PopulateLockedPaymentReceiptHeadersWithEmptyCheckNumbers(PaymentReceiptHeader[] receiptHeaders)
        {
            receiptHeaders.Where(x => string.IsNullOrEmpty(x.CheckNumber))
                .ForEach(receiptHeader =>
                    {
                        string errorMessage;
                        if (_quickBooksPaymentReceiptProvider.IsPaymentReceiptLocked(receiptHeader, out errorMessage))
                        {
                            Messenger.Default.Send(new SingleValueTelemetryMessage(new { errorMessage })
                            {
                                ContextId = TelemetryContextProvider.ContextId,
                                Session = TelemetryContextProvider.TelemetrySession,
                                Name = Resources.PaymentReceiptLockedTelemetryName
                            });

                            _log.Error(string.Format("Exception when checking for locked payment receipt: {0}", errorMessage));

                            receiptHeader.FakeCheckNumber = PaymentReceiptReferenceNumberGenerator.GenerateReferenceNumber(receiptHeader.ReceivedDate, receiptHeader.Amount);
                        }
                    });

        }
    }
}
