/*
 * Contract for selecting and adding invoices. Add returns a QbResult, so the caller sees the
 * response status alongside the stored invoice.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using InvoiceAdd = Melvivex.Shadow.Domain.Qb.XmlSchema.InvoiceAdd;
using InvoiceRet = Melvivex.Shadow.Domain.Qb.XmlSchema.InvoiceRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface IInvoiceRepository
    {
        QueryResponse<InvoiceRet> Select(InvoiceQueryCriteria criteria);

        QbResult<InvoiceRet> Add(InvoiceAdd invoice);
    }
}
