/*
 * Adds customers to Melvivex one at a time. Each customer is mapped to a MelvivexCustomer and sent
 * through the meta service. The Id that comes back is written onto the original object along with
 * a linked status. The loop runs through the AddEntities extension, which is also given the
 * logger.
 */
using System.Collections.Generic;
using System.Linq;
using log4net;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.Services;
using AutoMapper;
using Melvivex.Shadow.Domain.Vp.DataModel;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class MelvivexCustomerPersister : IMelvivexCustomerPersister
    {
        private readonly IMetaService _metaService;
        private readonly ILog _log;

        public MelvivexCustomerPersister(IMetaService metaService, ILogManager logManager)
        {
            _metaService = metaService;
            logManager.RequireNotNull("logManager");
            _log = logManager.GetLogger(GetType());
        }

        public void AddEntities(IEnumerable<Customer> source)
        {
            source.RequireNotNull("source");

            // Count() enumerates the source once for the log line, and ToArray enumerates it a
            // second time for the loop.
            _log.Info(string.Format("AddEntities count : {0}", source.Count()));

            var addedEntities = new List<Customer>();
            source.ToArray().AddEntities(customer => 
            {
                var linkedCustomer = AddCustomer((Customer)customer);
                addedEntities.Add(linkedCustomer);
            }, _log);

        }

        /// <summary>
        /// The customer passed in is changed in place and returned: its Id becomes the one the meta
        /// service assigned.
        /// </summary>
        private Customer AddCustomer(Customer customer)
        {
            var melvivexCustomer = _metaService.AddCustomer(Mapper.Map<MelvivexCustomer>(customer));
            customer.Id = melvivexCustomer.Id;
            // Added with its QuickBooks reference, the customer is linked from now on.
            customer.LinkStatus = LinkStatus.Linked;
            return customer;
        }
    }
}
