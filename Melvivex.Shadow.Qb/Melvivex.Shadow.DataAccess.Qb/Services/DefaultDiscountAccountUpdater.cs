/*
 * Renames the two discount accounts from their older names to the current early pay discount
 * names. Each old name is looked up separately, and only an account that is found gets modified,
 * so when neither old name exists the call changes nothing.
 */
using System.Linq;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class DefaultDiscountAccountUpdater : IDefaultDiscountAccountUpdater
    {
        private readonly IAccountRepository _accountRepository;

        private const string DiscountExpenseNameVersionOne = "Discount Expense - VPX";
        private const string DiscountIncomeNameVersionOne = "Discounts Taken - VPX";

        private const string CurrentExpenseName = "VP Early Pay Discount Expense";
        private const string CurrentIncomeName = "VP Early Pay Discount Income";

        public DefaultDiscountAccountUpdater(IAccountRepository accountRepository)
        {
            _accountRepository = accountRepository;
        }

        public void UpdateDiscountAccountNames()
        {
            // FirstOrDefault takes the first match if the name is found more than once, and gives
            // null if it is absent.
            AccountRet discountExpenseAccount = _accountRepository.Find(new AccountQueryCriteria { AccountName = DiscountExpenseNameVersionOne }).FirstOrDefault();

            AccountRet discountIncomeAccount = _accountRepository.Find(new AccountQueryCriteria { AccountName = DiscountIncomeNameVersionOne }).FirstOrDefault();

            if (discountExpenseAccount != null)
            {
                // Only Name changes here. ListID identifies the account, and EditSequence carries
                // the value QuickBooks last returned, which QuickBooks checks before it accepts a
                // modify.
                _accountRepository.Modify(new AccountMod
                {
                    ListID = discountExpenseAccount.ListId,
                    Name = CurrentExpenseName,
                    EditSequence = discountExpenseAccount.EditSequence
                });
            }

            if (discountIncomeAccount != null)
            {
                _accountRepository.Modify(new AccountMod
                {
                    ListID = discountIncomeAccount.ListId,
                    Name = CurrentIncomeName,
                    EditSequence = discountIncomeAccount.EditSequence
                });
            }
        }
    }
}
