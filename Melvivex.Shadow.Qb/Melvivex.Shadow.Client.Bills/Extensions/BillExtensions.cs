using System.Linq;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Bills.Extensions {
    public static class BillExtensions {
        public static void CombineUnclassifiedExpenseLines(this Bill bill, GlAccount unclassifiedAccount) {
            bill.RequireNotNull(nameof(bill));
            unclassifiedAccount.RequireNotNull(nameof(unclassifiedAccount));

            // Lines match by GL account name, not by reference; lines without an account never
            // match.
            var unclassifiedExpenseLines = (bill.ExpenseLines ?? Enumerable.Empty<ExpenseLine>().ToList()).Where(x => x.GlAccount?.Name == unclassifiedAccount.Name);
            // With fewer than two matching lines there is nothing to merge, so the bill stays
            // unchanged.
            if (unclassifiedExpenseLines.Count() < 2)
                return;

            // Empty item numbers are skipped after the first; a leading empty one leaves ", " that
            // TrimStart removes, e.g. "", "A7", "B2" gives "A7, B2".
            var itemNumber = unclassifiedExpenseLines.Select(x => x.ItemNumber).Aggregate((a, b) => string.IsNullOrEmpty(b) ? a : $"{a}, {b}")?.TrimStart(',', ' ').TruncateWithEllipsis(20);
            var amount = unclassifiedExpenseLines.Select(x => x.Amount).Aggregate((a, b) => a + b);

            // The query is lazy, so both aggregates run before the matching lines are removed
            // here.
            bill.ExpenseLines.RemoveAll(x => x.GlAccount?.Name == unclassifiedAccount.Name);
            bill.ExpenseLines.Add(new ExpenseLine {
                Amount = amount,
                GlAccount = unclassifiedAccount,
                ItemNumber = itemNumber,
                Condensed = true,
                RememberDistribution = false
            });
        }
    }
}
