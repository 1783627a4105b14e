/*
 * Reads received payments from QuickBooks through injected repositories and turns them into
 * payment receipt headers and detailed receipts with remittance lines. Headers come from a query
 * without line items, filtered by transaction date and customer ids. Details re-query the headers'
 * transactions with line items and fetch the invoices those payments apply to. They then build at
 * most one receipt per payment, adding credit memos linked to the paid invoices as extra
 * remittances. The lock check tries a modify with the header's edit sequence and reports any
 * QuickBooks failure as locked.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    #region Using Namespaces

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using AutoMapper;

    using log4net;

    using Melvivex.Shadow.Core.Extensions;
    using Melvivex.Shadow.DataAccess.Qb.Properties;
    using Melvivex.Shadow.Domain.Qb;
    using Melvivex.Shadow.Domain.Qb.Repositories;
    using Melvivex.Shadow.Domain.Qb.XmlSchema;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    #endregion

    public class QuickBooksPaymentReceiptProvider : IQuickBooksPaymentReceiptProvider
    {
        #region Variables

        private readonly ILog _log;
        private readonly IReceivedPaymentRepository _repository;
        private readonly IInvoiceRepository _invoiceRepository;
        private readonly ICustomerCreditRepository _customerCreditRepository;
        #endregion

        #region Constructor

        /// <summary>
        /// Only logManager is required non-null here; the three repositories are stored as passed.
        /// </summary>
        public QuickBooksPaymentReceiptProvider(ILogManager logManager, IReceivedPaymentRepository repository, IInvoiceRepository invoiceRepository, ICustomerCreditRepository customerCreditRepository)
        {
            logManager.RequireNotNull("logManager");
            _log = logManager.GetLogger(GetType());

            _repository = repository;
            _invoiceRepository = invoiceRepository;
            _customerCreditRepository = customerCreditRepository;
        }

        #endregion

        #region IQuickBooksPaymentReceiptProvider Implementation

        public IEnumerable<PaymentReceiptHeader> GetReceivedPaymentHeadersAfter(DateTime dateTime, Customer[] customers)
        {
            _log.InfoFormat("GetReceivedPaymentsAfterAsync(dateTime={0})", dateTime);

            // Customers with a blank ClientReferenceId are left out of the id filter, so their
            // payments are not requested.
            var criteria = new ReceivedPaymentQueryCriteria
            {
                IncludeLineItems = false,
                FromTransactionDate = dateTime,
                CustomerIds = customers.Where(c => !string.IsNullOrWhiteSpace(c.ClientReferenceId)).Select(c => c.ClientReferenceId).ToArray()
            };

            var query = _repository.Select(criteria);

            var headers = new List<PaymentReceiptHeader>();
            foreach (var receivePaymentRet in query)
            {
                // Matches only on the customer's own ClientReferenceId, not on job ids as the
                // detail path does; a header is still added with a null customer when nothing
                // matches.
                var customer = customers.FirstOrDefault(y => y.ClientReferenceId == receivePaymentRet.CustomerRef.ListId);
                headers.Add(new PaymentReceiptHeader(customer, receivePaymentRet.RefNumber, receivePaymentRet.TxnDate, receivePaymentRet.TotalAmount, receivePaymentRet.TxnDate, receivePaymentRet.TransactionId, receivePaymentRet.EditSequence));
            }

            return headers;
        }

        /// <summary>
        /// Each header's ClientReferenceId is used as a transaction id for the detailed query, so
        /// headers from GetReceivedPaymentHeadersAfter can be passed straight in.
        /// </summary>
        public PaymentReceipt[] GetPaymentReceiptDetails(PaymentReceiptHeader[] receiptHeaders, Customer[] customers)
        {
            // An empty header array returns an empty result before any repository call.
            if (!receiptHeaders.Any())
            {
                return new PaymentReceipt[0];
            }

            var criteria = new ReceivedPaymentQueryCriteria
            {
                IncludeLineItems = true,
                TransactionIds = receiptHeaders.Select(x => x.ClientReferenceId).ToArray()
            };

            var query = _repository.Select(criteria);

            // Make call to Invoice service - get all update to date invoices.
            var invoiceCriteria = new InvoiceQueryCriteria
            {
                TransactionIds = query.Where(x => x.AppliedToTxnRet != null)
                                      .SelectMany(x => x.AppliedToTxnRet.Select(y => y.TxnID))
                                      .Distinct()
                                      .ToArray(),
                IncludeTransactions = true
            };

            var qbInvoices = _invoiceRepository.Select(invoiceCriteria);
            var invoices = new List<Invoice>();
            foreach (var invoiceRet in qbInvoices)
            {
                var invoice = Mapper.Map<Invoice>(invoiceRet);

                invoice.CustomerJob = new CustomerJob(invoiceRet.CustomerRef?.ListId, invoiceRet.CustomerRef?.FullName);
                // A customer without jobs is matched on its own id; a customer with jobs is
                // matched only if one job's RefId equals the invoice's customer ref. For example,
                // a customer with jobs A and B matches an invoice for job B, but not one raised
                // against the customer's own id.
                invoice.Customer = customers.FirstOrDefault(x => (!x.Jobs.Any() ? x.ClientReferenceId == invoiceRet.CustomerRef?.ListId : x.Jobs.Any(j => j.RefId == invoiceRet.CustomerRef?.ListId)));

                invoices.Add(invoice);
            }
            
            var lPaymentReceipts = new List<PaymentReceipt>();
            // Each payment is built in its own try block, so one failing payment becomes an
            // invalid placeholder receipt instead of stopping the rest.
            foreach (var receivePaymentRet in query)
            {
                try
                {
                    CreatePaymentReceipt(customers, receivePaymentRet, qbInvoices, invoices, lPaymentReceipts);
                }
                catch (Exception ex)
                {
                    _log.ErrorFormat(Resources.FailedToLoadPaymentReceipt, ex);
                    lPaymentReceipts.Add(new PaymentReceipt
                    {
                        AlertMessage = string.Format(Resources.FailedToLoadPaymentReceipt, ex),
                        IsValid = false,
                        Amount = receivePaymentRet.TotalAmount,
                        ReferenceNumber = receivePaymentRet.RefNumber,
                        Customer = new Customer { Name = receivePaymentRet.CustomerRef?.FullName }
                    });
                }
            }

            return lPaymentReceipts.ToArray();
        }

        /// <summary>
        /// Returns true only when the modify call throws a QuickBooksException, with its message in
        /// message; other exceptions propagate to the caller.
        /// </summary>
        public bool IsPaymentReceiptLocked(PaymentReceiptHeader receiptHeader, out string message)
        {
            receiptHeader.RequireNotNull("receiptHeader");
            message = string.Empty;

            // A header with no transaction id has never been stored in QuickBooks, so it is
            // reported as unlocked.
            if (string.IsNullOrEmpty(receiptHeader.ClientReferenceId))
            {
                return false;
            }

            try
            {
                // Perform a "Modify" call to simulate "Check Out" (Edit) of the Payment Receipt record.
                _repository.Modify(new ReceivePaymentMod { TxnID = receiptHeader.ClientReferenceId, EditSequence = receiptHeader.EditSequence ?? string.Empty });

                message = "Success";

            }
            catch (QuickBooksException lException)
            {
                message = lException.Message;
                return true;
            }

            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Appends the built receipt to paymentReceipts, or nothing when the payment applies only
        /// to non-invoice transactions.
        /// </summary>
        private void CreatePaymentReceipt(Customer[] customers, ReceivePaymentRet receivePaymentRet, QueryResponse<InvoiceRet> qbInvoices, List<Invoice> invoices, List<PaymentReceipt> paymentReceipts)
        {
            _log.InfoFormat("Loading payment receipt. {0}", receivePaymentRet);

            // Uses the same customer-or-job matching rule as the invoice mapping, so receipts and
            // their invoices resolve to the same customer.
            var customer = customers.FirstOrDefault(y => (!y.Jobs.Any() ? y.ClientReferenceId == receivePaymentRet.CustomerRef.ListId : y.Jobs.Any(j => j.RefId == receivePaymentRet.CustomerRef.ListId)));

            // Skipped only when the applied list exists and holds no invoice; a null list
            // continues and yields a receipt with no invoice remittances.
            if (receivePaymentRet.AppliedToTxnRet != null && receivePaymentRet.AppliedToTxnRet.All(x => x.TxnType != TxnType.Invoice))
            {
                return;
            }

            var remittances = receivePaymentRet.AppliedToTxnRet?.Where(x => x.TxnType == TxnType.Invoice).Select(x =>
            {
                var paymentReceiptRemittance = new PaymentReceiptRemittance
                {
                    AppliedAmount = x.Amount + Math.Abs(InvoiceAppliedCreditAmounts(qbInvoices, x)),
                    Discount = x.DiscountAmount,
                    InvoiceDate = x.TxnDate,
                    InvoiceNumber = x.RefNumber,
                    Paid = x.Amount + x.DiscountAmount,
                    Invoice = invoices.FirstOrDefault(i => i.ClientReferenceId == x.TxnID),
                    RemittanceType = RemittanceType.Invoice
                };

                return paymentReceiptRemittance;

            }).ToList();
            
            // Covers the case of a null applied list, where the projection above yields null.
            remittances = remittances ?? new List<PaymentReceiptRemittance>();

            var creditsAppliedToInvoice = FindCreditsThatApplyInvoicesInReceipt(qbInvoices, receivePaymentRet);
            if (creditsAppliedToInvoice.Any())
            {
                var lCreditReturns = _customerCreditRepository.Select(new CustomerCreditQueryCriteria { TransactionIds = creditsAppliedToInvoice });

                remittances.AddRange(lCreditReturns.Select(x => new PaymentReceiptRemittance
                {
                    AppliedAmount = qbInvoices.Sum(i => i.LinkedTxn.Where(t => t.TxnID == x.TransactionId).Sum(t => t.Amount)),
                    InvoiceDate = Convert.ToDateTime(x.TxnDate, System.Globalization.CultureInfo.CurrentCulture),
                    InvoiceNumber = x.RefNumber,
                    Paid = qbInvoices.Sum(i => i.LinkedTxn.Where(t => t.TxnID == x.TransactionId).Sum(t => t.Amount)),
                    Invoice = Mapper.Map<Invoice>(x),
                    RemittanceType = RemittanceType.CreditMemo
                }));
            }

            var receipt = new PaymentReceipt
            {
                Amount = receivePaymentRet.TotalAmount,
                ReferenceNumber = receivePaymentRet.RefNumber,
                Customer = customer,
                CustomerJob = new CustomerJob(receivePaymentRet.CustomerRef?.ListId, receivePaymentRet.CustomerRef?.FullName),
                PaymentMethod = receivePaymentRet.PaymentMethodRef != null ? receivePaymentRet.PaymentMethodRef.FullName : string.Empty,
                DocumentDate = receivePaymentRet.TxnDate,
                Remittance = remittances?.ToArray() ?? new PaymentReceiptRemittance[0],
                ClientReferenceId = receivePaymentRet.TransactionId,
                Currency = new Currency { Name = receivePaymentRet.CurrencyRef?.FullName }
            };

            // Overwrites the customer set during invoice mapping so that every invoice in the
            // receipt shares the receipt's customer.
            receipt.Remittance.Where(x => x.Invoice != null).ForEach(x => x.Invoice.Customer = receipt.Customer);

            paymentReceipts.Add(receipt);
        }

        /// <summary>
        /// Throws when the applied invoice was not returned by the invoice query; the caller's try
        /// block turns that into an invalid receipt.
        /// </summary>
        private static decimal InvoiceAppliedCreditAmounts(QueryResponse<InvoiceRet> qbInvoices, AppliedToTxnRet appliedToTxn)
        {
            return
                qbInvoices.First(i => i.TransactionId == appliedToTxn.TxnID)
                  .LinkedTxn.Where(t => t.TxnType == TxnType.CreditMemo)
                  .Sum(t => t.Amount);
        }

        /// <summary>
        /// Returns the credit memo ids linked to the invoices this receipt pays; ids are not
        /// deduplicated, so a memo linked to two such invoices appears twice.
        /// </summary>
        private static string[] FindCreditsThatApplyInvoicesInReceipt(QueryResponse<InvoiceRet> qbInvoices, ReceivePaymentRet receivePaymentRet)
        {
            Func<InvoiceRet, bool> invoicePaidOnThisReceipt = i => ReceiptPaysInvoice(receivePaymentRet, i);
            var creditsAppliedToInvoice = qbInvoices
                .Where(invoicePaidOnThisReceipt)
                .SelectMany(x => LinkedCreditMemoRefs(x).Select(y => y.TxnID))
                .ToArray();

            return creditsAppliedToInvoice;
        }

        private static IEnumerable<LinkedTxn> LinkedCreditMemoRefs(InvoiceRet x)
        {
            return x.LinkedTxn.Where(y => y.TxnType.Equals(TxnType.CreditMemo));
        }

        private static bool ReceiptPaysInvoice(ReceivePaymentRet receivePaymentRet, InvoiceRet invoice)
        {
            // The is true pattern turns a null receipt or null applied list into false.
            return receivePaymentRet?.AppliedToTxnRet?.Any(a => a.TxnID == invoice.TransactionId && a.TxnType.Equals(TxnType.Invoice)) is true;
        }

        #endregion
    }
}
