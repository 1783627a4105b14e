/*
 * Supplies the sync layer with customers from the company info service, mapped to domain Customer
 * objects, with those already linked flagged as linked. GetEntities is the generic entry point and
 * simply delegates to GetAllCustomers.
 */
using System.Collections.Generic;
using System.Linq;

using AutoMapper;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.Services;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
  public class MelvivexCustomerProvider : IMelvivexCustomerProvider
  {
    private readonly ICompanyInfoService _companyInfoService;
    
    public MelvivexCustomerProvider(ICompanyInfoService companyInfoService)
    {
      _companyInfoService = companyInfoService;        
    }

    public IEnumerable<Customer> GetEntities()
    {
        return GetAllCustomers();
    }

    public IEnumerable<Customer> GetAllCustomers()
    {
        var customers = Mapper.Map<IEnumerable<Customer>>(_companyInfoService.ListCustomers());

        //Customers may need to have additional information updated if it is already linked
        var linkedCustomers = customers.Where(customer => customer.ClientReferenceId != null && customer.Id != null);

        // A customer counts as linked only when it has both a client reference id and an Id. Every
        // other customer keeps whatever LinkStatus the mapping gave it.
        foreach (var linkedCustomer in linkedCustomers)
        {
            linkedCustomer.LinkStatus = LinkStatus.Linked;
        }
        return customers;
    }
  }
}
