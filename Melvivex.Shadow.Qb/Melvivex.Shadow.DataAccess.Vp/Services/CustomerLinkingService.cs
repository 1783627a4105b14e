/*
 * Links a Melvivex customer to a package customer. The meta service records a link from the
 * customer's Id to the assigned customer's ClientReferenceId. That same reference is then copied
 * onto the customer object, and the customer's job list is filled from the assigned customer.
 * LinkEntity checks its arguments and hands off to the private steps, which run in order.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class CustomerLinkingService : IMelvivexCustomerLinkingService
    {
        private readonly IMetaService _metaService;

        public CustomerLinkingService(IMetaService metaService)
        {
            metaService.RequireNotNull("metaService");
            _metaService = metaService;
        }

        public void LinkEntity(Customer unlinkedEntity, Customer assignedEntity)
        {
            assignedEntity.RequireNotNull("assignedEntity");
            unlinkedEntity.RequireNotNull("unlinkedEntity");
            unlinkedEntity.Id.EnsureNotNull("melvivexVendor.Id");

            LinkCustomerAsync(unlinkedEntity, assignedEntity);
        }

        /// <summary>
        /// The remote link is made before the in-memory reference and jobs change, so if
        /// LinkCustomer throws, the local customer is left as it was.
        /// </summary>
        private void LinkCustomerAsync(Customer melvivexCustomer, Customer packageCustomer)
        {
            packageCustomer.RequireNotNull("packageCustomer");
            melvivexCustomer.RequireNotNull("melvivexCustomer");
            melvivexCustomer.Id.EnsureNotNull("melvivexVendor.Id");

            _metaService.LinkCustomer(melvivexCustomer.Id.Value, packageCustomer.ClientReferenceId);
            melvivexCustomer.ClientReferenceId = packageCustomer.ClientReferenceId;

            LinkCustomerJobs(melvivexCustomer, packageCustomer);
        }

        /// <summary>
        /// When the package customer has no jobs (null or empty), a single job is built from its
        /// reference and name, so the linked customer always ends up with at least one job.
        /// Otherwise the package list itself is assigned and shared by both customers.
        /// </summary>
        private static void LinkCustomerJobs(Customer melvivexCustomer, Customer packageCustomer)
        {
            var packageCustomerJobs = packageCustomer.Jobs;
            if (packageCustomerJobs == null || !packageCustomerJobs.Any())
            {
                melvivexCustomer.Jobs = new List<CustomerJob>()
                    {
                        new CustomerJob(packageCustomer.ClientReferenceId, packageCustomer.Name)
                    };
            }
            else
            {
                melvivexCustomer.Jobs = packageCustomerJobs;
            }
        }
    }
}
