/*
 * Writes a sync invoice into QuickBooks. PersistInvoice first changes the invoice in place: it
 * adjusts credit memo signs and sets the AR account from the default provider. It then maps the
 * invoice to an InvoiceAdd, attaches matched payment terms and mapped line items, and sends the
 * result either to the credit repository as a CreditMemoAdd or to the invoice repository. A COM
 * failure whose message equals the closed-connection resource text is rethrown as
 * QuickBooksClosedConnectionException; other exceptions pass through unchanged. The caller gets
 * back the same invoice object, now modified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using AutoMapper;

using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Strategies;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksInvoicePersister : IQuickBooksInvoicePersister
    {
        private readonly IInvoiceRepository _invoiceRepository;
        private readonly IDefaultArAccountProvider _defaultArAccountProvider;
        private readonly IPaymentTermsProvider _paymentTermsProvider;
        private readonly ITermsMatchingStrategy _termsMatchingStrategy;
        private readonly ICustomerCreditRepository _creditRepository;

        public QuickBooksInvoicePersister(IInvoiceRepository invoiceRepository,
                                          IDefaultArAccountProvider defaultARAccountProvider,
                                          IPaymentTermsProvider paymentTermsProvider,
                                          ITermsMatchingStrategy termsMatchingStrategy, 
                                          ICustomerCreditRepository creditRepository)
        {
            _invoiceRepository = invoiceRepository;
            _defaultArAccountProvider = defaultARAccountProvider;
            _paymentTermsProvider = paymentTermsProvider;
            _termsMatchingStrategy = termsMatchingStrategy;
            _creditRepository = creditRepository;
        }

        public Invoice PersistInvoice(Domain.Sync.Invoice invoice, int daysBackToSearch)
        {
            invoice.RequireNotNull("invoice");

            {
                try
                {
                    // QB doesn't handle a negative number for invoice quantity and a positive number for unit price + vice versa;
                    // therefore, we need to have one or the other be negative and not both!
                    if (invoice.InvoiceType == InvoiceType.CreditMemo)
                    {
                        FlipNumericSignsForLineItems(invoice);
                    }

                    // This must run before mapping so that the chosen ARAccount is carried into
                    // addInvoice.
                    SetArAccount(invoice, daysBackToSearch);

                    // Terms are matched by name. When nothing matches, TermsRef is left as the
                    // mapper set it.
                    var terms = GetPaymentTerms(invoice);

                    var addInvoice = Mapper.Map<InvoiceAdd>(invoice);
                    if (terms != null)
                    {
                        addInvoice.TermsRef = new TermsRef
                                                  {
                                                      FullName = terms.Name,
                                                      ListId = terms.ClientReferenceId
                                                  };
                    }

                    var lineItems = new List<InvoiceLineAdd>();
                    // A null LineItems collection gives an empty Items array instead of null.
                    lineItems.AddRange((invoice.LineItems ?? new List<InvoiceLineItem>()).Select(x => Mapper.Map<InvoiceLineAdd>(x)));
                    addInvoice.Items = lineItems.ToArray();

                    if (invoice.InvoiceType == InvoiceType.CreditMemo)
                    {
                        // The credit memo is mapped from the assembled InvoiceAdd rather than from
                        // the invoice itself.
                        _creditRepository.Add(Mapper.Map<CreditMemoAdd>(addInvoice));
                    }
                    else
                    {
                        _invoiceRepository.Add(addInvoice);
                    }
                }
                catch (COMException exception) when (exception.Message ==
                                                     Properties.Resources
                                                         .QBClosedConnectionMessage)
                {
                    throw new QuickBooksClosedConnectionException(exception.Message, exception);
                }

                return invoice;
            }
        }

        /// <summary>
        /// Changes signs on each line. Mixed signs become positive: -2 at 5 becomes 2 at 5, and 2
        /// at -5 becomes 2 at 5. Matching signs have the quantity negated: 2 at 5 becomes -2 at 5,
        /// and -2 at -5 becomes 2 at -5. A zero quantity stays zero.
        /// </summary>
        private static void FlipNumericSignsForLineItems(Invoice invoice)
        {
            foreach (var lineItem in invoice.LineItems)
            {
                if (lineItem.Quantity < 0 && lineItem.UnitPrice > 0)
                {
                    lineItem.Quantity = Math.Abs(lineItem.Quantity);
                }
                else if (lineItem.Quantity > 0 && lineItem.UnitPrice < 0)
                {
                    lineItem.UnitPrice = Math.Abs(lineItem.UnitPrice);
                }
                else
                {
                    lineItem.Quantity = -lineItem.Quantity;
                }
            }
        }

        private PaymentTerm GetPaymentTerms(Invoice invoice)
        {
            var terms = _paymentTermsProvider.GetTerms();

            // Returns the first provider term that the matching strategy accepts for
            // invoice.Terms, or null when none does.
            return terms.FirstOrDefault(t => _termsMatchingStrategy.IsMatch(t.Name, invoice.Terms));
        }

        private void SetArAccount(Domain.Sync.Invoice invoice, int daysBackToSearch)
        {
            var arAccount = _defaultArAccountProvider.GetDefaultDebitAccount(invoice.Customer, daysBackToSearch);
            // Overwrites any ARAccount already set on the invoice.
            invoice.ARAccount = Mapper.Map<ARAccount>(arAccount);
        }
    }
}
