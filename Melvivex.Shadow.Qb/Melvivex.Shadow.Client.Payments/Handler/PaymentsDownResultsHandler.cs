/*
 * Reports the outcome of a payments-down run by sending one telemetry message with counts and
 * amount totals per status, then handing the results to the injected presentation strategy and
 * returning the status that strategy gives. Telemetry goes out before presentation, so it is sent
 * even if presenting later fails.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Domain;
using Melvivex.Shadow.Client.Payments.Strategy;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Handler
{
    public class PaymentsDownResultsHandler : IPaymentsDownResultsHandler
    {
        private readonly IPaymentsDownResultsPresentationStrategy _resultsPresentationStrategy;
        private readonly IMessenger _messenger;


        public PaymentsDownResultsHandler(
            IPaymentsDownResultsPresentationStrategy resultsPresentationStrategy,
            IMessenger messenger)
        {
            _resultsPresentationStrategy = resultsPresentationStrategy;
            _messenger = messenger;
        }


        /// <summary>
        /// The strategy gets a new array from ToArray, so reordering or replacing entries there
        /// leaves the caller's array alone, though the PaymentDownResult objects themselves are
        /// shared. A null results array throws from the LINQ counts before anything is presented.
        /// </summary>
        public async Task<WorkflowStatus> HandlePaymentDownResults(PaymentDownResult[] results)
        {
            SendPaymentDownTelemetry(results);
            return await _resultsPresentationStrategy.PresentResultsAsync(results.ToArray());
        }

        private void SendPaymentDownTelemetry(PaymentDownResult[] results)
        {
            // The three sums total MelvivexPayment.Amount for Success, Warnings and Failure, in
            // that order. A status with no matching results gives 0 for both its count and its
            // sum.
            _messenger.Send(new SingleValueTelemetryMessage(
                new
                {
                    success = results.Count(x => x.PaymentStatus == ReceiveStatus.Success),
                    warnings = results.Count(x => x.PaymentStatus == ReceiveStatus.Warnings),
                    invalid = results.Count(x => x.PaymentStatus == ReceiveStatus.Failure),
                    pending = results.Where(x => x.PaymentStatus == ReceiveStatus.Success).Sum(x => x.MelvivexPayment.Amount),
                    invalidSum = results.Where(x => x.PaymentStatus == ReceiveStatus.Warnings).Sum(x => x.MelvivexPayment.Amount),
                    warningsSum = results.Where(x => x.PaymentStatus == ReceiveStatus.Failure).Sum(x => x.MelvivexPayment.Amount)
        })
            {
                ContextId = TelemetryContextProvider.ContextId,
                Session = TelemetryContextProvider.TelemetrySession,
                Name = "PaymentsDownResult"
            });
        }
    }
}
