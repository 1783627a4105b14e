/*
 * Sends the payments the user chose. It splits them by IsValid, marks the invalid ones as skipped,
 * associates remittance ids on the valid ones and persists only those. It then passes one combined
 * result set to a presentation strategy, whose status becomes the workflow's status.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Payments.Strategy;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentHistoryUp
{
    public class SendSelectedPaymentHistoriesController : ISendSelectedPaymentHistoriesController
    {
        private readonly IMelvivexPaymentHistoryPersister _melvivexPaymentHistoryPersister;
        private readonly IAssociateRemittanceController _sendUnsentRemittanceController;
        private readonly IPaymentHistoryResultPresentationStrategy _resultPresentationStrategy;

        public SendSelectedPaymentHistoriesController(IMelvivexPaymentHistoryPersister melvivexPaymentHistoryPersister,
            IAssociateRemittanceController sendUnsentRemittanceController, IPaymentHistoryResultPresentationStrategy resultPresentationStrategy)
        {
            melvivexPaymentHistoryPersister.RequireNotNull("melvivexPaymentHistoryPersister");
            _melvivexPaymentHistoryPersister = melvivexPaymentHistoryPersister;
            _sendUnsentRemittanceController = sendUnsentRemittanceController;
            _resultPresentationStrategy = resultPresentationStrategy;
        }

        public async Task<WorkflowStatus> SendSelectedPaymentHistoriesAsync(Payment[] selectedPayments)
        {
            // The input is filtered twice rather than partitioned. The two predicates are
            // opposites, so each payment lands in exactly one of the two arrays.
            var validPayments = selectedPayments.Where(x => x.IsValid).ToArray();
            var invalidPayments = selectedPayments.Where(x => !x.IsValid).ToArray();
            // Invalid payments are never persisted; this status is the only record of them in the
            // results.
            invalidPayments.ForEach(x => x.ResultStatus = ResultsStatusEnum.SkippedInvalid);
            // Remittance association runs on the valid payments only, and before the persister
            // receives them.
            _sendUnsentRemittanceController.AssociateRemittanceIdsForAllPayments(validPayments);
            var results = await _melvivexPaymentHistoryPersister.SendPaymentHistoriesAsync(validPayments);

            // Persister results come first, followed by the skipped payments. For example, 3 valid
            // and 1 invalid payments give the presenter whatever the persister returned for the 3,
            // then the 1 payment marked SkippedInvalid.
            var paymentResults = results.ToArray().Concat(invalidPayments).ToArray();
            return await _resultPresentationStrategy.PresentResultsAsync(paymentResults);
        }
    }
}
