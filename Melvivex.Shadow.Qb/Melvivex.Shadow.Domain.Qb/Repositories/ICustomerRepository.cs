/*
 * Contract for looking up and creating customers. Find takes the same CompanyQueryCriteria that
 * vendors use, and FindActiveIds yields only string ids. GetAllCustomers has an overload that
 * takes the names of the elements to return.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using CustomerAdd = Melvivex.Shadow.Domain.Qb.XmlSchema.CustomerAdd;
using CustomerRet = Melvivex.Shadow.Domain.Qb.XmlSchema.CustomerRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface ICustomerRepository
    {
        QueryResponse<CustomerRet> Find(CompanyQueryCriteria criteria);

        IEnumerable<string> FindActiveIds();

        CustomerRet Add(CustomerAdd customerAdd);

        IEnumerable<CustomerRet> GetAllCustomers();

        IEnumerable<CustomerRet> GetAllCustomers(string[] includeRetElement);

    }
}
