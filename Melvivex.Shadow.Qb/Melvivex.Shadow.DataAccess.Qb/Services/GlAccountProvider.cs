/*
 * Supplies general ledger and credit card accounts for packaging. It queries active QuickBooks
 * accounts and converts them into GlAccount and CreditCardAccount domain types with the static
 * AutoMapper Mapper.
 */
using AutoMapper;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class GlAccountProvider : IGlAccountProvider
    {
        private readonly IAccountRepository _accountRepository;
        private readonly IDefaultDebitAccountProvider _defaultDebitAccountProvider;

        public GlAccountProvider(IAccountRepository accountRepository, IDefaultDebitAccountProvider defaultDebitAccountProvider)
        {
            _accountRepository = accountRepository;
            _defaultDebitAccountProvider = defaultDebitAccountProvider;
        }

        public GlAccount[] GetPackageGlAccounts()
        {
            // This runs before the query so that the default debit account, if it was inactive or
            // missing, is active in time to appear among the active accounts returned.
            _defaultDebitAccountProvider.EnsureAccountIsActive();
            
            return Mapper.Map<GlAccount[]>
            (
                _accountRepository.Find(new AccountQueryCriteria
                {
                    IsActive = true
                })
            );
        }

        /// <summary>
        /// Maps whatever account the default debit account provider returns, with no active filter
        /// applied here.
        /// </summary>
        public GlAccount GetDefaultDebitAccount()
        {
            return Mapper.Map<GlAccount>(_defaultDebitAccountProvider.GetAccount());
        }

        public CreditCardAccount[] GetActivePackageCreditCardAccounts()
        {
            return Mapper.Map<CreditCardAccount[]>
            (
                _accountRepository.Find(new AccountQueryCriteria
                {
                    IsActive = true,
                    AccountTypes = new[] { AccountType.CreditCard }
                })
            );
        }
    }
}
