/*
 * Contract for invoice and bill work: listing identifiers and open invoices from a date, loading
 * payable or receivable details by id, sending and voiding invoices, and voiding or syncing bills.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Vp.DataModel;

namespace Melvivex.Shadow.Domain.Vp.Services
{
	public interface IInvoiceService
	{
		IInvoiceHeader[] GetInvoiceIdentifiers(DateTime beginDate);
		void VoidInvoices(List<Invoice> invoices);
		void SendInvoice(Invoice invoice);
		IEnumerable<InvoiceResource> GetOpenInvoices(DateTime fromDate, InvoiceDocumentType type);
		InvoiceModel GetPayableInvoiceDetails(Guid melvivexInvoiceId);
		InvoiceModel GetReceivableInvoiceDetails(Guid melvivexInvoiceId);
		void VoidBills(List<Bill> bills);
		/// <summary>
		/// Returns the per-bill results as a plain array rather than the SyncBillsResponse wrapper.
		/// </summary>
		SyncBillResponse[] SyncBills(Bill[] request);
	}
}
