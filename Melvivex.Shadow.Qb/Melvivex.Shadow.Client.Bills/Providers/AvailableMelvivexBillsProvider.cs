/*
 * Finds Melvivex bills that can still be sent down to the accounting package. GetAvailableBills
 * fetches Melvivex bills within the configured age. IsolateUnsyncedBills then removes the bills
 * the accounting package already holds for the vendors involved. Finally, bills without a vendor
 * are dropped.
 */
namespace Melvivex.Shadow.Client.Bills.Providers
{
    using System.Linq;
    using log4net;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    public class AvailableMelvivexBillsProvider : IAvailableMelvivexBillsProvider
    {
        private readonly IDateRangeSettings _dateRangeSettings;
        private readonly IMelvivexBillProvider _melvivexBillProvider;
        private readonly IAccountingPackageBillsProvider _accountingPackageBillsProvider;
        private readonly ILog _log;

        public AvailableMelvivexBillsProvider(IMelvivexBillProvider melvivexBillProvider, IDateRangeSettings dateRangeSettings, IAccountingPackageBillsProvider accountingPackageBillsProvider, ILogManager logManager)
        {
            dateRangeSettings.RequireNotNull(nameof(dateRangeSettings));
            logManager.RequireNotNull(nameof(logManager));
            _log = logManager.GetLogger(GetType());
            _melvivexBillProvider = melvivexBillProvider;
            _accountingPackageBillsProvider = accountingPackageBillsProvider;
            _dateRangeSettings = dateRangeSettings;
        }

        /// <summary>
        /// The vendors array decides both the unlinked-vendor shortcut and which vendors the
        /// accounting package is asked about.
        /// </summary>
        public Bill[] GetAvailableBills(Vendor[] vendors)
        {
            vendors.RequireNotNull(nameof(vendors));

            var melvivexBills = _melvivexBillProvider.GetBills(_dateRangeSettings.MaxBillAgeDays).ToArray();

            _log.Info($"{Bills.Properties.Resources.BillsDownWorfklowLogHeader} getting Melvivex bills returned {melvivexBills.Length} bills");
            var availableBills = IsolateUnsyncedBills(melvivexBills, vendors);

            _log.Info($"{Bills.Properties.Resources.BillsDownWorfklowLogHeader} after filtering {availableBills.Length} available to sync");

            // An empty result is returned as is; otherwise bills with a null Vendor are removed
            // here, so they are counted in the log line above but never returned.
            return availableBills.Any() ? availableBills.Where(x=>x.Vendor != null).ToArray() : availableBills;
        }
        

        private Bill[] IsolateUnsyncedBills(Bill[] melvivexBills, Vendor[] vendors)
        {
            vendors.RequireNotNull(nameof(vendors));
            melvivexBills.RequireNotNull(nameof(melvivexBills));

            // If no vendor has a client reference id, the accounting package is not queried; an
            // empty vendors array also takes this path because All is true on empty input.
            if (AllVendorsAreUnlinked(vendors))
            {
                _log.Info($"{Bills.Properties.Resources.BillsDownWorfklowLogHeader} all vendors are unlinked, don't bother querying accounting package to filter");
                return melvivexBills;
            }

            // Only vendors whose Id appears on at least one Melvivex bill are passed, narrowing
            // the accounting query.
            var accountingPackageBills = _accountingPackageBillsProvider.GetBills(_dateRangeSettings.MaxBillAgeDays, vendors.Where(v => melvivexBills.Any(b => b.Vendor?.Id == v.Id))).ToArray();

            _log.Info($"{Bills.Properties.Resources.BillsDownWorfklowLogHeader} accounting package returns {accountingPackageBills.Length} bils");

            if (!accountingPackageBills.Any()) return melvivexBills;

            // A Melvivex bill is kept unless it Equals some accounting package bill, so
            // Bill.Equals decides what counts as already synced; the check scans every pair.
            return melvivexBills.Where(melvivexBill => !accountingPackageBills.Any(accountingPackageBill => melvivexBill.Equals(accountingPackageBill))).ToArray();
        }

        private static bool AllVendorsAreUnlinked(Vendor[] vendors)
        {
            return vendors.All(x => string.IsNullOrWhiteSpace(x.ClientReferenceId));
        }
    }
}
