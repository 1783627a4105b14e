/*
 * Marks each local bank account as Linked when a QuickBooks bank account has the same
 * ClientReferenceId, then returns the local accounts as a Passed result. Both providers are read
 * once per call. Accounts without a match keep the LinkStatus they arrived with.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Payments.Controllers;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
    public class AutoSyncPairBankAccountsStrategy : IPairedBankAccountsController
    {
        private readonly IMelvivexBankAccountProvider _melvivexBankAccountProvider;
        private readonly IQuickBooksBankAccountProvider _quickBooksBankAccountProvider;

        public AutoSyncPairBankAccountsStrategy(IMelvivexBankAccountProvider melvivexBankAccountProvider, IQuickBooksBankAccountProvider quickBooksBankAccountProvider)
        {
            _melvivexBankAccountProvider = melvivexBankAccountProvider;
            _quickBooksBankAccountProvider = quickBooksBankAccountProvider;
        }

        public Task<WorkflowResult<BankAccount[]>> GetPairedBankAccountsAsync()
        {
            var melvivexBankAccounts  = _melvivexBankAccountProvider.GetEntities().ToArray();
            var quickBooksBankAccounts = _quickBooksBankAccountProvider.GetEntities().ToArray();

            foreach (var melvivexBankAccount in melvivexBankAccounts)
            {
                // Each check scans the whole QuickBooks array, so the work grows with the product
                // of the two counts. With 50 local and 40 QuickBooks accounts, that is up to 2,000
                // comparisons.
                if (quickBooksBankAccounts.Any(x => x.ClientReferenceId == melvivexBankAccount.ClientReferenceId))
                {
                    melvivexBankAccount.LinkStatus = LinkStatus.Linked;
                }
            }

            // The matching is already finished synchronously at this point, so Task.Run only wraps
            // the finished array. The status is Passed whatever the match count.
            return Task.Run(() => new WorkflowResult<BankAccount[]>(WorkflowStatus.Passed, melvivexBankAccounts));
        }
    }
}
