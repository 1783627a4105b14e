/*
 * Sends a batch of invoices out through the invoice service inside a workflow run and returns one
 * result row per outcome. Each invoice's IsValid, read after the optional validation step, splits
 * the batch three ways. Valid void invoices that have a non-empty Id are voided together in one
 * call that yields a single combined result. Valid non-void invoices are sent one at a time behind
 * a progress view, and invalid ones become failed results. Once all results are gathered, the run
 * is timestamped and a telemetry message summarizing counts and amounts goes out through the
 * messenger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using FluentValidation;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Melvivex.Shadow.Client.Common.Extensions;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Invoices.Domain;
using Melvivex.Shadow.Client.Invoices.Properties;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.StringResources.Extensions;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators.Invoices;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using IMessenger = GalaSoft.MvvmLight.Messaging.IMessenger;

namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    public class SendInvoicesController : ISendInvoicesController
    {
        private readonly SendInvoiceUpValidator _sendInvoiceUpValidator;
        private readonly IMessenger _messenger;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IWorkflowManager _workflowManager;
        private readonly ILog _log;
        private readonly IInvoiceService _invoiceService;

        /// <summary>
        /// Only the invoice service and log manager are null-checked here; the validator,
        /// messenger, renderer and workflow manager are stored as given.
        /// </summary>
        public SendInvoicesController(SendInvoiceUpValidator sendInvoiceUpValidator, IInvoiceService invoiceService,
            IMessenger messenger, ILogManager logManager, IWorkflowRenderer workflowRenderer, IWorkflowManager workflowManager)
        {
            invoiceService.RequireNotNull("invoiceService");
            logManager.RequireNotNull("logManager");

            _sendInvoiceUpValidator = sendInvoiceUpValidator;
            _messenger = messenger;
            _workflowRenderer = workflowRenderer;
            _workflowManager = workflowManager;

            _log = logManager.GetLogger(GetType());

            _invoiceService = invoiceService;
        }

        public async Task<SendInvoiceResult[]> SendInvoicesAsync(IEnumerable<Invoice> invoices, bool validateBeforeSending)
        {
            // The whole body runs as a delegate handed to the workflow manager, and the array it
            // builds is what the awaited task yields.
            return await _workflowManager.RunAsync(() => //PurposefullyIgnoreWarning
            {
                _log.Info("SendInvoices()");

                var results = new List<SendInvoiceResult>();

                // Validation runs before the split below, because the split reads each invoice's
                // IsValid.
                if (validateBeforeSending)
                    invoices.ValidateEntityWithAlerts(_sendInvoiceUpValidator);

                // A valid void invoice whose Id is Guid.Empty matches none of the three filters,
                // so it gets no result row.
                var voidInvoices = invoices.Where(x => x.IsVoid && x.Id != Guid.Empty && x.IsValid).ToList();

                var sendInvoices = invoices.Where(x => !x.IsVoid && x.IsValid).ToArray();

                var invalidInvoices = invoices.Where(x => !x.IsValid).ToList();

                // Voids are handled first, so the results list holds the void summary, then the
                // sent invoices in input order, then the invalid ones.
                if (voidInvoices.Any())
                {
                    var voidResult = VoidInvoices(voidInvoices);

                    results.Add(voidResult);
                }

                if (sendInvoices.Any())
                {
                    var result = SendInvoices(sendInvoices);

                    results.AddRange(result);
                }
                
                // Invalid invoices are never passed to the service; each is mapped to a result
                // marked failed that carries the invoice's own alert message as its error text.
                results.AddRange(from x in invalidInvoices
                                 let sendInvoiceResult = Mapper.Map<SendInvoiceResult>(x)
                                 select
                                     sendInvoiceResult.Apply(i =>
                                     {
                                         i.Succeeded = false;
                                         i.SendErrorMessage = x.AlertMessage;
                                     }));

                _workflowManager.Timestamp("SendInvoicesControllerSendInvoicesAsync", WorkTypeEnum.Melvivex);

                // NotReady counts every input invoice whose customer contact email is missing or
                // fails IsValidEmail; the "!= true" comparison also counts invoices where any link
                // in the null-conditional chain is null.
                _messenger.Send(new SingleValueTelemetryMessage(new
                {
                    Successes = results.Count(x => x.Succeeded),
                    Failures = results.Count(x => !x.Succeeded),
                    NotReady = invoices.Count(invoice => invoice.Customer?.Contact?.Email?.IsValidEmail() != true),
                    SentTotal = results.Where(x => x.Succeeded).Sum(x => x.Amount),
                    FailedTotal = results.Where(x => !x.Succeeded).Sum(x => x.Amount)
                }) { ContextId = TelemetryContextProvider.ContextId, Session = TelemetryContextProvider.TelemetrySession, Name = "InvoiceContextSendInvoices" });

                return results.ToArray();
            });
        }

        /// <summary>
        /// Sends invoices one by one, so a failure on one invoice is recorded in its own result and
        /// does not stop the rest of the batch.
        /// </summary>
        private List<SendInvoiceResult> SendInvoices(Invoice[] invoices)
        {
            var result = new List<SendInvoiceResult>();

            for (var i = 0; i < invoices.Length; i++)
            {
                var sendInvoiceResult = Mapper.Map<SendInvoiceResult>(invoices[i]);

                // The progress text receives a one-based position and the total, so the third of
                // five invoices passes 3 and 5.
                _workflowRenderer.PublishLoadingViewWithoutTimestamp(CommunicatingSystem.Melvivex, Resources.SendingViewDisplayTextFormat, i + 1, invoices.Length);

                try
                {
                    _invoiceService.SendInvoice(invoices[i]);

                    sendInvoiceResult.Succeeded = true;
                }
                catch (Exception ex)
                {
                    // The original exception is wrapped so that a user-facing message and
                    // telemetry logging can be produced from it.
                    var exception = new SendingInvoiceToMelvivexException(ex.Message, ex);

                    sendInvoiceResult.SendErrorMessage = exception.GetUserFriendlyErrorMessage();

                    sendInvoiceResult.Succeeded = false;

                    _log.Error($"Exception when sending invoice to Melvivex: {invoices[i].InvoiceNumber}, Ex: {exception}");

                    exception.LogException(invoices[i], TelemetrySyncDirection.Melvivex);
                }

                result.Add(sendInvoiceResult);
            }

            return result;
        }

        /// <summary>
        /// Voids the whole list in a single service call, so all of these invoices share one
        /// success or failure and one result row.
        /// </summary>
        private SendInvoiceResult VoidInvoices(List<Invoice> invoices)
        {
            var invoiceResult = new SendInvoiceResult
            {
                Count = invoices.Count,
                InvoiceNumber = invoices.Select(x => x.InvoiceNumber).CombineWithCommas().TruncateWithEllipsis(100),
                CustomerJobName = "Voiding Invoices",
                HasReceiptApplied = false
            };

            try
            {
                _invoiceService.VoidInvoices(invoices);

                invoiceResult.Succeeded = true;
            }
            catch (Exception ex)
            {
                var exception = new VoidingMelvivexInvoicesException(ex.Message, ex);

                invoiceResult.Succeeded = false;

                invoiceResult.SendErrorMessage = exception.GetUserFriendlyErrorMessage();

                _log.Error($"Exception when voiding invoices through Melvivex: {invoiceResult.InvoiceNumber}, Ex: {exception}");

                exception.LogException(TelemetrySyncDirection.Melvivex, invoices);
            }
            return invoiceResult;
        }
    }
}
