/*
 * Creates customers in QuickBooks one at a time and links each new QuickBooks record back to the
 * source customer, recording a link status on the source. Each customer is mapped to a CustomerAdd
 * and sent through the data context's customer repository. The returned record is mapped back and
 * passed to the linking service. A QuickBooksException for one customer is logged and becomes a
 * failed link status, so the remaining customers are still processed; a duplicate is recognized
 * from the message text.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using log4net;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;
using CodeContracts = RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksCustomerPersister : IQuickBooksCustomerPersister
    {
        private readonly IMelvivexCustomerLinkingService _customerLinkingService;
        private readonly ICustomerRepository _customerRepository;
        private readonly ILog _log;

        public QuickBooksCustomerPersister(
            IQbDataContext dataContext,
            IMelvivexCustomerLinkingService customerLinkingService,
            ILogManager logManager)
        {
            _customerLinkingService = customerLinkingService;
            CodeContracts.CodeContractExtensions.RequireNotNull(logManager, "logManager");
            CodeContracts.CodeContractExtensions.RequireNotNull(dataContext, "dataContext");

            _customerRepository = dataContext.Customers;
            _log = logManager.GetLogger(GetType());
        }

        public void AddEntities(IEnumerable<Customer> source)
        {
            CodeContracts.CodeContractExtensions.RequireNotNull(source, "source");

            var addedCustomerPairs = new List<Customer>();

            source.ToArray().AddEntities(customer =>
            {
                try
                {
                    var addedCustomer = AddCustomer((Customer)customer);
                    addedCustomerPairs.Add(addedCustomer);
                }
                catch (QuickBooksException ex)
                {
                    _log.Error(ex);
                    // A message containing the duplicate error string marks the customer
                    // LinkingFailedDuplicateInQuickBooks; any other QuickBooks error marks it
                    // LinkingFailed.
                    customer.LinkStatus = ex.Message.Contains(ErrorStrings.DuplicateErrorString)
                    ? LinkStatus.LinkingFailedDuplicateInQuickBooks
                    : LinkStatus.LinkingFailed;

                    addedCustomerPairs.Add((Customer)customer);
                }
            }, _log);
        }

        /// <summary>
        /// The status becomes Linked only after both the repository add and LinkEntity return. An
        /// exception from either step leaves the status as it was before this call.
        /// </summary>
        private Customer AddCustomer(Customer melvivexCustomer)
        {
            CodeContracts.CodeContractExtensions.RequireNotNull(melvivexCustomer, "melvivexCustomer");

            var qbCustomerAdd = Mapper.Map<CustomerAdd>(melvivexCustomer);

            var qbCustomerRet = _customerRepository.Add(qbCustomerAdd);
            var melvivexAddedCustomer = Mapper.Map<Customer>(qbCustomerRet);

            _customerLinkingService.LinkEntity(melvivexCustomer, melvivexAddedCustomer);
            melvivexCustomer.LinkStatus = LinkStatus.Linked;

            return melvivexAddedCustomer;
        }

    }
}
