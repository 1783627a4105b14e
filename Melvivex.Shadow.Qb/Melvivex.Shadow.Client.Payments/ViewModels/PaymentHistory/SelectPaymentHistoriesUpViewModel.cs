/*
 * A selection view model over payments with fixed arguments for the base selection class.
 */
using System.Linq;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Payments.Properties;

namespace Melvivex.Shadow.Client.Payments.ViewModels.PaymentHistory
{
    public class SelectPaymentHistoriesUpViewModel : SelectionViewModel<Payment>
    {
        /// <summary>
        /// Passes the base class one predicate that is true only for payments with a non-null,
        /// non-empty remittance collection, and a second predicate that returns false for every
        /// payment.
        /// </summary>
        public SelectPaymentHistoriesUpViewModel(Payment[] items, string headerText, string buttonText, IWorkflowManager workflowManager, ILogManager logManager, IDocumentExclusionService documentExclusionService, IUserSettings userSettings)
            : base(items, headerText, buttonText, arg => arg.Remittances != null && arg.Remittances.Any(), workflowManager, logManager, documentExclusionService, (arg) => false, userSettings)
        {
        }
    }
}
