/*
 * Supplies the bank accounts known to Melvivex. GetEntities fetches the payment accounts from the
 * company info service on every call and converts them to domain BankAccount objects with
 * AutoMapper's static Mapper, so a map from the service's account type must be configured before
 * the first call.
 */
using System.Collections.Generic;
using AutoMapper;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class MelvivexBankAccountProvider : IMelvivexBankAccountProvider
    {
        private readonly ICompanyInfoService _companyInfoService;

        public MelvivexBankAccountProvider(ICompanyInfoService companyInfoService)
        {
            companyInfoService.RequireNotNull("companyInfoService");
            _companyInfoService = companyInfoService;
        }

        public IEnumerable<BankAccount> GetEntities()
        {
            return GetAllBankAccounts();
        }

        private IEnumerable<BankAccount> GetAllBankAccounts()
        {
            // The accounts are read from the Item of the service response.
            var melvivexAccounts = _companyInfoService.ListPaymentAccounts().Item.Accounts;
            return Mapper.Map<IEnumerable<BankAccount>>(melvivexAccounts);
        }
    }
}
