/*
 * Retrieves open payable invoices as domain Bills and fills in a bill's details on demand.
 * GetBills maps the service's open payable invoices since a cutoff, and the parameterless form
 * reaches back to the start of OldestPossibleBillYear. GetBillDetails is a separate per-bill call
 * that adds notes, terms, expense lines and header-level amounts to the bill passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class OpenBillsProvider : IMelvivexBillProvider
    {
        const int OldestPossibleBillYear = 2010;
        readonly IInvoiceService _invoiceService;
        readonly log4net.ILog _log;

        public OpenBillsProvider(IInvoiceService invoiceService, ILogManager logManager)
        {
            invoiceService.RequireNotNull("invoiceService");
            logManager.RequireNotNull("logManager");

            _invoiceService = invoiceService;
            _log = logManager.GetLogger(GetType());
        }

        public IEnumerable<Bill> GetBills(int maxBillAgeToRetrieveDays)
        {
            // ToArray returns a fixed array of the mapped bills.
            return Mapper.Map<IEnumerable<Bill>>(
                _invoiceService.GetOpenInvoices(
                    DateTime.Now.SubtractDays(maxBillAgeToRetrieveDays), 
                    InvoiceDocumentType.Payable)).ToArray();
        }

        public IEnumerable<Bill> GetBills()
        {
            // Counts the whole days since the start of OldestPossibleBillYear; any fractional day
            // is dropped.
            return GetBills((DateTime.Now - new DateTime(OldestPossibleBillYear, 1, 1)).Days);
        }

        public void GetBillDetails(Bill bill)
        {
            bill.RequireNotNull("bill");

            var invoiceModel = _invoiceService.GetPayableInvoiceDetails(bill.Id);
            // A null model and a null Details are handled the same way: the bill stays unchanged
            // apart from a log entry.
            var billDetails = invoiceModel?.Details;
        
            if (billDetails == null)
            {
                _log.Info($"No bill details to assign to bill {bill.InvoiceNumber}");
                return;
            }

            // Missing notes become an empty description rather than null.
            bill.Description = billDetails.Notes ?? String.Empty;

            var expenseLines = billDetails.LineItems;

            // Terms are copied only for bills with a positive total; zero or negative totals keep
            // their existing Terms.
            if (bill.TotalAmount > 0)
            {               
               bill.Terms = invoiceModel.Terms;
            }

            // Mapped lines are appended to any lines already on the bill rather than replacing
            // them.
            bill.ExpenseLines.AddRange(Mapper.Map<IEnumerable<ExpenseLine>>(expenseLines));
            AssignBillNonItemCharges(bill, billDetails);
        }

        private void AssignBillNonItemCharges(Bill bill, InvoiceDetailsModel billDetails)
        {
            billDetails.RequireNotNull("billDetails");

            // Each amount from the details overwrites the bill's value only when it is present; a
            // null keeps the bill's current value.
            bill.Subtotal = billDetails.Subtotal ?? bill.Subtotal;
            bill.TaxAmount = billDetails.TaxAmount ?? bill.TaxAmount;
            bill.ShippingAmount = billDetails.ShippingAmount ?? bill.ShippingAmount;
            bill.Charges = billDetails.Charges ?? bill.Charges;
            bill.TradeDiscountAmount = billDetails.TradeDiscountAmount ?? bill.TradeDiscountAmount;
            bill.PrepaidAmount = billDetails.PrepaidAmount ?? bill.PrepaidAmount;

            // Runs after the amounts are assigned, so the header-level lines use the values just
            // set.
            bill.AddLinesForHeaderLevelCharges();
        }        
    }
}
