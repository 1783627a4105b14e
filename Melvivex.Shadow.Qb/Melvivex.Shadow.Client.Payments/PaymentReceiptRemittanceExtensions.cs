/*
 * Links payment receipt remittances to invoices that already exist. A single remittance is matched
 * against existing invoices with Invoice.Equals: one match copies that invoice's id and balance
 * onto the remittance invoice, and several matches reset the id and log the remittance together
 * with every match. The second method gathers remittance invoices that have no existing
 * counterpart, one per invoice number and customer id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Payments
{
    public static class PaymentReceiptRemittanceExtensions
    {
        /// <summary>
        /// NOTE - WE SHOULD ONLY FIND ONE MATCHING - will log an error otherwise
        /// </summary>
        public static void MatchRemittanceInvoiceToSingleExistingInvoice(this PaymentReceiptRemittance remittance, Invoice[] existingInvoices)
        {
            // skip empty remittances
            if (remittance?.Invoice?.Customer?.Id == null)
            {
                return;
            }

            var matches = existingInvoices.Where(e => e.Equals(remittance.Invoice)).ToArray();

            // With several matches the id is set to Guid.Empty so no existing invoice is chosen,
            // and the method returns before any amounts change.
            if (matches.Length > 1)
            {
                // STOP - DUPLICATES ARE NOT POSSIBLE - LOG
                remittance.Invoice.Id = Guid.Empty;
                var telemeterizables = new List<ITelemeterizable>
                {
                    remittance
                };
                telemeterizables.AddRange(matches);
                new DuplicateInvoicesDetectedInPaymentReceiptException().LogException<Exception, IEnumerable<ITelemeterizable>>(TelemetrySyncDirection.Up, telemeterizables);
                return;
            }

            var existingInvoice = matches.SingleOrDefault();

            // No match leaves the remittance invoice exactly as received.
            if (existingInvoice == null)
            {
                return;
            }

            remittance.Invoice.Id = existingInvoice.Id;
            remittance.Invoice.BalanceRemaining = existingInvoice.BalanceRemaining;
            // The applied amount is capped at the balance: applied 100 against a balance of 60
            // becomes 60, while applied 40 stays 40.
            remittance.AppliedAmount = Math.Min(remittance.AppliedAmount, existingInvoice.BalanceRemaining);
        }

        public static List<Invoice> GetUniqueRemittanceInvoicesWithNoExistingInvoice(this IEnumerable<PaymentReceiptRemittance> remittance, IEnumerable<Invoice> existingInvoices)
        {
            remittance.EnsureNotNull(nameof(remittance));
            existingInvoices.EnsureNotNull(nameof(existingInvoices));

            // Remittances without a customer id are skipped. Two remittances for invoice 1001 of
            // the same customer yield one invoice, the first one seen.
            return remittance
                .Where(x => x?.Invoice?.Customer?.Id != null && !existingInvoices.Any(y => y.Equals(x.Invoice)))
                .Select(x => x.Invoice)
                .GroupBy(x => new { x.InvoiceNumber, x.Customer.Id })
                .Select(x => x.FirstOrDefault()).ToList();
        }
    }
}
