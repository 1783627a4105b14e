/*
 * Pushes a batch of payment receipts through a persister after two validation passes, and writes
 * each receipt's outcome back onto its ResultStatus and ResultMessage. PushPaymentReceiptsAsync
 * validates customer links first. SyncDocuments then matches remittance lines against existing
 * invoice headers and sends any invoices that are still missing, after which the push validator
 * runs. Receipts that fail either validator are marked Error with their alert message. The
 * remaining receipts go through PutPaymentReceipts one at a time, and a closing telemetry message
 * summarises the outcomes.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Melvivex.Shadow.Client.Common.Extensions;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Invoices.Controllers;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public class PushPaymentReceiptUpController : IPushPaymentReceiptUpController
    {
        private readonly PaymentReceiptUpCustomerLinkValidator _customerLinkValidator;
        private readonly PaymentReceiptUpPushValidator _pushValidator;

        private readonly IMelvivexPaymentReceiptPersister _paymentReceiptPersister;
        private readonly IUniqueMelvivexInvoiceProvider _uniqueMelvivexInvoiceProvider;
        private readonly ISendInvoicesController _sendInvoicesController;
        private readonly IWorkflowRenderer _renderer;
        private readonly IWorkflowManager _workflowManager;
        private readonly IMessenger _messenger;
        private readonly ILog _log;

        public PushPaymentReceiptUpController(PaymentReceiptUpCustomerLinkValidator customerLinkValidator, 
            PaymentReceiptUpPushValidator pushValidator, IMelvivexPaymentReceiptPersister paymentReceiptPersister, 
            IUniqueMelvivexInvoiceProvider uniqueMelvivexInvoiceProvider, ISendInvoicesController sendInvoicesController, 
            IWorkflowRenderer renderer, IWorkflowManager workflowManager, IMessenger messenger, ILog log)
        {
            _customerLinkValidator = customerLinkValidator;
            _pushValidator = pushValidator;
            _paymentReceiptPersister = paymentReceiptPersister;
            _uniqueMelvivexInvoiceProvider = uniqueMelvivexInvoiceProvider;
            _sendInvoicesController = sendInvoicesController;
            _renderer = renderer;
            _workflowManager = workflowManager;
            _messenger = messenger;
            _log = log;
        }

        /// <summary>
        /// Nothing is returned; callers read each receipt's ResultStatus and ResultMessage after
        /// the await completes.
        /// </summary>
        public async Task PushPaymentReceiptsAsync(PaymentReceipt[] paymentReceipts)
        {
            paymentReceipts.RequireNotNull("paymentReceipts");

            paymentReceipts.ValidateEntityWithAlerts(_customerLinkValidator);
            // This snapshot is taken after the link check, so only receipts that pass it have
            // their invoices synced and reach push validation.
            var validPayments = paymentReceipts.Where(x => x.IsValid).ToArray();

            await SyncDocuments(validPayments);

            // This runs after SyncDocuments, so it sees remittance lines as they were matched
            // there; a receipt that fails here has IsValid cleared and is picked up by the loop
            // below.
            validPayments.ValidateEntityWithAlerts(_pushValidator);

            _renderer.PublishLoadingView(CommunicatingSystem.Payments, Resources.SendingReceipts);

            // The loop walks the full input, so it catches failures from both validators; for
            // example, ten receipts with two failing the link check and one failing the push check
            // give three receipts marked Error here.
            foreach (var invalidPayment in paymentReceipts.Where(x => !x.IsValid))
            {
                new UnableToPushInvalidPaymentReceiptException("Alert message: " + invalidPayment.AlertMessage).LogException(invalidPayment);
                invalidPayment.ResultStatus = ResultsStatusEnum.Error;
                invalidPayment.ResultMessage = invalidPayment.AlertMessage;
            }

            // Filtering again is needed because validPayments was built before the push validator
            // could clear IsValid on some of its entries.
            var valid = validPayments.Where(x => x.IsValid).ToArray();

            if (valid.Any())
            {
                PutPaymentReceipts(valid);
            }

            // Buckets are counted over the whole input by each receipt's ResultStatus at this
            // point, so the receipts from the invalid loop fall under Failed.
            _messenger.Send(new SingleValueTelemetryMessage(new
                {
                    Pushed = paymentReceipts.Count(x => x.ResultStatus == ResultsStatusEnum.Success),
                    Skipped = paymentReceipts.Count(x => x.ResultStatus == ResultsStatusEnum.Nonmatching),
                    Failed = paymentReceipts.Count(x => x.ResultStatus == ResultsStatusEnum.Error),
                    InvalidAmount = paymentReceipts.Where(x => x.ResultStatus == ResultsStatusEnum.Success).Sum(x => x.Amount),
                    NonmatchingAmount = paymentReceipts.Where(x => x.ResultStatus == ResultsStatusEnum.Nonmatching).Sum(x => x.Amount),
                    ErroredAmount = paymentReceipts.Where(x => x.ResultStatus == ResultsStatusEnum.Error).Sum(x => x.Amount)
                })
            {
                ContextId = TelemetryContextProvider.ContextId,
                Session = TelemetryContextProvider.TelemetrySession,
                Name = "ReceiptsUpResult"
            });
        }

        /// <summary>
        /// Each receipt is put on its own, and exceptions are caught per receipt, so one failure
        /// marks only that receipt and the loop carries on.
        /// </summary>
        private void PutPaymentReceipts(PaymentReceipt[] receipts)
        {
            _log.Info(Resources.PushPaymentReceiptUpControllerLogHeader + " pushing payment receipts up");

            foreach (var receipt in receipts)
            {
                try
                {
                    _paymentReceiptPersister.PutPaymentReceipt(receipt);
                }
                catch (Exception e)
                {
                    Exception exceptionToLog;

                    // When FindInnerException finds a WebException, the error is wrapped as a
                    // domain-resolve failure; any other exception gets the general push exception.
                    if (e.FindInnerException<WebException>() is WebException)
                    {
                        exceptionToLog = new PutPaymentReceiptResolveDomainFailureException(e.Message, e);
                    }
                    else
                    {
                        exceptionToLog = new PushPaymentReceiptUpException(e.Message, e);
                    }

                    exceptionToLog.LogException(receipt);

                    receipt.ResultStatus = ResultsStatusEnum.Error;
                    // The message shown to the user comes from the wrapping exception, so it
                    // depends on which branch above was taken.
                    receipt.ResultMessage = exceptionToLog.GetUserFriendlyErrorMessage();
                }
            }
        }

        private async Task SyncDocuments(PaymentReceipt[] receipts)
        {
            // Lookup and matching run inside the workflow manager, and its result is the set of
            // unique remittance invoices that have no existing counterpart.
            var invoicesToCreate = await _workflowManager.RunAsync(() =>
            {
                _log.Info(string.Format("{0} getting unique Melvivex invoice headers", Resources.PushPaymentReceiptUpControllerLogHeader));
                // The batch's oldest remittance date is passed so that the header lookup is tied
                // to the earliest remittance among these receipts.
                var existingInvoices = _uniqueMelvivexInvoiceProvider.GetInvoiceHeaders(receipts.OldestRemittanceDate());

                // Matching updates each remittance line in place, and it must run before the next
                // line computes which invoices are still unmatched.
                receipts.SelectMany(x => x.Remittance).ForEach(x => x.MatchRemittanceInvoiceToSingleExistingInvoice(existingInvoices));

                return receipts.SelectMany(x => x.Remittance).GetUniqueRemittanceInvoicesWithNoExistingInvoice(existingInvoices);
            });

            // When every remittance invoice already exists, no send call is made.
            if (invoicesToCreate.Any())
            {
                _log.Info(Resources.PushPaymentReceiptUpControllerLogHeader + " sending unsent invoices");
                await _sendInvoicesController.SendInvoicesAsync(invoicesToCreate, true);
            }
        }
    }
}
