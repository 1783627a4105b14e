/*
 * Returns a customer's most recently created invoice among those modified within a given number of
 * days, queried through the data context's invoice repository.
 */
using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Core.Extensions;
using RalveVio.Core.CodeContracts;
using System;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class HistoricalInvoicesProvider : IHistoricalInvoicesProvider
    {
        private readonly IQbDataContext _dataContext;

        public HistoricalInvoicesProvider(IQbDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        /// <summary>
        /// The window filters on modified date but the pick is by TimeCreated, so an old invoice
        /// edited inside the window is a candidate. A newer invoice not modified in the window is
        /// not. Null is returned when nothing matches.
        /// </summary>
        public InvoiceRet GetLastInvoice(Customer customer, int daysBackToSearch)
        {
            customer.RequireNotNull("customer");
            // The query asks for line items but not linked transactions, so the returned invoice
            // carries its lines only.
            IInvoiceRepository invoiceRepository = _dataContext.Invoices;


            // Get all invoices for a customer from `daysBackToSearch` until now
            var response = invoiceRepository.Select(new InvoiceQueryCriteria
                {
                    FromModifiedDate = DateTime.Now.SubtractDays(daysBackToSearch),
                    IncludeLineItems = true,
                    IncludeTransactions = false,
                    CustomerIds = new[] { customer.ClientReferenceId }
                });

            // Return the most recent 
            return response.OrderByDescending(b => b.TimeCreated).FirstOrDefault();
        }
    }
}
