/*
 * Works out which invoices can be downloaded. It reads the QuickBooks invoice headers inside the
 * maximum age for the given customers and turns them into Invoice stubs. It passes those stubs to
 * the unique invoice provider and takes back the unreceived invoices. It checks each one's tax
 * setup, then applies the default tax rate, the default tax codes and any saved item
 * distributions. Last, it drops invoices that have no customer or that match a QuickBooks header.
 * It also relays the unique provider's InvoiceDownloaded events with itself as the sender.
 */
using System;
using System.Linq;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Client.Invoices.Properties;

namespace Melvivex.Shadow.Client.Invoices.Domain
{
    public class InvoicesProvider
    {
        private readonly IUniqueMelvivexInvoiceProvider _uniqueMelvivexInvoiceProvider;
        private readonly IQuickBooksInvoiceProvider _quickBooksInvoiceProvider;
        private readonly ITaxCodePreferencesProvider _taxCodePreferences;
        private readonly ITaxCodeProvider _taxCodeProvider;
        private readonly ITaxRateProvider _taxRateProvider;
        private readonly ISavedSelectionService _savedSelectionService;
        private readonly IUserSettings _userSettings;

        public InvoicesProvider(IUniqueMelvivexInvoiceProvider uniqueMelvivexInvoiceProvider,
            IQuickBooksInvoiceProvider quickBooksInvoiceProvider,
            ITaxCodePreferencesProvider taxCodePreferences,
            ITaxCodeProvider taxCodeProvider,
            ITaxRateProvider taxRateProvider,
            ISavedSelectionService savedSelectionService,
            IUserSettings userSettings)
        {
            _uniqueMelvivexInvoiceProvider = uniqueMelvivexInvoiceProvider;
            _quickBooksInvoiceProvider = quickBooksInvoiceProvider;
            _taxCodePreferences = taxCodePreferences;
            _taxCodeProvider = taxCodeProvider;
            _taxRateProvider = taxRateProvider;
            _savedSelectionService = savedSelectionService;
            _userSettings = userSettings;

            // The check has to come before the subscription below, because subscribing
            // dereferences the provider.
            _uniqueMelvivexInvoiceProvider.RequireNotNull("_uniqueMelvivexInvoiceProvider");
            _uniqueMelvivexInvoiceProvider.InvoiceDownloaded += (sender, args) => 
            {
                // If no one has subscribed, the relayed event is dropped without raising anything.
                if (InvoiceDownloaded != null)
                    InvoiceDownloaded.Invoke(this, args);
            };
        }

        public event EventHandler<InvoiceDownloadedEventArgs> InvoiceDownloaded;

