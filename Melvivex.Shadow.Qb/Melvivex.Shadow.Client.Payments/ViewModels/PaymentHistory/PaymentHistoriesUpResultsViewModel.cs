/*
 * Wraps an array of payments in per-payment result view models for a results screen, ordered so
 * that invalid payments come before valid ones. The header text comes from the payments resources.
 */
using System.Linq;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels.PaymentHistory
{
    public class PaymentHistoriesUpResultsViewModel : AsyncViewModel
    {
        private readonly PaymentHistoryUpResultViewModel[] _payments;

        public PaymentHistoriesUpResultsViewModel(Payment[] payments, IWorkflowManager workflowManager, ILogManager logManager) : base(workflowManager, logManager)
        {
            // A null array fails here rather than later inside the projection.
            payments.RequireNotNull("payments");

            // OrderBy on a bool sorts false before true, so payments with IsValid false are listed
            // first; for example, valid A, invalid B and valid C give B, A, C.
            _payments = payments.Select(x => new PaymentHistoryUpResultViewModel() { PaymentHistory = x }).OrderBy(x => x.PaymentHistory.IsValid).ToArray();
        }

        public static string HeaderText
        {
            get { return Resources.RecordPaymentResults; }
        }

        public PaymentHistoryUpResultViewModel[] Payments
        {
            get { return _payments; }
        }
    }
}
