using System;
using System.Linq;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services.PaymentsIntoQuickBooks
{
    public class CreditMemoDistributor : ICreditMemoDistributor
    {
        /// <summary>
        /// Spreads each credit line's amount over open invoice lines by adding AppliedCredit
        /// entries. Amounts are negative. The loop repeats while the credit still has room to
        /// distribute, that is, while DistributedAmount is greater than AmountPaid. Example:
        /// AmountPaid -100 and DistributedAmount 0 keeps going until DistributedAmount reaches -100
        /// or no invoice with a balance is left.
        /// </summary>
        public void DistributeCreditMemos(IRemittanceLine[] remittance)
        {
            foreach (var credit in remittance.Where(x => x.RemittanceType == RemittanceType.CreditMemo))
            {
                while (credit.CreditDocument.DistributedAmount > credit.AmountPaid)
                {
                    // Cannot apply credits over outstanding payment balances.
                    var creditToBeApplied = OpenRemittanceMatchedOnName(remittance, credit) ?? OpenRemittanceBasedOnAppliedAmount(remittance, credit) ?? FindOldestRemittanceLine(remittance);

                    // Stop when there are no remittances left to apply this credit to
                    if (creditToBeApplied == null) break;

                    // Each pass consumes the credit's remaining room or the invoice's
                    // AppliedRemainingAfterCredits, whichever is smaller. This lets the loop
                    // progress toward its stop condition.
                    ApplyCreditToRemittanceLine(credit, creditToBeApplied);
                }
            }
        }

        private static IRemittanceLine FindOldestRemittanceLine(IRemittanceLine[] remittance)
        {
            // Last resort: Find the oldest remittance line of the type we should apply this credit to.
            var creditToBeApplied =
                remittance.OrderBy(x => x.InvoiceDate)
                          .FirstOrDefault(x => x.RemittanceType == RemittanceType.Invoice && x.AppliedRemainingAfterCredits > 0M);

            return creditToBeApplied;
        }

        private static IRemittanceLine OpenRemittanceBasedOnAppliedAmount(IRemittanceLine[] remittance, IRemittanceLine credit)
        {
            // Second attempt: find a Remittance Line that has an amount exactly equal to the total of the credit. 
            // This attempt always has an option it doesn't find an remittance line. Don't throw here, move on.
            return remittance.FirstOrDefault(x => x.RemittanceType == RemittanceType.Invoice
                                                  && x.AppliedRemainingAfterCredits > 0M
                                                  && x.AmountPaid == credit.AmountPaid);
        }

        private static IRemittanceLine OpenRemittanceMatchedOnName(IRemittanceLine[] remittance, IRemittanceLine credit)
        {
            // First Attempt: Search for the remittance line related to the credit.
            // Ignore failure here, move on to the next option if we don't find a match.
            return remittance.FirstOrDefault(x => x.RemittanceType == RemittanceType.Invoice
                                                  && x.AppliedRemainingAfterCredits > 0M
                                                  && x.InvoiceNumber == credit.InvoiceNumber);
        }

        private static void ApplyCreditToRemittanceLine(IRemittanceLine credit, IRemittanceLine remittance)
        {
            // Credit memos can't be applied more than their amount paid. So distribute no more than the entire credit value.
            // (Amounts paid and distributed are negative to reflect payments)
            // While the amount subtracted is the amount remaining in the remittance after existing credits or the amount remaining in the credit, whichever is less.
            var amountToApply = Math.Max(credit.AmountPaid - credit.CreditDocument.DistributedAmount, -remittance.AppliedRemainingAfterCredits);
            credit.CreditDocument.DistributedAmount += amountToApply;

            // Add a new entry into remittance that subtracts from its amount paid
            var amountOffset = new AppliedCredit
                               {
                                   RefId = credit.CreditDocument.ClientReferenceId,
                                   AppliedAmount = -amountToApply
                               };

            remittance.AppliedCredits.Add(amountOffset);
        }
    }
}
