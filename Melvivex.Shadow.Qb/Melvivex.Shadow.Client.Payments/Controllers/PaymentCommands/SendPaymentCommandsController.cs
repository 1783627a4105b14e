/*
 * Sends a user's selected payments to Melvivex in phases: gather distinct vendors, pair unlinked
 * vendors, validate, associate remittance ids, then void or send each valid payment and mark
 * successful sends in QuickBooks. The steps run through the workflow manager, with a loading view
 * published before pairing and again before sending. Failures in the later steps are caught and
 * recorded on each Payment (Status, SendErrorMessage, result fields) rather than thrown, so the
 * Payment objects carry the outcome. The final status comes from the results handler over the
 * whole original selection, including payments dropped by validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using Melvivex.Shadow.Client.Common.Extensions;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync.Validators.Payments;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentCommands
{
    public class SendPaymentCommandsController : ISendPaymentCommandsController
    {
        private readonly ILog _log;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IAssociateRemittanceController _associateRemittanceController;
        private readonly IMelvivexPaymentSender _melvivexPaymentSender;
        private readonly SendPaymentSendValidator _sendPaymentSendValidator;
        private readonly ISendPaymentsPairedVendorsController _pairedVendorsController;
        private readonly IWorkflowManager _workflowManager;
        private readonly IPaymentCommandResultsHandler _paymentCommandResultsHandler;
        private readonly IQuickBooksPaymentPersister _quickBooksPaymentPersister;

        public SendPaymentCommandsController(
            IWorkflowRenderer workflowRenderer,
            IAssociateRemittanceController associateRemittanceController,
            ILogManager logManager,
            IMelvivexPaymentSender melvivexPaymentSender,
            SendPaymentSendValidator sendPaymentSendValidator,
            ISendPaymentsPairedVendorsController pairedVendorsController,
            IWorkflowManager workflowManager,
            IPaymentCommandResultsHandler paymentCommandResultsHandler,
            IQuickBooksPaymentPersister quickBooksPaymentPersister)
        {
            // Only logManager is checked, because the constructor calls it at once to get the
            // logger; the other dependencies are stored as given.
            logManager.RequireNotNull("logManager");

            _workflowRenderer = workflowRenderer;
            _associateRemittanceController = associateRemittanceController;
            _melvivexPaymentSender = melvivexPaymentSender;
            _sendPaymentSendValidator = sendPaymentSendValidator;
            _pairedVendorsController = pairedVendorsController;
            _workflowManager = workflowManager;
            _paymentCommandResultsHandler = paymentCommandResultsHandler;
            _quickBooksPaymentPersister = quickBooksPaymentPersister;
            // The logger is named after the runtime type, so a subclass logs under its own name.
            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        /// Changes the passed payments in place. It returns the pairing status early when pairing
        /// does not succeed; otherwise it returns whatever the results handler gives for all
        /// selected payments.
        /// </summary>
        public async Task<WorkflowStatus> SendPaymentCommandsAsync(Payment[] selectedPayments)
        {
            selectedPayments.RequireNotNull("selectedPayments");

            _workflowRenderer.PublishLoadingView(
                CommunicatingSystem.Application, Settings.Default.LinkingVendors);

            // Vendors are keyed by ClientReferenceId, so payments sharing a vendor yield one
            // entry, and the last such payment's vendor object wins. For example, three payments
            // with vendors A, B, A give two entries.
            var vendors = new Dictionary<string, Vendor>();
            await _workflowManager.RunAsync(
                () => selectedPayments.ForEach(x => vendors[x.Vendor.ClientReferenceId] = x.Vendor));

            var pairVendorResult = await _pairedVendorsController.GetPairedVendorsAsync(vendors.Values.ToArray());
            // On any pairing status other than Succeeded, nothing is validated, voided or sent,
            // and the payments are left as they were.
            if (pairVendorResult.Status != WorkflowStatus.Succeeded)
            {
                return pairVendorResult.Status;
            }

            var linkedPayments = await _workflowManager.RunAsync(
                () =>
                {
                    // Only payments whose vendor has no Id are re-linked. SingleOrDefault throws
                    // if the pairing result holds two vendors with the same ClientReferenceId.
                    // Without a match, the vendor is kept and validation decides.
                    foreach (var selectedPayment in selectedPayments.Where(x => !x.Vendor.Id.HasValue))
                    {
                        Vendor pairedVendor = pairVendorResult.Result.SingleOrDefault(x =>
                                                      x.ClientReferenceId == selectedPayment.Vendor.ClientReferenceId);

                        if (pairedVendor != null)
                        {
                            selectedPayment.Vendor = pairedVendor;
                        }
                    }

                    ValidatePaymentsToSend(selectedPayments);
                    // Invalid payments are dropped from the set that is sent, but they stay in
                    // selectedPayments with their Failed fields, so the results handler still
                    // reports them.
                    return selectedPayments.Where(x => x.IsValid).ToArray();
                });

            _workflowRenderer.PublishLoadingView(
                CommunicatingSystem.Application, Resources.SendingPayments);

            await _workflowManager.RunAsync(() =>
                                                {
                                                    // Payments without remittances and remittances
                                                    // without a bill are skipped, so only real bills are
                                                    // touched.
                                                    var remittances = linkedPayments
                                                        .Where(p => p.Remittances != null)
                                                        .SelectMany(p => p.Remittances)
                                                        .Where(r => r.Bill != null)
                                                        .Select(r => r.Bill);

                                                    foreach (var bill in remittances)
                                                    {
                                                        // Points each bill at the vendor object gathered at
                                                        // the start, looked up by the bill vendor's
                                                        // ClientReferenceId. The indexer throws if that id
                                                        // does not belong to any selected payment's vendor.
                                                        bill.Vendor = vendors[bill.Vendor.ClientReferenceId];
                                                    }

                                                    // A failed association is logged and swallowed, so
                                                    // voiding and sending still go ahead for the linked
                                                    // payments.
                                                    try
                                                    {
                                                        _associateRemittanceController.AssociateRemittanceIdsForAllPayments(
                                                            linkedPayments);
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        _log.ErrorFormat(
                                                            "Failed to send bills corresponding to payments. Ex: {0}",
                                                            e.Message);
                                                    }

                                                    // Validation runs again on the linked subset so that
                                                    // anything the association step changed is checked
                                                    // before sending. Payments that fail now get the
                                                    // Failed fields and are left out of both lists
                                                    // below.
                                                    ValidatePaymentsToSend(linkedPayments);

                                                    var paymentsToSend = linkedPayments
                                                        .Where(x => x.IsValid && !x.IsVoid)
                                                        .ToArray();

                                                    var paymentsToVoid = linkedPayments
                                                        .Where(x => x.IsValid && x.IsVoid)
                                                        .ToArray();

                                                    // Voids run before sends, and each list is processed
                                                    // only when it is non-empty.
                                                    if (paymentsToVoid.Any())
                                                    {
                                                        VoidPayments(paymentsToVoid);
                                                    }

                                                    if (paymentsToSend.Any())
                                                    {
                                                        SendPayments(paymentsToSend);
                                                        // Only payments whose Failed flag is not set after
                                                        // sending are marked in QuickBooks.
                                                        MarkPaymentsSentInQuickBooks(paymentsToSend.Where(x => !x.Failed));
                                                    }
                                                });

            return await _paymentCommandResultsHandler.HandleResultsAsync(selectedPayments);
        }

        /// <summary>
        /// Tries one batch call first. If the batch throws, the error is logged once and each
        /// payment is resent alone, so only the payments that fail again get Error status. For
        /// example, if a batch of five fails and two of the single sends throw, those two carry the
        /// error and three go through.
        /// </summary>
        private void SendPayments(Payment[] payments)
        {
            try
            {
                _melvivexPaymentSender.SendPayments(payments);
            }
            catch (Exception ex)
            {
                var ex2 = new SendPaymentBatchException(ex.Message, ex);
                _log.Error(string.Format("Exception when posting batch payment commands: {0}", ex2));
                ex2.LogException(TelemetrySyncDirection.Outbound, payments);

                foreach (var paymentToSend in payments) // we need to send one by one, to catch errors
                {
                    try
                    {
                        _melvivexPaymentSender.SendPayments(new[] {paymentToSend});
                    }
                    catch (Exception exception)
                    {
                        var e = new SendPaymentException(exception.Message, exception);
                        _log.Error(string.Format(
                            "Exception when sending payment to Melvivex: {0}, Ex: {1}", paymentToSend.CheckNumber, e));
                        e.LogException(paymentToSend, TelemetrySyncDirection.Outbound);

                        paymentToSend.Status = PaymentStatusEnum.Error;
                        paymentToSend.SendErrorMessage = e.GetUserFriendlyErrorMessage();
                    }
                }
            }
        }

        /// <summary>
        /// Each payment is handled on its own, so one QuickBooks failure does not stop the rest.
        /// Success clears QuickBooksUpdateFailed. A failure sets it, marks the payment as Error and
        /// logs it with the Inbound direction, even though the payment already reached Melvivex.
        /// </summary>
        private void MarkPaymentsSentInQuickBooks(IEnumerable<Payment> payments)
        {
            payments.ForEach(payment =>
            {
                try
                {
                    _quickBooksPaymentPersister.MarkPaymentSent(payment);
                    payment.QuickBooksUpdateFailed = false;
                }
                catch (Exception ex)
                {
                    payment.QuickBooksUpdateFailed = true;

                    payment.Status = PaymentStatusEnum.Error;
                    payment.SendErrorMessage = ex.GetUserFriendlyErrorMessage();

                    _log.Error(string.Format(
                        "Failed to mark payment as sent in QBD. Id: {0}, ClientReferenceId: {1}, CheckNumber: {2}, Ex: {3}",
                        payment.Id,
                        payment.ClientReferenceId,
                        payment.CheckNumber,
                        ex));

                    ex.LogException(
                        payment,
                        TelemetrySyncDirection.Inbound);
                }
            });
        }

        /// <summary>
        /// Voids one payment at a time. A failure marks only that payment as Error and the loop
        /// goes on.
        /// </summary>
        private void VoidPayments(IEnumerable<Payment> payments)
        {
            foreach (Payment paymentToSend in payments)
            {
                try
                {
                    _melvivexPaymentSender.VoidPayment(paymentToSend);
                }
                catch (Exception ex)
                {
                    var e = new VoidPaymentException(ex.Message, ex);
                    _log.Error(string.Format(
                        "Exception when voiding payment in Melvivex: {0}, Ex: {1}", paymentToSend.CheckNumber, e));
                    e.LogException(paymentToSend, TelemetrySyncDirection.Outbound);

                    paymentToSend.Status = PaymentStatusEnum.Error;
                    paymentToSend.SendErrorMessage = e.GetUserFriendlyErrorMessage();
                }
            }
        }

        /// <summary>
        /// After the validator runs, each payment whose IsValid is false gets ResultMessage
        /// "Failed", its AlertMessage copied into SendErrorMessage, and ResultStatus Failed. Valid
        /// payments are left untouched.
        /// </summary>
        private void ValidatePaymentsToSend(Payment[] payments)
        {
            payments.ValidateEntityWithAlerts(_sendPaymentSendValidator);
            payments.Where(x => !x.IsValid).ForEach(x =>
            {
                x.ResultMessage = "Failed";
                x.SendErrorMessage = x.AlertMessage;
                x.ResultStatus = ResultsStatusEnum.Failed;
            });
        }
    }
}
