/*
 * Reads QuickBooks invoices and customer credits through the repositories and turns them into
 * domain Invoice objects. A lookup by customer and invoice number drops voided records. When
 * nothing or more than one record matches, it sends a telemetry message through the messenger and
 * returns null. When exactly one matches, it builds the Invoice field by field. The header listing
 * queries invoices and credits over the same day window, maps both with AutoMapper and returns
 * them together in one array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.DataAccess.Qb.Messages;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksInvoiceProvider : IQuickBooksInvoiceProvider
    {
        /// <summary>
        /// InvoiceIsVoid looks for this text anywhere in an invoice's Memo.
        /// </summary>
        private const string QuickBooksVoidIndicator = "VOID:";

        private readonly IInvoiceRepository _repository;
        private readonly ICustomerCreditRepository _creditRepository;
        private readonly IMessenger _messenger;

        public QuickBooksInvoiceProvider(IInvoiceRepository repository, ICustomerCreditRepository creditRepository, IMessenger messenger)
        {
            // Only the two repositories are checked; the messenger is stored as given.
            repository.RequireNotNull("repository");
            creditRepository.RequireNotNull("creditRepository");

            _repository = repository;
            _creditRepository = creditRepository;
            _messenger = messenger;
        }

        public Invoice GetInvoiceOrDefault(Customer customer, string invoiceNumber)
        {
            customer.RequireNotNull("customer");

            // CustomerIds uses every job RefId when Jobs is non-null. It falls back to the
            // customer's own ClientReferenceId only when Jobs is null, so an empty Jobs list
            // searches an empty id array.
            var queryResult = _repository.Select(new InvoiceQueryCriteria
                                    {
                                        CustomerIds = customer.Jobs?.Select(x => x.RefId).ToArray() ?? new []{ customer.ClientReferenceId },
                                        RefNumber = invoiceNumber
                                    }).Where(x => !InvoiceIsVoid(x)).ToArray();

            // No non-void match: telemetry carries the invoice number and customer name, and
            // callers get null.
            if (!queryResult.Any())
            {
                _messenger.Send<QuickBooksDataAccessTelemetryMessage>(new FindSingleInvoiceNotFoundTelemetryMessage(new FindSingleInvoiceNotFoundTelemetryValue(invoiceNumber, customer.Name)));
                return null;
            }

            // Several non-void invoices with this number count as ambiguous, so the method sends a
            // separate telemetry message and also returns null.
            if (queryResult.Count() > 1)
            {
                _messenger.Send<QuickBooksDataAccessTelemetryMessage>(new FindSingleInvoiceMultipleResultsTelemetryMessage(new FindSingleInvoiceNotFoundTelemetryValue(invoiceNumber, customer?.Name)));
                return null;
            }

            // By this point exactly one element remains.
            var dto = queryResult.SingleOrDefault();

            // The null-conditional accesses mean a missing CustomerRef or ARAccountRef gives null
            // ids and names rather than throwing.
            var invoice = new Invoice()
                          {
                              Customer = customer,
                              CustomerJob = new CustomerJob(dto.CustomerRef?.ListId, dto.CustomerRef?.FullName),
                              InvoiceNumber = dto.RefNumber,
                              ClientReferenceId = dto.TransactionId,
                              ARAccount = new ARAccount()
                                          {
                                              Name = dto.ARAccountRef?.FullName,
                                              ListId = dto.ARAccountRef?.ListId
                                          },
                              BalanceRemaining = dto.BalanceRemaining,
                              AppliedAmount = dto.AppliedAmount,
                              DocumentDate = dto.TxnDate,
                              DueDate = dto.DueDate
                          };

            return invoice;
        }

        private bool InvoiceIsVoid(InvoiceRet invoice)
        {
            invoice.RequireNotNull("invoice");

            // The match is a case-sensitive substring test. A memo of "VOID: duplicate" counts as
            // void, while "void: duplicate" or a null memo does not.
            return !string.IsNullOrEmpty(invoice.Memo) && invoice.Memo.Contains(QuickBooksVoidIndicator);
        }

        public Invoice[] GetInvoiceHeaders(int daysBackToSearch, Customer[] customers)
        {
            customers.RequireNotNull("customers");

            var invoices = new List<Invoice>();

            // This is a header-only query: no line items or transactions are requested, and the
            // returned elements are limited to RefNumber, CustomerRef and BalanceRemaining.
            // FromInvoiceDate is DateTime.Now moved back by daysBackToSearch via SubtractDays.
            var invoiceQueryResponse =
                _repository.Select(new InvoiceQueryCriteria()
                                   {
                                       FromInvoiceDate = DateTime.Now.SubtractDays(daysBackToSearch),
                                       IncludeLineItems = false,
                                       IncludeTransactions = false,
                                       IncludeRetElement = new []{ "RefNumber", "CustomerRef", "BalanceRemaining" },
                                       CustomerIds = customers?.Select(x => x.ClientReferenceId).ToArray()
                                   });


            // A null response adds nothing, so the result can be an empty array.
            if (invoiceQueryResponse != null)
            {
                invoices.AddRange(Mapper.Map<List<Invoice>>(invoiceQueryResponse));
            }

            // Customer credits from the same date window and customers are mapped into Invoice
            // objects and appended after the invoices.
            var creditQueryRes = _creditRepository.Select(
                new CustomerCreditQueryCriteria()
                {
                    FromCreditDate = DateTime.Now.SubtractDays(daysBackToSearch),
                    IncludeLineItems = false,
                    IncludeTransactions = false,
                    CustomerIds = customers?.Select(x => x.ClientReferenceId).ToArray()
                });

            if (creditQueryRes != null)
            {
                invoices.AddRange(Mapper.Map<List<Invoice>>(creditQueryRes));
            }

            return invoices.ToArray();
        }
    }
}
