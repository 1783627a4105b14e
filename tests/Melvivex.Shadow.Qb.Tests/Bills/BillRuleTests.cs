/*
 * Table tests for the two QuickBooks bill validators: BillDownValidator for bills coming down into
 * QuickBooks, and SendBillUpValidator for bills going up. Each case builds one bill and runs
 * ValidateEntityWithAlerts over a one-element array. It then compares bill.IsValid with the
 * expected verdict, and shows AlertMessage when they differ.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Validators;
using Melvivex.Shadow.Domain.Sync.Validators.Bills;
using Xunit;

namespace Melvivex.Shadow.Qb.Tests.Bills
{
    public class BillRuleTests
    {
        /// <summary>
        /// The first row is the valid baseline. Each later row breaks one rule in turn: lines of 90
        /// + 20 = 110 against a total of 120; a first line with no GL account; an unlinked vendor;
        /// a vendor whose linking failed as a duplicate; an invoice number that is too long; and a
        /// ClientReferenceId already set.
        /// </summary>
        [Theory]
        [InlineData("PM-201", 120, 100, "acct", LinkStatus.Linked, null, true)]
        [InlineData("PM-201", 120, 90, "acct", LinkStatus.Linked, null, false)]
        [InlineData("PM-201", 120, 100, null, LinkStatus.Linked, null, false)]
        [InlineData("PM-201", 120, 100, "acct", LinkStatus.Unlinked, null, false)]
        [InlineData("PM-201", 120, 100, "acct", LinkStatus.LinkingFailedDuplicateInQuickBooks, null, false)]
        [InlineData("PM-2010000000000000000", 120, 100, "acct", LinkStatus.Linked, null, false)]
        [InlineData("PM-201", 120, 100, "acct", LinkStatus.Linked, "80000001-1", false)]
        public void A_bill_comes_down_only_in_balance_with_every_line_mapped_for_a_linked_vendor_with_a_number_QuickBooks_holds_and_not_yet_in_QuickBooks(
            string number, int total, int firstLine, string account, LinkStatus vendorLink, string clientReferenceId, bool valid)
        {
            // The second line is always 20 with an account, so only firstLine decides the balance:
            // 100 + 20 matches the total of 120.
            var bill = new Bill
            {
                InvoiceNumber = number,
                TotalAmount = total,
                ClientReferenceId = clientReferenceId,
                Vendor = new Vendor { Name = "Paper Mill Ltd", LinkStatus = vendorLink },
                ExpenseLines = new List<ExpenseLine>
                {
                    new ExpenseLine { Amount = firstLine, GlAccount = account == null ? null : new GlAccount { ListId = account } },
                    new ExpenseLine { Amount = 20, GlAccount = new GlAccount { ListId = "acct" } }
                }
            };

            // Each validator gets its own CurrencyValidator with a fresh Messenger.
            new[] { bill }.ValidateEntityWithAlerts(new BillDownValidator(new CurrencyValidator(new Messenger())));

            // Passing AlertMessage as the assertion text shows the validator's reason whenever a
            // case comes out the wrong way.
            Assert.True(valid == bill.IsValid, bill.AlertMessage);
        }

        /// <summary>
        /// Rows: the valid baseline, an unlinked vendor, a vendor excluded from sync, and a zero
        /// total. The last row has a zero total that still passes because the bill carries the VOID
        /// status. total is a double because attribute arguments cannot be decimal, and it is cast
        /// below.
        /// </summary>
        [Theory]
        [InlineData(LinkStatus.Linked, false, 45.25, null, true)]
        [InlineData(LinkStatus.Unlinked, false, 45.25, null, false)]
        [InlineData(LinkStatus.Linked, true, 45.25, null, false)]
        [InlineData(LinkStatus.Linked, false, 0, null, false)]
        [InlineData(LinkStatus.Linked, false, 0, "VOID", true)]
        public void A_bill_goes_up_only_for_a_linked_vendor_not_excluded_and_with_an_amount_unless_void(LinkStatus vendorLink, bool excluded, double total, string status, bool valid)
        {
            // A null status becomes an empty MelvivexStatuses array rather than null.
            var bill = new Bill
            {
                InvoiceNumber = "B1",
                ClientReferenceId = "1A-1",
                TotalAmount = (decimal)total,
                MelvivexStatuses = status == null ? new string[0] : new[] { status },
                Vendor = new Vendor { Name = "Harbour Timber", LinkStatus = vendorLink, IsSyncExcluded = excluded }
            };

            new[] { bill }.ValidateEntityWithAlerts(new SendBillUpValidator(new CurrencyValidator(new Messenger())));

            Assert.True(valid == bill.IsValid, bill.AlertMessage);
        }
    }
}
