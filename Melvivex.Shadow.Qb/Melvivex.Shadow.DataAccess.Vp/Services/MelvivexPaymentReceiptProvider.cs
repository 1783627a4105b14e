/*
 * Turns receipts from the payment receipt service into sync-domain objects.
 * GetReceivedPaymentsAfter builds lightweight headers for receipts after a date and keeps only
 * those matched to one of the supplied customers. GetPaymentReceipt takes such a header and makes
 * two more service calls, one for details and one for remittance lines, to build the full receipt.
 * It reads the header's customer directly, and every header the list method returns carries one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class MelvivexPaymentReceiptProvider : IMelvivexPaymentReceiptProvider
    {
        private readonly ILog _log;
        private readonly IPaymentReceiptService _paymentReceiptService;

        public MelvivexPaymentReceiptProvider(ILogManager logManager, IPaymentReceiptService paymentReceiptService)
        {
            logManager.RequireNotNull("logManager");

            _log = logManager.GetLogger(GetType());
            _paymentReceiptService = paymentReceiptService;
        }

        /// <summary>
        /// Receipts without a received date or a paid amount are skipped before mapping. A
        /// receipt's customer is the first entry in customers whose Id equals its AddressBookId,
        /// and a missing sent date becomes DateTime.MinValue.
        /// </summary>
        public IEnumerable<PaymentReceiptHeader> GetReceivedPaymentsAfter(DateTime dateTime, Customer[] customers)
        {
            _log.InfoFormat("GetReceivedPaymentsAfterAsync()");

            // Retrieve the headers only
            var paymentReceiptResources = _paymentReceiptService
                .GetPaymentReceipts(dateTime)
                .Where(x => x.ReceivedDate.HasValue && x.PayorRemittanceSummary != null && x.PayorRemittanceSummary.Paid != null)
                .Select(x => new PaymentReceiptHeader(
                    new Guid(x.Id),
                    customers.FirstOrDefault(y => y.Id == x.AddressBookId),
                    x.ReferenceNumber,
                    x.ReceivedDate.Value,
                    x.PayorRemittanceSummary.Paid.Value,
                    x.SentDate ?? DateTime.MinValue,
                    string.Empty,
                    String.Empty)).ToList();

            _log.InfoFormat("Returning {0} items.", paymentReceiptResources.Count);

            // Headers with no matched customer are dropped here, after the count is logged, so the
            // logged number can be larger than what the caller receives.
            return paymentReceiptResources.Where(x => x.Customer != null);
        }

        public PaymentReceipt GetPaymentReceipt(PaymentReceiptHeader paymentReceiptHeader)
        {
            paymentReceiptHeader.RequireNotNull("paymentReceiptHeader");

            var receiptResource = _paymentReceiptService.GetPaymentReceiptDetails(paymentReceiptHeader.Id.Value);
            var remittanceResource = _paymentReceiptService.GetPaymentReceiptRemittance(paymentReceiptHeader.Id.Value);

            // Amount comes from the header, not the details call. Remittance lines whose paid plus
            // discount is zero, with nulls read as zero, are left out. A line is a Deduction only
            // when Discount is exactly 0 and InvoiceAmount is negative. For example, Paid 40,
            // Discount 0 and InvoiceAmount -40 gives an applied amount of 40 as a Deduction, while
            // a null Discount makes it an Invoice, since null never equals 0.
            var paymentReceipt = new PaymentReceipt
            {
                Id = paymentReceiptHeader.Id.Value,
                Customer = paymentReceiptHeader.Customer,
                CustomerJob = new CustomerJob(paymentReceiptHeader.Customer.ClientReferenceId, paymentReceiptHeader.Customer.Name),
                ReferenceNumber = paymentReceiptHeader.CheckNumber,
                PaymentMethod = Domain.Vp.DataModel.HasPaymentMethodExtensions.PaymentMethodDisplayName(receiptResource),
                DocumentDate = receiptResource.ReceivedDate.GetValueOrDefault(),
                Amount = paymentReceiptHeader.Amount,
                SentDate = receiptResource.SentDate.GetValueOrDefault(),
                Remittance = remittanceResource
                    .Where(x => x.Paid.GetValueOrDefault() + x.Discount.GetValueOrDefault() != 0)
                    .Select(r => new PaymentReceiptRemittance
                {
                    InvoiceNumber = r.InvoiceNumber,
                    InvoiceDate = r.InvoiceDate,
                    Paid = r.Paid.GetValueOrDefault(),
                    Discount = r.Discount.GetValueOrDefault(),
                    AppliedAmount = r.Paid.GetValueOrDefault() + r.Discount.GetValueOrDefault(),
                    RemittanceType = r.Discount == 0 && r.InvoiceAmount < 0 ? RemittanceType.Deduction : RemittanceType.Invoice,
                }).ToArray(),
            };

            return paymentReceipt;
        }
    }
}
