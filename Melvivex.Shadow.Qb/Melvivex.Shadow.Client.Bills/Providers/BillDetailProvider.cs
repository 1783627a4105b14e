/*
 * Fills in downloaded bills with their vendor, their detail lines and an item or GL account for
 * each expense line. AssignDetailsToBills walks the bills in order. For each, AssignBillDetails
 * swaps in the matching vendor, loads the bill's details, then classifies each expense line in
 * three tiers: a saved distribution for the vendor and item number, then an exact case-insensitive
 * name match against items and accounts, then the default debit account. Any failure is wrapped,
 * logged, sent to telemetry and rethrown, which stops processing of the remaining bills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.Bills.Extensions;
using Melvivex.Shadow.Client.Bills.Properties;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Strategies;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Bills.Providers
{
    public class BillDetailProvider : IBillDetailProvider
    {
        private readonly IGlAccountSelectionStrategy _glAccountSelectionStrategy;
        private readonly IMelvivexBillProvider _melvivexBillProvider;
        private readonly ISavedSelectionService _savedSelectionService;
        private readonly IUserSettings _userSettings;
        private readonly log4net.ILog _log;

        public BillDetailProvider(IGlAccountSelectionStrategy glAccountSelectionStrategy,
                                     IMelvivexBillProvider melvivexBillProvider,
                                     ISavedSelectionService savedSelectionService,
                                     IUserSettings  userSettings,
                                     ILogManager logManager)
        {
            // Only logManager is checked, because it is used right away to build the logger; the
            // other dependencies are stored as passed.
            logManager.RequireNotNull("logManager");

            _glAccountSelectionStrategy = glAccountSelectionStrategy;
            _melvivexBillProvider = melvivexBillProvider;
            _savedSelectionService = savedSelectionService;
            _userSettings = userSettings;

            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        /// Bills before a failing bill keep the details already assigned to them, because the
        /// rethrow ends the loop.
        /// </summary>
        public void AssignDetailsToBills(Bill[] bills, Vendor[] vendors, PackageItem[] items, GlAccount[] accounts)
        {
            bills.RequireNotNull("bills");
            vendors.RequireNotNull("vendors");
            items.RequireNotNull("items");
            accounts.RequireNotNull("accounts");

            foreach (var bill in bills)
            {
                try
                {
                    AssignBillDetails(bill, vendors, items, accounts);
                }
                catch (Exception ex)
                {
                    // Wrapping gives callers a bill-level exception type while keeping the
                    // original as the inner exception.
                    var newException = new AssignDetailsToBillException(ex.Message, ex);
                    _log.Error(String.Format("{0} Exception thrown getting details for bill {1}, Ex: {2}", Resources.BillsDownWorfklowLogHeader, bill.InvoiceNumber, newException));

                    newException.LogException(bill, TelemetrySyncDirection.Down);

                    throw newException;
                }
            }
        }

        private void AssignBillDetails(Bill bill, Vendor[] vendors, PackageItem[] items, GlAccount[] accounts)
        {
            bill.RequireNotNull("bill");

            _log.Info(String.Format("{0} getting details for bill {1}", Resources.BillsDownWorfklowLogHeader, bill.InvoiceNumber));

            vendors.RequireNotNull("vendors");
            items.RequireNotNull("items");
            accounts.RequireNotNull("accounts");

            // bill.Vendor must already be set on entry, since its Id is read here. If no vendor in
            // the list has that Id, bill.Vendor becomes null and the bill is returned without
            // details.
            bill.Vendor = vendors.FirstOrDefault(v => v.Id == bill.Vendor.Id);

            if (bill.Vendor == null)
                return;

            // This call comes before the loop, which reads bill.ExpenseLines.
            _melvivexBillProvider.GetBillDetails(bill);

            foreach (var expenseLine in bill.ExpenseLines)
            {
                try
                {
                    // ToList builds a new list for each line, so a default account appended by
                    // GetDefaultDebitAccount while handling one line is not carried into the next.
                    MatchExpenseLineToPackageEntity(bill, expenseLine, items, accounts.ToList());
                }
                catch (Exception ex)
                {
                    var newException = new MatchExpenseLineToPackageException(ex.Message, ex);
                    _log.Error(String.Format("{0} Exception thrown while processing expense line {1} for bill {2}, Ex: {3}", 
                                                Resources.BillsDownWorfklowLogHeader, 
                                                expenseLine.Amount,
                                                bill.InvoiceNumber,
                                                newException));

                    newException.LogException(expenseLine, TelemetrySyncDirection.Down);

                    throw newException;
                }

            }

            _log.Info(String.Format("{0} combining unclassified expense lines for {1}", Resources.BillsDownWorfklowLogHeader, bill.InvoiceNumber));
            // This also passes a fresh copy of the accounts, so the default account is resolved
            // here independently of the per-line lookups.
            bill.CombineUnclassifiedExpenseLines(GetDefaultDebitAccount(accounts.ToList(), bill));
        }

        private void MatchExpenseLineToPackageEntity(Bill bill, ExpenseLine expenseLine, PackageItem[] items, List<GlAccount> accounts)
        {
            _log.Info(String.Format("{0} finding expense line for bill {1}", Resources.BillsDownWorfklowLogHeader, bill.InvoiceNumber));

            // SingleOrDefault throws if more than one saved distribution has the same vendor and
            // item number. That exception surfaces through the caller's wrapper. The lookup also
            // runs when ItemNumber is null, but its result is then ignored.
            var matchedSelection =
                _savedSelectionService.GetSavedDistributions().SingleOrDefault(x => x.TradingPartnerId == bill.Vendor.Id &&
                                                                                 x.ItemNumber == expenseLine.ItemNumber);

            if (expenseLine.ItemNumber != null)
            {
                // A saved distribution whose line type is neither Expense nor Item leaves the line
                // unmatched. So does one whose AccountingPackageId is not found. In both cases the
                // line falls through to name matching.
                if (IsSaved(matchedSelection))
                {
                    if (matchedSelection.LineType == LineTypeEnum.Expense)
                        AssignSavedAccount(expenseLine, matchedSelection, accounts.ToArray());
                    else if (matchedSelection.LineType == LineTypeEnum.Item)
                        AssignSavedItem(expenseLine, matchedSelection, items);
                }

                if (MatchingFailed(expenseLine))
                {
                    _log.Info(String.Format("{0} did not find saved distribution for line, trying exact name match", Resources.BillsDownWorfklowLogHeader));

                    // Both sides are lowercased before comparing. SingleOrDefault throws if two
                    // items, or two accounts, share the name ignoring case.
                    var matchedItem = items.SingleOrDefault(x => x.Name.ToLower() == expenseLine.ItemNumber.ToLower());
                    var matchedAccount = accounts.SingleOrDefault(x => x.Name.ToLower() == expenseLine.ItemNumber.ToLower());

                    // If an item and an account both carry the name, the match is ambiguous,
                    // nothing is assigned, and the line falls to the default account.
                    if (ThereIsExactlyOneMatchedItemOrAccount(matchedItem, matchedAccount))
                        AssignMatchedItemOrAccountId(expenseLine, matchedItem, matchedAccount);
                }
            }

            // This also catches lines with no ItemNumber, which skip both earlier tiers.
            if (MatchingFailed(expenseLine))
            {
                _log.Info(String.Format("{0} did not find exact name match for line, using default account", Resources.BillsDownWorfklowLogHeader));

                expenseLine.GlAccount = GetDefaultDebitAccount(accounts, bill);
            }
        }

        /// <summary>
        /// The result is the list's own instance with the default account's ListId. For example,
        /// with ListIds {A, B}, a default of B returns the list's B object. A default of C is first
        /// appended and then returned.
        /// </summary>
        private GlAccount GetDefaultDebitAccount(List<GlAccount> accounts, Bill bill)
        {
            var defaultAccount = _glAccountSelectionStrategy.GetDefaultDebitAccount(bill.Vendor, _userSettings.MaxVendorGlInvoicedDays);

            if (DefaultAccountWasAddedToPackage(accounts, defaultAccount))
                accounts.Add(defaultAccount);

            return accounts.SingleOrDefault(x => x.ListId == defaultAccount.ListId);
        }

        /// <summary>
        /// Returns true when no account in the list has the default account's ListId.
        /// </summary>
        private static bool DefaultAccountWasAddedToPackage(List<GlAccount> accounts, GlAccount defaultAccount)
        {
            return accounts.All(x => x.ListId != defaultAccount.ListId);
        }

        private static bool MatchingFailed(ExpenseLine expenseLine)
        {
            return expenseLine.GlAccount == null && expenseLine.PackageItem == null;
        }

        private static bool IsSaved(SavedDistribution matchedSelection)
        {
            return matchedSelection != null;
        }

        /// <summary>
        /// Exclusive or: true when only the item or only the account is non-null, and false when
        /// both or neither are.
        /// </summary>
        private bool ThereIsExactlyOneMatchedItemOrAccount(PackageItem item, GlAccount account)
        {
            return (item != null || account != null) &&
                (item == null || account == null);
        }

        private void AssignSavedItem(ExpenseLine expenseLine, SavedDistribution savedDistribution, PackageItem[] items)
        {
            expenseLine.PackageItem = items.FirstOrDefault(x => x.ClientReferenceId == savedDistribution.AccountingPackageId);
            // The flag is set regardless of whether FirstOrDefault found an item.
            expenseLine.RememberDistribution = true;
        }

        private void AssignSavedAccount(ExpenseLine expenseLine, SavedDistribution savedDistribution, GlAccount[] accounts)
        {
            expenseLine.GlAccount = accounts.FirstOrDefault(x => x.ListId == savedDistribution.AccountingPackageId);
            expenseLine.RememberDistribution = true;
        }

        private void AssignMatchedItemOrAccountId(ExpenseLine expenseLine, PackageItem item, GlAccount account)
        {
            // The caller guarantees that exactly one of the two is non-null, so only one property
            // is ever set here.
            if (item != null) expenseLine.PackageItem = item;
            else expenseLine.GlAccount = account;
        }
    }
}
