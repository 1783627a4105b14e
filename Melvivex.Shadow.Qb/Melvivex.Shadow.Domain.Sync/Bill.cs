/*
 * A bill from a vendor that tracks totals, balances, expense lines and applied credit memos, and
 * takes its type from the sign of TotalAmount. AddLinesForHeaderLevelCharges turns header amounts
 * into expense lines. When lines already exist it adds a shipping line and, if needed, a balancing
 * line. When no lines exist it adds one line for the whole total. Equals, GetHashCode and
 * CompareTo all rest on invoice number, bill type and vendor Id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
using Melvivex.Shadow.Client.StringResources.Properties;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Domain.Sync
{
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
    public class Bill : DocumentBase, ICreditDocument, ITelemeterizable, IComparable
    {
        private List<ExpenseLine> _expenseLines;

        public Bill()
        {
            _expenseLines = new List<ExpenseLine>();
            // IsValid comes from EntityBase and starts true for every new bill.
            IsValid = true;
        }

        public string InvoiceNumber { get; set; }
        public Vendor Vendor { get; set; } = new Vendor();
        public decimal TotalAmount { get; set; }
        public decimal BalanceDue { get; set; }
        public DateTime DueDate { get; set; }
        public IEnumerable<string> MelvivexStatuses { get; set; } = Enumerable.Empty<string>();

        /// <summary>
        /// A bill counts as void when any status upper-cases to VOID, or when Description contains
        /// the void memo resource text; a null Description is treated as empty.
        /// </summary>
        public bool IsVoid =>
            MelvivexStatuses.Any(x => x.ToUpper() == "VOID") ||
            (Description ?? string.Empty).Contains(PublicResources.QuickBooksVoidMemo);

        public string Description { get; set; }

        public List<ExpenseLine> ExpenseLines
        {
            get { return _expenseLines; }
            // The setter copies the given sequence into a new list, so later changes to the
            // caller's collection do not reach this bill.
            set { _expenseLines = new List<ExpenseLine>(value); }
        }

        public void AddExpenseLine(ExpenseLine expenseLine)
        {
            _expenseLines.Add(expenseLine);
        }

        public string Terms { get; set; }
        public bool HasIneligibleTransactions { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public decimal Subtotal { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal ShippingAmount { get; set; }
        public decimal Charges { get; set; }
        public decimal TradeDiscountAmount { get; set; }
        public decimal PrepaidAmount { get; set; }
        public AppliedPayment[] AppliedPayments { get; set; }

        public InvoiceType BillType
        {
            get
            {
                // Any negative total marks a credit memo; zero or positive totals count as an
                // invoice.
                return TotalAmount < 0 ? InvoiceType.CreditMemo : InvoiceType.Invoice;
            }
        }

        public List<Bill> AppliedCreditMemos { get; set; } = new List<Bill>();

        public decimal RemainingBalanceAfterCredits
        {
            // Credit memos carry negative totals, so adding their sum lowers the result:
            // balance 100 with one memo of -30 gives 70.
            get { return BalanceDue + AppliedCreditMemos.Sum(x => x.TotalAmount); }
        }

        public override bool IsTradingPartnerExcluded
        {
            get
            {
                // Gives true only when a vendor is present and its IsSyncExcluded is true; a null
                // Vendor gives false.
                return Vendor?.IsSyncExcluded == true;
            }
        }

        public bool IsPaid { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic info = new ExpandoObject();
                info.InvoiceNumber = InvoiceNumber;
                info.VendorName = this.Vendor?.DisplayName;
                info.TotalAmount = TotalAmount;
                info.BillType = BillType.ToString();
                info.IsVoid = IsVoid;
                info.ItemName = "Bill";
                info.MelvivexVendorId = this.Vendor?.Id;
                info.VendorClientReferenceId = this.Vendor?.ClientReferenceId;
                info.DocumentClientReferenceId = ClientReferenceId;
                info.MelvivexDocumentId = Id;
                // Select is deferred, so the names are read when the telemetry is consumed; a line
                // without a GlAccount yields a null entry.
                info.GlAccountNames = ExpenseLines?.Select(x => x.GlAccount?.Name);
                info.IsPaid = IsPaid;
                return (ExpandoObject)info;
            }
        }

        public void AddLinesForHeaderLevelCharges()
        {
            if (ExpenseLines.Any())
            {
                AddShippingExpenseLine();
                // The check runs after the shipping line is added, so shipping counts toward the
                // sum. For example, lines of 80 with shipping 5 and a total of 100 give a footer
                // line of 15. A sum at or above the total adds nothing.
                if (ExpenseLines.Sum(x => x.Amount) < TotalAmount)
                {
                    AddUnbalancedFooterExpenseLine();
                }
            }
            else
            {
                // With no lines at all, the whole TotalAmount becomes a single line, and shipping
                // gets no separate line.
                AddTotalAmountExpenseLine();
            }
        }

        private void AddUnbalancedFooterExpenseLine()
        {
            // Amount and UnitCost both take TotalAmount minus the current line sum at quantity 1,
            // so the lines then add up to TotalAmount exactly.
            AddExpenseLine(new ExpenseLine()
            {
                Amount = TotalAmount - ExpenseLines.Sum(x => x.Amount),
                Description = Properties.Resources.UnbalancedFooterAmount,
                ItemNumber = Properties.Resources.UnbalancedFooterAmount,
                UnitCost = TotalAmount - ExpenseLines.Sum(x => x.Amount),
                Quantity = 1
            });
        }

        private void AddShippingExpenseLine()
        {
            // Only a zero shipping amount is skipped; any nonzero value, negative included, adds a
            // line.
            if (ShippingAmount == 0) return;
            AddExpenseLine(new ExpenseLine()
            {
                Amount = ShippingAmount,
                Description = Properties.Resources.ShippingAmount,
                ItemNumber = Properties.Resources.ShippingAmount,
                UnitCost = ShippingAmount,
                Quantity = 1
            });
        }

        private void AddTotalAmountExpenseLine()
        {
            AddExpenseLine(new ExpenseLine()
            {
                Amount = TotalAmount,
                Description = Properties.Resources.BillTotal,
                ItemNumber = Properties.Resources.BillTotal,
                UnitCost = TotalAmount,
                Quantity = 1
            });
        }

        public override bool Equals(object obj)
        {
            var other = obj as Bill;
            if (other == null) return false;
            // Bills are equal when invoice number, bill type and vendor Id all match; two bills
            // with null vendors match on that part.
            return InvoiceNumber == other.InvoiceNumber && BillType == other.BillType && Vendor?.Id == other.Vendor?.Id;
        }

        public override int GetHashCode()
        {
            // Uses the same fields Equals compares.
            unchecked
            {
                var hash = Vendor?.Id?.GetHashCode() ?? 0;
                hash = (hash * 397) ^ (InvoiceNumber?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ BillType.GetHashCode();
                return hash;
            }
        }

        public int CompareTo(object obj)
        {
            // Returns 0 only when Equals holds and -1 otherwise, so it gives no ordering beyond
            // equality.
            return (Equals(obj)) ? 0 : -1;
        }

        public decimal DistributedAmount { get; set; }
    }
}
