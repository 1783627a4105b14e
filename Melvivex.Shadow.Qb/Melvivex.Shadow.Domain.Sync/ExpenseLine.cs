/*
 * Models one expense line that targets either a GlAccount or a PackageItem. Setting either target
 * to a non-null value clears the other through its setter, so the setters leave at most one set.
 * LineType is derived from which target is present. TelemetryInformation flattens the line, plus
 * the account's own telemetry, into a new dynamic object on each read.
 */
using System.Dynamic;

namespace Melvivex.Shadow.Domain.Sync
{
    public class ExpenseLine : IValidated, ITelemeterizable
    {
        private GlAccount _glAccount;
        private PackageItem _item;
        public GlAccount GlAccount
        {
            get
            {
                return _glAccount;
            }
            set
            {
                _glAccount = value;
                if (value != null)
                {
                    // Clearing goes through the PackageItem setter with null, which skips its own
                    // clearing branch, so the two setters never recurse into each other.
                    PackageItem = null;
                }
            }
        }

        public PackageItem PackageItem
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
                if (value != null)
                {
                    GlAccount = null;
                }
            }
        }
        public decimal Amount { get; set; }
        public string Description { get; set; }
        public string ItemNumber { get; set; }
        public LineTypeEnum LineType
        {
            get
            {
                if (GlAccount != null && PackageItem == null)
                {
                    return LineTypeEnum.Account;
                }
                else if (PackageItem != null && GlAccount == null)
                {
                    return LineTypeEnum.Item;
                }
                // Reached when neither target is set (a fresh line reports Account) or, only by
                // bypassing the setters, when both are.
                return LineTypeEnum.Account;
            }
        }
        public decimal Quantity { get; set; }
        public decimal UnitCost { get; set; }
        public PackageClass PackageClass { get; set; }
        public bool RememberDistribution { get; set; }
        public bool IsValid { get; set; }
        public string AlertMessage { get; set; }
        public bool Condensed { get; set; }

        public bool CanRemember
        {
            // An empty or null ItemNumber, or a condensed line, gives false.
            get { return !string.IsNullOrEmpty(ItemNumber) && !Condensed; }
        }
        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic instance = new ExpandoObject();
                instance.Amount = Amount;
                instance.Quantity = Quantity;
                instance.UnitCost = UnitCost;
                instance.LineType = LineType.ToString();
                instance.ItemNumber = ItemNumber;
                instance.ItemName = "ExpenseLine";
                instance.Description = Description;
                // The null-conditional keeps an item line with no account from throwing; its
                // GlAccount entry is then null.
                instance.GlAccount = GlAccount?.TelemetryInformation;
                return instance;
            }
        }
    }
}
