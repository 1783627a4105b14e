/*
 * Creates each given customer in the accounting package through the customer repository, then
 * records a link between the source customer and the new record. The customers are copied to an
 * array and handed to the AddEntities extension along with the logger and a per-customer delegate,
 * which maps, adds, links and updates the source object.
 */
namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
    using System.Collections.Generic;
    using System.Linq;

    using AutoMapper;

    using log4net;

    using Melvivex.Shadow.Domain.Qb.Repositories;
    using Melvivex.Shadow.Domain.Qb.XmlSchema;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Extensions;
    using Melvivex.Shadow.Domain.Sync.Services;
    using Melvivex.Shadow.Domain.Vp.Services;
    using RalveVio.Core;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    public class AddCustomersToAccountingPackageService : IAddEntityService<Customer>
    {
        private readonly IMetaService _metaService;

        private readonly ICustomerRepository _customerRepository;

        private readonly ILog _log;

        /// <summary>
        /// Only logManager is checked, because GetLogger is called on it right here; the other
        /// dependencies are stored as passed.
        /// </summary>
        public AddCustomersToAccountingPackageService(IMetaService metaService, ICustomerRepository customerRepository, ILogManager logManager)
        {
            logManager.RequireNotNull("logManager");

            this._metaService = metaService;
            this._customerRepository = customerRepository;
            this._log = logManager.GetLogger(GetType());
        }

        public void AddEntities(IEnumerable<Customer> source)
        {
            this._log.Info(string.Format("Adding customers: {0}", source.Count()));

            source.ToArray().AddEntities(customer =>
            {
                var customerAdded = Mapper.Map<Customer>(this._customerRepository.Add(Mapper.Map<CustomerAdd>(customer)));
                // LinkCustomer runs before the source customer is changed, so if it throws, that
                // customer keeps its old ClientReferenceId and Jobs.
                this._metaService.LinkCustomer(((Customer)customer).Id.Value, customerAdded.ClientReferenceId);

                customer.ClientReferenceId = customerAdded.ClientReferenceId;
                ((Customer)customer).Jobs = new List<CustomerJob> { new CustomerJob(customerAdded.ClientReferenceId, customerAdded.Name) };
            },
            this._log);
        }
    }
}
