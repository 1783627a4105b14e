/*
 * Loads QuickBooks customers from the repository with default CompanyQueryCriteria and keeps only
 * records whose Sublevel is exactly the string "0". It then maps them to Customer through
 * AutoMapper's static Mapper, which needs a configured map from the repository type.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
  public class QuickBooksCustomerProvider : IPackageEntitiesProvider<Customer>
  {
    private readonly ICustomerRepository _customerRepository;

    public QuickBooksCustomerProvider(ICustomerRepository customerRepository)
    {
      _customerRepository = customerRepository;
    }

    public IEnumerable<Customer> GetEntities()
    {
      return Mapper.Map<IEnumerable<Customer>>(_customerRepository.Find(new CompanyQueryCriteria()).Where(c => c.Sublevel == "0"));
    }
  }
}
