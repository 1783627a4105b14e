/*
 * Defines the payables responsibility: a ResponsibilityBase whose workflow activities come from
 * the payables activity factory, with a fixed title and type.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Enums;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Factories;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Domain
{
    public class PayableResponsibility : ResponsibilityBase
    {
        /// <summary>
        /// The base constructor runs first with the messenger, sync times service and settings. The
        /// body then checks the factory, appends its activities and refreshes timestamps last, once
        /// WorkflowActivities already holds them.
        /// </summary>
        public PayableResponsibility(IMessenger messenger, IRecentSyncTimesService recentSyncTimesServices, IPayablesWorkflowActivityViewModelFactory payablesWorkflowActivityViewModelFactory, IResponsibilitySettings responsibilitySettings) : base(messenger, recentSyncTimesServices, responsibilitySettings)
        {
            payablesWorkflowActivityViewModelFactory.RequireNotNull("payablesWorkflowActivityViewModelFactory");
            WorkflowActivities.AddRange(payablesWorkflowActivityViewModelFactory.Make());
            UpdateDashboardTimestamps();
        }

        public override string ResponsibilityTitle
        {
            get { return "Payables"; }
        }

        public override ActivityType ResponsibilityType
        {
            get { return ActivityType.Payable; }
        }
    }
}
