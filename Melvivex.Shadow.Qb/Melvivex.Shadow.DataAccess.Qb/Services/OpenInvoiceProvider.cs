/*
 * Reads QuickBooks invoices and credit memos through the repositories and maps them to domain
 * Invoice objects, so callers get both kinds in one array. The header call first loads customers,
 * then queries invoices and credit memos for those customers within an age window. It keeps only
 * open or voided items and attaches the item's own customer as CustomerJob and a merged top-level
 * customer as Customer. The detail call loads tax codes, marks line taxability, maps invoices and
 * credit memos by id, and then computes tax and totals for each line. Both public calls lock one
 * shared object, so on a given instance they run one at a time.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AutoMapper;
    using log4net;
    using Melvivex.Shadow.Client.StringResources.Properties;
    using Melvivex.Shadow.Core.Extensions;
    using Melvivex.Shadow.Domain.Qb.Repositories;
    using Melvivex.Shadow.Domain.Qb.XmlSchema;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    public class OpenInvoiceProvider : IOpenInvoiceProvider
    {
        private readonly IInvoiceRepository _invoiceRepository;
        private readonly ICustomerRepository _customerRepository;
        private readonly ITaxRepository _taxCodeRepository;
        private readonly ITimestampService _timestampService;
        private readonly ICustomerCreditRepository _customerCreditRepository;
        private readonly ILog _log;
        /// <summary>
        /// Locked by both public methods, so a header call and a detail call on the same instance
        /// never interleave their repository queries.
        /// </summary>
        private readonly object _mutex;

        public OpenInvoiceProvider(IInvoiceRepository invoiceRepository, ICustomerRepository customerRepository, ITaxRepository taxCodeRepository, ILogManager logManager, ITimestampService timestampService, ICustomerCreditRepository customerCreditRepository)
        {
            _invoiceRepository = invoiceRepository;
            _customerRepository = customerRepository;
            _taxCodeRepository = taxCodeRepository;
            _timestampService = timestampService;
            _customerCreditRepository = customerCreditRepository;
            logManager.RequireNotNull("logManager");
            _mutex = new object();
            // The logger is obtained for the runtime type, so a subclass logs under its own name.
            _log = logManager.GetLogger(GetType());
        }

        public Invoice[] GetOpenOrVoidedInvoiceHeaders(int maxInvoiceAgeDays)
        {
            lock (_mutex)
            {
                _log.Info("GetOpenOrVoidedInvoiceHeaders()");
                _timestampService.Timestamp("OpenInvoiceProviderGetOpenOrVoidedInvoiceHeadersStarted");
                // The customer array is used twice: its ListIds restrict the invoice and credit
                // queries, and it is the lookup table for resolving each item's customer and
                // parents.
                CustomerRet[] quickBooksCustomers = _customerRepository.GetAllCustomers(new[] { "ListID", "ParentRef", "Email", "Phone", "CompanyName", "BillAddress", "Name", "FullName", "FirstName", "LastName", "Malformed" }).ToArray();
                _timestampService.Timestamp("OpenInvoiceProviderGetOpenOrVoidedInvoiceHeadersGetAllCustomers", WorkTypeEnum.QuickBooks, "Returned {0} customers.", quickBooksCustomers.Length);
                // With no customers there is nothing to filter by, so the method returns an empty
                // array without querying invoices or credits.
                if (quickBooksCustomers.Any() == false)
                {
                    Invoice[] empty = new Invoice[0];
                    return empty;
                }
                // The ?? fallback turns a null repository result into an empty response, so the
                // filtering loop below needs no null check.
                QueryResponse<InvoiceRet> quickBooksInvoices = _invoiceRepository.Select(new InvoiceQueryCriteria
                    {
                        FromInvoiceDate = DateTime.Now.SubtractDays(maxInvoiceAgeDays),
                        IncludeLineItems = false,
                        IncludeTransactions = false,
                        CustomerIds = quickBooksCustomers.Select(c => c.ListId),
                        IncludeRetElement = new[]
                            {
                                "TxnID",
                                "RefNumber",
                                "TxnDate",
                                "DueDate",
                                "BalanceRemaining",
                                "CustomerRef",
                                "SalesTaxTotal",
                                "Subtotal",
                                "PONumber",
                                "CustomerMsgRef",
                                "BillAddress",
                                "ShipAddress",
                                "AppliedAmount",
                                "CurrencyRef",
                                "Memo"
                            }
                    }) ?? new QueryResponse<InvoiceRet>(new ResponseStatus(), new InvoiceRet[0]);

                QueryResponse<CreditMemoRet> quickBooksCreditMemos = _customerCreditRepository.Select(new CustomerCreditQueryCriteria
                    {
                        FromCreditDate = DateTime.Now.SubtractDays(maxInvoiceAgeDays),
                        IncludeLineItems = false,
                        IncludeTransactions = false,
                        CustomerIds = quickBooksCustomers.Select(c => c.ListId),
                    }) ?? new QueryResponse<CreditMemoRet>(new ResponseStatus(), new CreditMemoRet[0]);

                // The count logged here covers invoices only; credit memos are not included.
                _timestampService.Timestamp("OpenInvoiceProviderGetOpenOrVoidedInvoiceHeadersSelect", WorkTypeEnum.QuickBooks, "Returned {0} invoices.", quickBooksInvoices.Count());
                var invoices = new List<Invoice>();
                // An invoice is kept if it still has a balance or its memo contains the void
                // marker; a null memo is treated as empty. For example, balance 0.00 with memo
                // null is skipped, while balance 0.00 with the marker in the memo is kept.
                foreach (var qbInvoice in quickBooksInvoices.Where(i => i.BalanceRemaining > 0.00m || (i.Memo ?? string.Empty).Contains(PublicResources.QuickBooksVoidMemo)))
                {
                    var mappedInvoice = Mapper.Map<Invoice>(qbInvoice);
                    var parentCustomer = quickBooksCustomers.FirstOrDefault(ac => ac.ListId == qbInvoice.CustomerRef.ListId);
                    // The customer the invoice points at, which may be a job, becomes CustomerJob;
                    // the ?. operators give a null id and name when no loaded customer matches.
                    mappedInvoice.CustomerJob = new CustomerJob(parentCustomer?.ListId, parentCustomer?.FullName);
                    // Walks up the parent chain so that Customer holds the top-level customer,
                    // merged with the job's own contact details.
                    var parentQbCustomer = GetParentQuickBooksCustomer(parentCustomer, quickBooksCustomers);
                    mappedInvoice.Customer = Mapper.Map<Customer>(parentQbCustomer);
                    invoices.Add(mappedInvoice);
                }

                // Credit memos are kept only while credit remains, and they are mapped to Invoice
                // so they appear in the same result list as invoices.
                foreach (var qbCredit in quickBooksCreditMemos.Where(i => i.CreditRemaining.ToDecimal() > 0.00m))
                {
                    var mappedCredit = Mapper.Map<Invoice>(qbCredit);
                    var parentCustomer = quickBooksCustomers.FirstOrDefault(ac => ac.ListId == qbCredit.CustomerRef.ListId);
                    mappedCredit.CustomerJob = new CustomerJob(parentCustomer?.ListId, parentCustomer?.FullName);
                    var parentQbCustomer = GetParentQuickBooksCustomer(parentCustomer, quickBooksCustomers);
                    mappedCredit.Customer = Mapper.Map<Customer>(parentQbCustomer);
                    invoices.Add(mappedCredit);
                }

                _timestampService.Timestamp("OpenInvoiceProviderGetOpenOrVoidedInvoiceHeadersMapAndAssignCustomers");
                _log.InfoFormat("GetOpenOrVoidedInvoiceHeaders returns results count: {0}", invoices.Count());
                return invoices.ToArray();
            }
        }

        public Invoice[] GetInvoiceDetails(string[] invoiceIds)
        {
            lock (_mutex)
            {
                _log.Info("GetInvoiceDetails()");
                // Inactive codes are loaded too, as a line may use a code made inactive later.
                QueryResponse<SalesTaxCodeRet> quickBooksTaxes = _taxCodeRepository.Select(new SalesTaxCodeQueryCriteria
                    {
                        IsActive = true
                    });
                QueryResponse<SalesTaxCodeRet> inactiveQuickBooksTaxes = _taxCodeRepository.Select(new SalesTaxCodeQueryCriteria
                    {
                        IsActive = false
                    });
                // The given ids are matched as transaction ids; line items and transactions are
                // requested here, unlike the header query.
                QueryResponse<InvoiceRet> quickBooksInvoices = _invoiceRepository.Select(new InvoiceQueryCriteria
                    {
                        IncludeLineItems = true,
                        IncludeTransactions = true,
                        TransactionIds = invoiceIds
                    });
                // Runs before mapping, so the IsTaxable flags are already on the QuickBooks lines
                // when they are mapped into line items.
                UpdateInvoiceLineItemsTaxInfo(quickBooksInvoices, quickBooksTaxes.Concat(inactiveQuickBooksTaxes));
                var invoices = Mapper.Map<List<Invoice>>(quickBooksInvoices);

                // The same ids are queried as credit memos, so an id can be returned whether it
                // belongs to an invoice or to a credit memo; credit memo lines do not pass through
                // the tax-code update above.
                var qbCreditMemos = _customerCreditRepository.Select(new CustomerCreditQueryCriteria
                {
                    IncludeLineItems = true,
                    IncludeTransactions = true,
                    TransactionIds = invoiceIds
                });
                foreach (var qbcredit in qbCreditMemos)
                {
                    var invoice = Mapper.Map<Invoice>(qbcredit);
                    invoices.Add(invoice);
                }

                // For each line, tax is SubTotal times TaxPercentage / 100 when the line is
                // taxable and 0 otherwise, and the total is SubTotal plus tax. Example: 8.25
                // percent on a SubTotal of 100 gives a tax of 8.25 and a total of 108.25; a
                // non-taxable line of 100 totals 100.
                foreach (var invoice in invoices)
                {
                    var taxPercentage = invoice.TaxPercentage;
                    invoice.LineItems.Where(x => x.IsTaxable).ForEach(x => x.TaxAmount = x.SubTotal * (taxPercentage / 100));
                    invoice.LineItems.Where(x => !x.IsTaxable).ForEach(x => x.TaxAmount = 0);
                    invoice.LineItems.ForEach(x => x.TotalAmount = x.SubTotal + x.TaxAmount.GetValueOrDefault());
                }

                _log.Info(string.Format("GetInvoiceDetails returns results count:{0}", invoices.Count()));
                return invoices.ToArray();
            }
        }

        /// <summary>
        /// Marks each invoice line as taxable according to its sales tax code; active and inactive
        /// codes are loaded for the lookup.
        /// </summary>
        private static void UpdateInvoiceLineItemsTaxInfo(IEnumerable<InvoiceRet> quickBooksInvoices, IEnumerable<SalesTaxCodeRet> taxes)
        {
            // Changes the InvoiceRet lines in place; nothing is returned.
            foreach (var invoice in quickBooksInvoices)
            {
                foreach (var line in invoice.Lines)
                {
                    // A line with no sales tax code is treated as non-taxable, and no lookup is
                    // made for it.
                    if (line.SalesTaxCodeRef == null)
                    {
                        line.IsTaxable = false;
                    }
                    else
                    {
                        // Single throws unless the line's code matches exactly one loaded tax
                        // code, active or inactive.
                        var tax = taxes.Single(t => t.ListId == line.SalesTaxCodeRef.ListId);
                        line.IsTaxable = tax.IsTaxable;
                    }
                }
            }
        }

        /// <summary>
        /// Recursively merges a customer with its ancestors until it reaches one with no parent,
        /// and returns that merged record.
        /// </summary>
        private static CustomerRet GetParentQuickBooksCustomer(CustomerRet customer, IEnumerable<CustomerRet> activeCustomers)
        {
            customer.RequireNotNull("customer");
            activeCustomers.RequireNotNull("activeCustomers");
            // This is the base case: a customer with no parent reference, or an empty parent id,
            // is returned as it is.
            if (customer.ParentRef == null || string.IsNullOrEmpty(customer.ParentRef.ListId))
            {
                return customer;
            }

            // First throws if the parent is not among the loaded customers, so every parent in the
            // chain must be in the list passed in.
            var parentCustomer = activeCustomers.First(c => c.ListId == customer.ParentRef.ListId);
            // Identity fields such as id, parent reference, company, name, full name and Malformed
            // come from the parent, while the child's email, phone and bill address win when
            // present. The child's email is used only if ParseValidEmail gives a non-empty result,
            // and its bill address only if Address1 is non-empty.
            var resultCustomer = new CustomerRet
            {
                ListId = parentCustomer.ListId,
                ParentRef = parentCustomer.ParentRef,
                Email = string.IsNullOrEmpty(customer.Email) || string.IsNullOrEmpty(customer.Email.ParseValidEmail()) ? parentCustomer.Email : customer.Email,
                Phone = string.IsNullOrEmpty(customer.Phone) ? parentCustomer.Phone : customer.Phone,
                CompanyName = parentCustomer.CompanyName,
                BillAddress =
                    string.IsNullOrEmpty(customer.BillAddress?.Address1)
                        ? parentCustomer.BillAddress
                        : customer.BillAddress,
                Name = parentCustomer.Name,
                FullName = parentCustomer.FullName,
                Malformed = parentCustomer.Malformed
            };

            // First and last name are taken as a pair: the parent's are used only when the child
            // has neither, so a child with just a last name keeps an empty first name.
            if (string.IsNullOrEmpty(customer.FirstName) && string.IsNullOrEmpty(customer.LastName))
            {
                resultCustomer.FirstName = parentCustomer.FirstName;
                resultCustomer.LastName = parentCustomer.LastName;
            }
            else
            {
                resultCustomer.FirstName = customer.FirstName;
                resultCustomer.LastName = customer.LastName;
            }

            // Recursion continues with the parent's ParentRef, so values the child supplied carry
            // upward. For job J under C under T, the first pass gives C's identity with J's phone;
            // the second pass gives T's identity while still keeping that phone.
            return GetParentQuickBooksCustomer(resultCustomer, activeCustomers);
        }
    }
}
