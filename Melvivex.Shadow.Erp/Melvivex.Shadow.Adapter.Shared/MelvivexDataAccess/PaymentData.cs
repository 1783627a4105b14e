/*
 * Holds one payment from the payment list response: its ids, check and method, status, dates,
 * vendor, amounts, account, submitter and approval details.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public class PaymentData
    {
        public Guid Id { get; set; }

        public Guid SettlementId { get; set; }

        public string CheckNumber { get; set; }

        public string PaymentMethod { get; set; }

        /// <summary>
        /// Nullable dates and approval counts stay null when the service omits them. The Guid,
        /// decimal and non-nullable fields fall back to their zero values.
        /// </summary>
        public DateTime? SubmitDate { get; set; }

        public string Status { get; set; }

        public DateTime? SentDate { get; set; }

        public string Vendor { get; set; }

        public decimal Amount { get; set; }

        public decimal Unapplied { get; set; }

        public decimal Savings { get; set; }

        public decimal SavingsPercent { get; set; }

        public decimal Fees { get; set; }

        public string Account { get; set; }

        public string SubmittedBy { get; set; }

        public int? Approvals { get; set; }

        public int? RequiredApprovals { get; set; }

        /// <summary>
        /// Holds one approver's name and approval date. Date is not nullable, so an omitted date
        /// leaves DateTime.MinValue.
        /// </summary>
        public class Approver
        {
            public string Name { get; set; }

            public DateTime Date { get; set; }
        }

        public IEnumerable<Approver> Approvers { get; set; }

        public DateTime? ScheduledDate { get; set; }

        public string ScheduledBy { get; set; }

        public string ClientReferenceId { get; set; }

        public Guid VendorId { get; set; }

        public Guid AccountId { get; set; }
    }
}
