/*
 * Loads every QuickBooks customer, active and inactive, and rebuilds them as top-level customers.
 * Each customer carries a flat list made of itself and its jobs at every depth. The results of two
 * repository queries are combined, records at sublevel "0" become customers, and jobs are found
 * recursively by parent list id. Each job's name is prefixed with its parent's full name.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksCustomerProvider : IQuickBooksCustomerProvider
    {
        private readonly ICustomerRepository _customerRepository;

        public QuickBooksCustomerProvider(ICustomerRepository customerRepository)
        {
            _customerRepository = customerRepository;
        }

        /// <summary>
        ///     Gets all of the QuickBooks Customers
        /// </summary>
        /// <returns>Collection of Customers</returns>
        public IEnumerable<Customer> GetEntities()
        {
            // Active and inactive customers are fetched with separate queries, so that both are
            // returned.
            var activeCustomers = _customerRepository.Find(new CompanyQueryCriteria {IsActive = true});
            var inActiveCustomers = _customerRepository.Find(new CompanyQueryCriteria {IsActive = false});

            return MapCustomerRetsToCustomer(activeCustomers.Union(inActiveCustomers).ToArray());
        }

        private IEnumerable<Customer> MapCustomerRetsToCustomer(CustomerRet[] customerRets)
        {
            var returnList = new List<Customer>();
            // Only top-level records become customers; records at a deeper level appear only
            // inside some customer's Jobs list.
            foreach (var customer in customerRets.Where(x => x.Sublevel == "0"))
            {
                var customerJobs = GetCustomerJobs(customer, customerRets);
                var melvivexCustomer = Mapper.Map<Customer>(customer);
                melvivexCustomer.Jobs = customerJobs;
                returnList.Add(melvivexCustomer);
            }
            return returnList;
        }

        /// <summary>
        /// The list starts with the customer itself, followed by every descendant in depth-first
        /// order. For "Acme" with job "Site" and a sub-job "Phase1", the result is Acme, "Acme :
        /// Site", "Acme : Site : Phase1".
        /// </summary>
        private List<CustomerJob> GetCustomerJobs(CustomerRet customerRet, CustomerRet[] allCustomers)
        {
            var customerJobs = new List<CustomerJob>
            {
                new CustomerJob(customerRet.ListId, customerRet.Name)
            };

            foreach (var customerJob in allCustomers.Where(x => x.ParentRef != null && x.ParentRef.ListId == customerRet.ListId))
            {
                // Renames the record in the shared array before recursing, so grandchildren get
                // the full path as prefix. Each job has one parent, so during one call to
                // GetEntities it is renamed only once.
                customerJob.Name = customerJob.Name.Insert(0, $"{customerRet.Name} : ");
                customerJobs.AddRange(GetCustomerJobs(customerJob, allCustomers));
            }

            return customerJobs;
        }
    }
}
