/*
 * Pushes sync-domain payments to the payments service and writes the per-payment results back onto
 * the same payment objects the caller passed in. It also voids a single payment by its settlement
 * id. SendPayments maps the array with AutoMapper, sends it in one call, then pairs each result
 * with an input payment by ClientReferenceId. Results that match nothing are logged and skipped,
 * and input payments with no result stay unchanged.
 */
using System.Linq;
using AutoMapper;
using log4net;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Resources = Melvivex.Shadow.DataAccess.Vp.Properties.Resources;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class MelvivexPaymentSender : IMelvivexPaymentSender
    {
        private readonly IPaymentsService _paymentsService;
        private readonly ILog _log;

        public MelvivexPaymentSender(IPaymentsService paymentsService, ILogManager logManager)
        {
            paymentsService.RequireNotNull("paymentsService");
            logManager.RequireNotNull("logManager");

            _paymentsService = paymentsService;
            _log = logManager.GetLogger(GetType());
        }

        public void SendPayments(Domain.Sync.Payment[] payments)
        {
            payments.RequireNotNull("payments");

            var melvivexPayments = Mapper.Map<Domain.Sync.Payment[], PostPaymentResource[]>(payments);
            var paymentResults = _paymentsService.SendPaymentsToMelvivex(melvivexPayments);

            foreach (var paymentSentModel in paymentResults.Item)
            {
                // SingleOrDefault throws if two input payments share the ClientReferenceId of one
                // result.
                var payment = payments.SingleOrDefault(x => x.ClientReferenceId == paymentSentModel.ClientReferenceId);

                if (payment == null)
                {
                    _log.ErrorFormat("Payment for result could not be found. ClientReferenceId: {0}", paymentSentModel.ClientReferenceId);
                    continue;
                }

                // Id, check number and payment method are overwritten from the result whatever its
                // status is.
                payment.Id = paymentSentModel.Id;
                payment.CheckNumber = paymentSentModel.ReferenceNumber;
                payment.PaymentMethod = paymentSentModel.PaymentMethodType.StringPaymentMethodDisplayName();

                // Any status string other than the four known ones, including null, marks the
                // payment Failed; for example "Rejected" becomes Failed.
                switch (paymentSentModel.Status)
                {
                    case "Closed":
                        payment.Status = Domain.Sync.PaymentStatusEnum.Closed;
                        break;
                    case "PendingApproval":
                        payment.Status = Domain.Sync.PaymentStatusEnum.PendingApproval;
                        break;
                    case "Scheduled":
                        payment.Status = Domain.Sync.PaymentStatusEnum.Scheduled;
                        break;
                    case "Staged":
                        payment.Status = Domain.Sync.PaymentStatusEnum.Staged;
                        break;
                    default:
                        payment.Status = Domain.Sync.PaymentStatusEnum.Failed;
                        break;
                }

                // Runs after Status is assigned, and a payment whose Failed flag is false gets an
                // empty message, replacing any earlier one.
                payment.SendErrorMessage = payment.Failed ? Resources.MelvivexProcessingErrorMessage : string.Empty;
            }
        }

        /// <summary>
        /// Voids by SettlementId. Status becomes Void only when the service call returns without
        /// throwing.
        /// </summary>
        public void VoidPayment(Domain.Sync.Payment payment)
        {
            payment.RequireNotNull("payment");

            // Only the settlement id and a fixed comment go into the void request; the payment's
            // Id is not sent.
            var vpPayment = new PaymentVoidResource
            {
                SettlementId = payment.SettlementId,
                Comments = Resources.PaymentVoidedThroughSyncComment
            };
            _paymentsService.VoidPaymentInMelvivex(vpPayment);
            payment.Status= Domain.Sync.PaymentStatusEnum.Void;
        }
    }
}
