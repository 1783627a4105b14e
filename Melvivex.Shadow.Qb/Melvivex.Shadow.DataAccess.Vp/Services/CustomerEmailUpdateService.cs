/*
 * Applies new email addresses to existing customers. It fetches the full customer list from the
 * company info service. Each customer whose Id is a key in the given map has its contact email
 * replaced and is written back through the meta service, with one update call per matched
 * customer.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class CustomerEmailUpdateService : ICustomerEmailUpdateService
    {
        private readonly IMetaService _metaService;
        private readonly ICompanyInfoService _companyInfoService;

        public CustomerEmailUpdateService(IMetaService metaService, ICompanyInfoService companyInfoService)
        {
            metaService.RequireNotNull("metaService");
            companyInfoService.RequireNotNull("companyInfoService");

            _metaService = metaService;
            _companyInfoService = companyInfoService;
        }

        /// <summary>
        /// Map keys that match no listed customer are ignored, and an empty map makes no update
        /// calls.
        /// </summary>
        public void UpdateEmails(Dictionary<Guid, string> idEmails)
        {
            idEmails.RequireNotNull("idEmails");

            var customers = _companyInfoService.ListCustomers();

            foreach (var customer in customers)
            {
                if (idEmails.ContainsKey(customer.Id.Value))
                {
                    customer.Contact.Email = idEmails[customer.Id.Value];
                    _metaService.UpdateCustomer(customer);
                }
            }
        }
    }
}