        /// <summary>
        /// Gets a list of invoices that are unreceived in melvivex
        /// </summary>
        public Invoice[] GetMelvivexInvoices(Customer[] customers, PackageItem[] items)
        {
            customers.RequireNotNull("customers");
            items.RequireNotNull("items");

            // The headers come from the same MaxInvoiceAgeDays value that is later passed to the
            // unique provider, so both lists cover the same age window.
            var quickbooksInvoices = _quickBooksInvoiceProvider.GetInvoiceHeaders(
                _userSettings.MaxInvoiceAgeDays, customers);

            // The stubs carry only the number, customer and total. Customer is the first given
            // customer that CustomerIsParentForInvoice accepts, or null if none does.
            var qbInvoices = quickbooksInvoices.Select(invoice => new Invoice
            {
                InvoiceNumber = invoice.InvoiceNumber,
                Customer = customers.FirstOrDefault(x => CustomerIsParentForInvoice(x, invoice)),
                TotalAmount = invoice.TotalAmount,
            }).ToArray();


            var unreceivedMelvivexInvoices = _uniqueMelvivexInvoiceProvider.GetEntities(qbInvoices, _userSettings.MaxInvoiceAgeDays).ToArray();

            var defaultTaxRate = _taxCodePreferences.GetDefaultTaxRate();
            var defaultTaxableTaxCode = _taxCodePreferences.GetDefaultTaxableTaxCode();
            var defaultNonTaxableTaxCode = _taxCodePreferences.GetDefaultNonTaxableTaxCode();
            var savedDistributions = _savedSelectionService.GetSavedDistributions();

            // Validation runs before the defaults are applied. An invoice that fails it is still
            // processed and can still be returned, marked by IsValid = false and an alert message.
            ValidateInvoicesTaxStatus(unreceivedMelvivexInvoices);

            foreach (var invoice in unreceivedMelvivexInvoices)
            {
                //re-map the customer object
                invoice.Customer = customers.SingleOrDefault(c => c.Id == invoice.Customer.Id);

                //merge in the tax rate
                if (invoice.HasTaxCharged)
                {
                    // Only invoices that charge tax are given the default rate. The others keep
                    // whatever rate they already had.
                    invoice.TaxRate = defaultTaxRate;
                }


                foreach (var lineItem in invoice.LineItems)
                {
                    // Every line item is given one of the two default codes, so any tax code it
                    // had before is overwritten.
                    lineItem.TaxCode = lineItem.HasTaxCharged ? defaultTaxableTaxCode : defaultNonTaxableTaxCode;
                }
                //try and grab preferences
                foreach (var lineItem in invoice.LineItems)
                {
                    // SingleOrDefault throws if more than one saved distribution has the same
                    // customer Id and item number. An invoice without a customer never matches.
                    var matchedDistribution = savedDistributions.SingleOrDefault(x =>
                    {
                        if (invoice.Customer != null)
                            return x.TradingPartnerId == invoice.Customer.Id && x.ItemNumber == lineItem.VendorItemNumber;
                        return false;
                    });
                    
                    if (matchedDistribution != null)
                    {

                        // PackageItem becomes null if no item has the saved AccountingPackageId,
                        // but the line is still flagged as remembered and mapped.
                        lineItem.PackageItem = items.FirstOrDefault(x => x.ClientReferenceId == matchedDistribution.AccountingPackageId);
                        lineItem.RememberDistribution = true;
                        lineItem.ItemIsMappedToPackageItem = true;
                    }
                }
            }

            // An invoice is kept only if it has a customer and its invoice number joined with the
            // customer's ClientReferenceId differs from that of every QuickBooks header. For
            // example, invoice "100" for customer "A7" gives "100A7", and a header "100" for "A7"
            // removes it. A header with no customer contributes just its number.
            return unreceivedMelvivexInvoices.Where(vi => vi.Customer != null && quickbooksInvoices.All(qi => (vi.InvoiceNumber + vi.Customer.ClientReferenceId) != (qi.InvoiceNumber + qi.Customer?.ClientReferenceId))).ToArray();
        }

        /// <summary>
        /// For a customer with jobs, only the jobs' RefIds are compared, and the parent's own
        /// ClientReferenceId is ignored. A customer without jobs is matched on its own
        /// ClientReferenceId.
        /// </summary>
        private static bool CustomerIsParentForInvoice(Customer customer, Invoice invoice)
        {
            //this invoice has a customer that is not the parent
            if (customer.Jobs != null && customer.Jobs.Any())
            {
                return customer.Jobs.Any(j => j.RefId == invoice.Customer?.ClientReferenceId);
            }
            
            return customer.ClientReferenceId == invoice.Customer?.ClientReferenceId;
        }

        /// <summary>
        /// Each invoice that charges tax gets only the first failing check, because of the
        /// continue. The three lookups are fetched once per call. Invoices without tax are not
        /// touched.
        /// </summary>
        private void ValidateInvoicesTaxStatus(Invoice[] invoices)
        {
            var isTaxEnabled = _taxCodePreferences.IsTaxEnabled();
            var taxCodesGroupAndIndividual = _taxCodeProvider.GetAllActive();
            var taxRateAndGroups = _taxRateProvider.GetAllTaxRatesAndGroups();


            foreach (var invoice in invoices)
            {
                if (invoice.HasTaxCharged)
                {
                    if (isTaxEnabled == false)
                    {
                        invoice.IsValid = false;
                        // The result of Append is assigned back to AlertMessage, so the message is
                        // added to any alert set earlier.
                        invoice.AlertMessage = invoice.AlertMessage.Append(Resources.TaxMustBeEnabled);
                        continue;
                    }

                    if (taxCodesGroupAndIndividual.Any() == false)
                    {
                        invoice.IsValid = false;
                        invoice.AlertMessage = invoice.AlertMessage.Append(Resources.TaxCodesMustBeConfigured);
                        continue;
                    }

                    if (taxRateAndGroups.Any() == false)
                    {
                        invoice.IsValid = false;
                        invoice.AlertMessage = invoice.AlertMessage.Append(Resources.TaxRatesMustBeConfigured);
                        continue;
                    }
                }
            }
        }
    }
}
