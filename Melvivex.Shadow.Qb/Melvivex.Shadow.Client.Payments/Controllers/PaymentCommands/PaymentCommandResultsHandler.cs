/*
 * Finishes a batch of sent payments in three steps: it writes one CSV row per payment, sends a
 * telemetry message with counts and per-payment summaries, and then shows a results view. Only
 * HandleResultsAsync is public. The CSV export and the telemetry run synchronously, in that order,
 * before the view is published. The caller gets back the workflow status carried by the model that
 * the view returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentCommands
{
    public class PaymentCommandResultsHandler : IPaymentCommandResultsHandler
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IResultExporter _resultExporter;
        private readonly IMessenger _messenger;

        public PaymentCommandResultsHandler(
            IWorkflowManager workflowManager,
            ILogManager logManager,
            IWorkflowRenderer workflowRenderer,
            IResultExporter resultExporter,
            IMessenger messenger
        )
        {
            this._workflowManager = workflowManager;
            this._logManager = logManager;
            this._workflowRenderer = workflowRenderer;
            this._resultExporter = resultExporter;
            this._messenger = messenger;
        }

        /// <summary>
        /// An empty array still runs all three steps: it exports no rows, sends a message whose
        /// counts are all zero, and shows the view. The status returned is the one on the model
        /// that PublishViewAsync produces after the view is shown.
        /// </summary>
        public async Task<WorkflowStatus> HandleResultsAsync(Payment[] payments)
        {
            this.ExportResultsToCsv(payments);
            this.SendResultsTelemetry(payments);
            var resultsViewModel = new ResultsViewModel(payments, this._workflowManager, this._logManager);
            var model = await this._workflowRenderer.PublishViewAsync(resultsViewModel);
            return model.Status;
        }

        private void ExportResultsToCsv(Payment[] results)
        {
            var resultConverter = new ResultConverter();

            // A missing vendor, bank account or payee address leaves that cell null and does not
            // throw. ToArray runs the converter once per payment here, before Export receives the
            // rows.
            var rows = results.Select(x => new
            {
                Status = x.ResultStatus,
                ErrorMessage = x.SendErrorMessage,
                Vendor = x.Vendor?.DisplayName,
                BankAccount = x.BankAccount?.DisplayName,
                x.PaymentMethod,
                x.CheckNumber,
                x.CheckDate,
                PayeeAddress = x.PayeeAddress?.ToCsvExportString(),
                x.Amount,
                Result = resultConverter.Convert(x, null, null, null)
            }).ToArray();

            // The predicate is true only for rows whose Status is Success or InProcess. Rows with
            // any other status are still in the array.
            _resultExporter.Export(rows, "PaymentSentViaMelvivex", x => x.Status == ResultsStatusEnum.Success || x.Status == ResultsStatusEnum.InProcess);
        }

        private void SendResultsTelemetry(Payment[] selectedPayments)
        {
            // The Melvivex succeeded and failed counts split the batch, because each payment
            // either has status Failed or does not. For example, five payments with two Failed
            // give 2 failed and 3 succeeded. The Sent and PendingApproval counts are subsets of
            // the succeeded count.
            var results = new PaymentResultsMessage
            {
                PaymentsVoided = selectedPayments.Count(x => x.Status == PaymentStatusEnum.PaymentVoid),
                CheckPaymentsSent = selectedPayments.Count(x => x.Sent && x.PaymentType == PaymentType.Check),
                BillPaymentsSent = selectedPayments.Count(x => x.Sent && x.PaymentType == PaymentType.VendorBill),
                MelvivexSucceededPaymentsCount = selectedPayments.Count(p => p.Status != PaymentStatusEnum.Failed),
                MelvivexFailedPaymentsCount = selectedPayments.Count(p => p.Status == PaymentStatusEnum.Failed),
                MelvivexSentPaymentsCount = selectedPayments.Count(p => p.Status == PaymentStatusEnum.Sent),
                MelvivexPendingApprovalPaymentsCount = selectedPayments.Count(p => p.Status == PaymentStatusEnum.PendingApproval),
                MelvivexFailedPayments = selectedPayments
                    .Where(t => t.Status == PaymentStatusEnum.Failed)
                    .Select(t => new PaymentTelemetrySummary
                    {
                        Amount = t.Amount,
                        CheckNumber = t.CheckNumber,
                        Vendor = t.Vendor == null ? "NULL" : t.Vendor.DisplayName,
                        CheckDate = t.CheckDate.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        MelvivexFailed = true,
                        ClientReferenceId = t.ClientReferenceId
                    }),
                SentPayments = selectedPayments
                    .Where(t => t.Status != PaymentStatusEnum.Failed)
                    .Select(t => new PaymentTelemetrySummary
                    {
                        Amount = t.Amount,
                        CheckNumber = t.CheckNumber,
                        Vendor = t.Vendor == null ? "NULL" : t.Vendor.DisplayName,
                        CheckDate = t.CheckDate.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        MelvivexFailed = false,
                        ClientReferenceId = t.ClientReferenceId,
                        Status = t.Status.ToString()
                    }),

                ContextId = TelemetryContextProvider.ContextId,
                Name = "PaymentResults",
                Session = TelemetryContextProvider.TelemetrySession,

                QuickBooksUpdateFailedCount = selectedPayments.Count(r => r.QuickBooksUpdateFailed.GetValueOrDefault()),
                QuickBooksUpdateSucceededCount = selectedPayments.Count(r => !r.QuickBooksUpdateFailed.GetValueOrDefault()),
                QuickBooksFailedPayments = selectedPayments.Where(r => r.QuickBooksUpdateFailed.GetValueOrDefault()).Select(r => new PaymentTelemetrySummary
                {
                    Amount = r.Amount,
                    CheckDate = r.CheckDate.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    CheckNumber = r.CheckNumber,
                    ClientReferenceId = r.ClientReferenceId,
                    Vendor = r.Vendor == null ? "NULL" : r.Vendor.DisplayName
                }),
            };

            // The messenger delivers the message to whatever recipients have registered for
            // PaymentResultsMessage. This file does not wait for any reply.
            _messenger.Send(results);
        }
    }
}
