/*
 * Contract for selecting and adding bills. GetBills looks up the bills for one vendor by a set of
 * invoice numbers and returns them in a dictionary keyed by string.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using BillAdd = Melvivex.Shadow.Domain.Qb.XmlSchema.BillAdd;
using BillRet = Melvivex.Shadow.Domain.Qb.XmlSchema.BillRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface IBillRepository
    {
        QueryResponse<BillRet> Select(BillQueryCriteria criteria);

        QbResult<BillRet> Add(BillAdd bill);

        Dictionary<string, BillRet> GetBills(string vendorId, string[] invoiceNumbers);
    }
}
