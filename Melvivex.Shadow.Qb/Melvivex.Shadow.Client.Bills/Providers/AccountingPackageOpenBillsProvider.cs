/*
 * Loads open unpaid QuickBooks bills within the user's maximum bill age and tries to link each
 * bill's vendor to a Melvivex vendor by client reference id. The vendor list is fetched once,
 * bills are changed in place, and the same sequence is returned.
 */
namespace Melvivex.Shadow.Client.Bills.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Melvivex.Shadow.Client.Integration.Bus;
    using Melvivex.Shadow.Client.Integration.Telemetry;
    using Melvivex.Shadow.Client.StringResources.Extensions;
    using Melvivex.Shadow.Client.StringResources.Properties;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
    using Melvivex.Shadow.Domain.Sync.Services;

    public class AccountingPackageOpenBillsProvider:IAccountingPackageOpenBillsProvider
    {
        private readonly IQuickBooksOpenBillsProvider _openBillsProvider;
        private readonly IMelvivexVendorProvider _vendorProvider;
        private readonly IUserSettings _userSettings;

        public AccountingPackageOpenBillsProvider(IQuickBooksOpenBillsProvider openBillsProvider, IMelvivexVendorProvider vendorProvider, IUserSettings userSettings)
        {
            _openBillsProvider = openBillsProvider;
            _vendorProvider = vendorProvider;
            _userSettings = userSettings;
        }

        public IEnumerable<Bill> GetOpenUnpaidBills()
        {
            var openBills = _openBillsProvider.GetOpenUnpaidBills(_userSettings.MaxBillAgeDays);
            // Materialised once so the vendor provider is called a single time, not once per bill.
            var vendors = _vendorProvider.GetAllVendors().ToArray();

            foreach (var bill in openBills)
            {
                // Matching is by ClientReferenceId only; zero matches leaves the bill as it came.
                var vendorMatches = vendors.Where(v => v.ClientReferenceId == bill.Vendor.ClientReferenceId).ToList();

                if (vendorMatches.Count > 1)
                {
                    // The exception is handed to LogException, not thrown, so the loop moves on to
                    // the next bill.
                    new MultipleMelvivexVendorMatchesForBillException($"Vendor IDs: {vendorMatches.Select(x => x.Id.ToString()).CombineWithCommas()}").LogException<Exception, ITelemeterizable>(bill, TelemetrySyncDirection.AccountingPackageToMelvivex);
                    bill.AlertMessage = PublicResources.MultipleVendorMatchesAlertMessage;
                }

                // Only a single match links the vendor; with two or more the bill keeps its alert
                // and stays unlinked.
                if (vendorMatches.Count == 1)
                {
                    // A match without an Id cannot supply one, so the bill is left unchanged.
                    if (vendorMatches.First().Id.HasValue)
                    {
                        bill.Vendor.Id = vendorMatches.First().Id;
                        bill.Vendor.LinkStatus = LinkStatus.Linked;
                    }
                }
            }

            return openBills;
        }
    }
}
