/*
 * Reads and writes QuickBooks accounts through a shared IQbSession, and also exposes bank accounts
 * as domain BankAccount entities. Each method turns its input into one QuickBooks request object,
 * sends it with ExecuteRequest, and unwraps the first or only response item. Query filters are
 * built as two parallel arrays, one of values and one of element names. Add and Modify throw
 * QuickBooksException when the response severity is "Error". GetEntities reuses Find with a
 * bank-only filter.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    /// <summary>
    /// An <see cref="IAccountRepository"/> that uses QuickBooks for persistence.
    /// </summary>
    public class AccountRepository : IAccountRepository, IQuickBooksBankAccountProvider, IEntitiesProvider<BankAccount>
    {
        /// <summary>
        /// Find compares the response status code against this value and throws
        /// AccountingPackagePermissionsException on a match instead of returning a response.
        /// </summary>
        private const int QuickBooksPermissionsErrorCode = 3260;

        private readonly IQbSession _session;

        /// <summary>
        /// Initializes a new instance of the AccountRepository class.
        /// </summary>
        public AccountRepository(IQbSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Finds accounts.
        /// </summary>
        /// <param name="criteria">The criteria to use for the query.</param>
        /// <returns>The response.</returns>
        public QueryResponse<AccountRet> Find(AccountQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");

            // Items holds filter values and itemsNames tags each one at the same index, so every
            // branch below adds to both lists together. Example: IsActive true with AccountTypes
            // Bank and Income gives items [ActiveOnly, Bank, Income] and names [ActiveStatus,
            // AccountType, AccountType].
            var items = new List<object>();
            var itemsNames = new List<AccountQueryItemsType>();

            if (criteria.IsActive != null)
            {
                items.Add(criteria.IsActive.Value ? ActiveStatus.ActiveOnly : ActiveStatus.InactiveOnly);
                itemsNames.Add(AccountQueryItemsType.ActiveStatus);
            }

            if (criteria.AccountTypes != null)
            {
                // Each account type becomes its own entry tagged AccountType, and an empty list
                // adds nothing.
                foreach (var accountType in criteria.AccountTypes)
                {
                    items.Add(accountType);
                    itemsNames.Add(AccountQueryItemsType.AccountType);
                }
            }

            if (criteria.FromModifiedDate != null)
            {
                items.Add(criteria.FromModifiedDate.Value.ToQuickBooksDateTimeFormat());
                itemsNames.Add(AccountQueryItemsType.FromModifiedDate);
            }

            // A null or empty name leaves the query without a FullName filter.
            if (!string.IsNullOrEmpty(criteria.AccountName))
            {
                items.Add(criteria.AccountName);
                itemsNames.Add(AccountQueryItemsType.FullName);
            }

            var request = new AccountQueryRqType()
            {
                RequestId = "0",
                Items = items.ToArray(),
                ItemsElementName = itemsNames.ToArray()
            };

            var results = _session.ExecuteRequest(request);

            // Only the first response item is read. If it is not an AccountQueryRsType, the method
            // returns null rather than throwing.
            var response = results.Items[0] as AccountQueryRsType;
            if (response != null)
            {
                if (response.StatusCode == QuickBooksPermissionsErrorCode)
                {
                    throw new AccountingPackagePermissionsException();
                }

                // A null AccountRet array is replaced by an empty one, so callers can enumerate
                // the items without a null check.
                return new QueryResponse<AccountRet>(
                    responseStatus: new ResponseStatus(response),
                    items: response.AccountRet ?? new AccountRet[0]);
            }

            return null;
        }

        /// <summary>
        /// Add an account.
        /// </summary>
        /// <param name="account">The account to add.</param>
        /// <returns>The result of the request.</returns>
        public AccountRet Add(AccountAdd account)
        {
            account.RequireNotNull("account");

            var request = new AccountAddRqType()
            {
                RequestId = "0",
                AccountAdd = account
            };

            // Single throws unless exactly one response item comes back. The as-cast gives null
            // for any other response type, which EnsureNotNull then rejects.
            var result = _session.ExecuteRequest(request).Items.Single() as AccountAddRsType;
            result.EnsureNotNull("result");

            // Only severity "Error" throws. Any other severity returns the account from the
            // response.
            if (result.StatusSeverity == "Error")
            {
                throw new QuickBooksException(result.StatusMessage);
            }

            return result.AccountRet;
        }

        /// <summary>
        /// Modify an account.
        /// </summary>
        /// <param name="account">The account to modify.</param>
        /// <returns>The result of the request.</returns>
        public AccountRet Modify(AccountMod account)
        {
            account.RequireNotNull("account");

            var request = new AccountModRqType()
            {
                RequestId = "0",
                AccountMod = account
            };

            // Handled the same way as in Add: exactly one item of the modify response type is
            // required, and error severity throws.
            var result = _session.ExecuteRequest(request).Items.Single() as AccountModRsType;
            result.EnsureNotNull("result");

            if (result.StatusSeverity == "Error")
            {
                throw new QuickBooksException(result.StatusMessage);
            }

            return result.AccountRet;
        }

        public IEnumerable<BankAccount> GetEntities()
        {
            // Queries accounts of type Bank only, with no other filter, and maps the whole query
            // response to BankAccount entities through the static AutoMapper Mapper.
            return Mapper.Map<IEnumerable<BankAccount>>(
                Find(new AccountQueryCriteria
                         {
                             AccountTypes = new []{AccountType.Bank}
                         }));
        }
    }
}
