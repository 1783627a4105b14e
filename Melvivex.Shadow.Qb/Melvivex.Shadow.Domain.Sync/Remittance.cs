/*
 * Models one remittance line that pays a bill, holding the invoice amounts, the amount paid, any
 * discount and adjustment, the balances, and the credits applied against it. Whether the line is
 * an invoice or a credit memo comes from the sign of the bill's total. That kind also decides
 * whether the bill is exposed as a credit document. Each read of the telemetry builds a fresh
 * dynamic object and nests the bill's own telemetry in it.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace Melvivex.Shadow.Domain.Sync {
    public class Remittance : EntityBase, IRemittanceLine, IChildDocument, IValidated, ITelemeterizable {
        public Remittance() {
            // The list starts empty so AppliedRemainingAfterCredits can sum it right away;
            // assigning null later would make that sum throw.
            AppliedCredits = new List<AppliedCredit>();
        }

        #region IRemittanceLine Members

        public System.Guid Id { get; set; }
        public string ClientReferenceId { get; set; }
        public System.Guid PayableId { get; set; }
        public System.Guid ReceivableId { get; set; }
        public string InvoiceNumber { get; set; }
        public decimal InvoiceAmount { get; set; }
        public System.DateTime? InvoiceDate { get; set; }
        public decimal AmountPaid { get; set; }
        public decimal Discount { get; set; }
        public decimal Adjustment { get; set; }
        public decimal AppliedAmount { get; set; }
        public decimal OpenBalance { get; set; }
        public decimal PreviousBalance { get; set; }

        public ICreditDocument CreditDocument {
            get {
                // Only a credit memo exposes its bill; an invoice gives null. This reads
                // RemittanceType, so it throws when Bill is unset.
                return RemittanceType == Sync.RemittanceType.CreditMemo ? Bill : null;
            }
        }

        public decimal AppliedRemainingAfterCredits {
            get {
                // Example: AmountPaid 100 with credits applying 30 and 20 gives 50; with no
                // applied credits the result equals AmountPaid.
                return AmountPaid - AppliedCredits.Sum(x => x.AppliedAmount);
            }
        }

        public List<AppliedCredit> AppliedCredits { get; set; }

        public RemittanceType RemittanceType {
            // A negative bill total means a credit memo, and a total of zero or more means an
            // invoice. This dereferences Bill, so it throws when Bill is null.
            get { return Bill.TotalAmount < 0 ? RemittanceType.CreditMemo : RemittanceType.Invoice; }
        }

        public Bill Bill { get; set; }

        #endregion

        public string DocumentNumber {
            get { return InvoiceNumber; }
        }

        public System.Dynamic.ExpandoObject TelemetryInformation {
            get {
                dynamic telemetry = new System.Dynamic.ExpandoObject();

                telemetry.InvoiceAmount = this.InvoiceAmount;
                telemetry.AppliedAmount = this.AppliedAmount;
                telemetry.ItemName = "Remittance";
                telemetry.MelvivexDocumentId = this.Id;
                telemetry.DocumentClientReferenceId = this.ClientReferenceId;
                // Bill may be null here, so RemittanceType is read only when Bill is set.
                telemetry.Bill = this.Bill?.TelemetryInformation;
                telemetry.RemittanceType = this.Bill == null ? null : this.RemittanceType.ToString();
                return telemetry;
            }
        }
    }
}
