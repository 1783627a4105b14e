/*
 * Finds one credit memo for a customer by its reference number. It builds a CreditMemoQuery
 * request that filters on the customer's list id and the document number, sends it through the
 * QuickBooks session, and maps the returned credit memo to an Invoice. The customer and the AR
 * account are set by hand after mapping. The result is null unless exactly one credit memo comes
 * back.
 */
using System.Collections.Generic;
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using CodeContracts = RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksCreditMemoProvider : IQuickBooksCreditMemoProvider
    {
        private readonly IQbSession _session;

        public QuickBooksCreditMemoProvider(IQbSession session)
        {
            _session = session;
        }

        public Invoice GetCreditMemo(Customer customer, string documentNumber)
        {
            CodeContracts.CodeContractExtensions.RequireNotNull(customer, "customer");

            Invoice returnInvoice = null;

            // items and itemsElementName are parallel arrays: the filter at each index is tagged
            // by the element name at the same index. Filters must therefore be added in pairs and
            // in the same order.
            var items = new List<object>();
            var itemsElementName = new List<TxnQueryItemsType>();

            items.Add(new EntityFilter
            {
                Items = new[] {customer.ClientReferenceId},
                ItemsElementName = new[] {EntityFilterItemsType.ListID}
            });
            itemsElementName.Add(TxnQueryItemsType.EntityFilter);

            items.Add(new RefNumberFilter { RefNumber = documentNumber });
            itemsElementName.Add(TxnQueryItemsType.RefNumberFilter);

            var creditMemoQueryRqType = new CreditMemoQueryRqType
            {
                RequestId = "0",
                Items = items.ToArray(),
                ItemsElementName = itemsElementName.ToArray()
            };

            // The request is read back from the first response item only; any other response type
            // there leaves the result null.
            var response = _session.ExecuteRequest(creditMemoQueryRqType);

            // Get the responses from the returned resultset
            var creditMemoQueryRsType = response.Items[0] as CreditMemoQueryRsType;

            // Zero matches, or several memos with the same reference number for this customer,
            // both return null rather than picking one.
            if (creditMemoQueryRsType != null && (creditMemoQueryRsType.CreditMemoRet != null && creditMemoQueryRsType.CreditMemoRet.Length == 1))
            {
                returnInvoice = Mapper.Map<Invoice>(creditMemoQueryRsType.CreditMemoRet[0]);
                // Manually maps because AutoMapper can't do it
                returnInvoice.Customer = customer;
                returnInvoice.ARAccount = Mapper.Map<ARAccount>(creditMemoQueryRsType.CreditMemoRet[0].ARAccountRef);
            }

            return returnInvoice;
        }
    }
}
