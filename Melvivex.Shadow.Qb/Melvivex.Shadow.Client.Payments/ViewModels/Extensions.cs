/*
 * Holds helper extensions for the payments screens: a check for payment-capable bank accounts
 * still unlinked while payments lack an account id, a way to turn a faulted task into an error
 * screen, and a single-line address formatter for CSV export. The methods share no state and can
 * be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Threading;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Domain;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public static class Extensions
    {
        public static bool ThereAreUnlinkedBankAccounts
        (this IEnumerable<BankAccount> paymentsAccounts, IEnumerable<Payment> payments)
        {
            // Both conditions must hold: at least one usable account with status NotLinked, and at
            // least one payment whose bank account has no Id. An empty sequence on either side
            // gives false, and payments without a bank account are skipped.
            return
                paymentsAccounts.Any(
                    a => a.CanUseForPayments() && a.LinkStatus == LinkStatus.NotLinked) &&
                payments.Any(p => p.BankAccount != null && !p.BankAccount.Id.HasValue);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage",
            "CA2201:DoNotRaiseReservedExceptionTypes")]
        public static void HandleException(this Task task, Action<object> publish, IWorkflowManager workflowManager, ILogManager logManager)
        {
            task.RequireNotNull("task");
            publish.RequireNotNull("publish");

            // Publishes the innermost cause of the task's failure; when the task carries no
            // exception a plain Exception is published instead, which is why the reserved-type
            // analysis warning is suppressed.
            publish(new UnhandledExceptionViewModel(task.Exception != null
                                                        ? task.Exception.GetBaseException()
                                                        : new Exception(), workflowManager, logManager));
            task.ObserveException();
        }

        public static string ToCsvExportString(this Address address)
        {
            address.RequireNotNull("address");

            // Prefixes ", " to non-blank values so city, state and country attach to the preceding
            // part with a comma.
            Func<string, string> appendComma =
                s => string.IsNullOrWhiteSpace(s) ? string.Empty : string.Format(", {0}", s);

            // Each part pairs an address value with how to render it; blank or whitespace-only
            // values are filtered out before rendering, so they leave no stray commas.
            IEnumerable<Tuple<string, Func<string, string>>> properties = new List<Tuple<string, Func<string, string>>>
                                                                          {
                                                                              new Tuple<string, Func<string, string>>
                                                                              (address.Line1, s => s),
                                                                              new Tuple<string, Func<string, string>>
                                                                              (address.Line2, s => s),
                                                                              new Tuple<string, Func<string, string>>
                                                                              (address.Line3, s => s),
                                                                              new Tuple<string, Func<string, string>>
                                                                              (address.Line4, s => s),
                                                                              new Tuple<string, Func<string, string>>
                                                                              (address.City,
                                                                               s => appendComma(s)),
                                                                              new Tuple<string, Func<string, string>>
                                                                              (address.StateProvince,
                                                                               s => appendComma(s)),
                                                                              new Tuple<string, Func<string, string>>
                                                                              (address.PostalCode, s => s),
                                                                              new Tuple<string, Func<string, string>>
                                                                              (address.Country,
                                                                               s => appendComma(s))
                                                                          }.Where(p => !string.IsNullOrWhiteSpace(p.Item1));

            // Pieces starting with a comma are appended directly, others after a space, then
            // leading and trailing spaces and commas are trimmed. Example: Line1 "1 Main St", City
            // "Springfield", StateProvince "IL", PostalCode "62701", Country "US" becomes "1 Main
            // St, Springfield, IL 62701, US"; an address with only City gives ", Springfield",
            // trimmed to "Springfield".
            return properties.Select(p => p.Item2(p.Item1))
                             .Aggregate(string.Empty,
                                        (s, s1) => s1.StartsWith(",") ? string.Format("{0}{1}", s, s1) : string.Format("{0} {1}", s, s1)).Trim(' ', ',');
        }
    }
}
