/*
 * Defines the receivables responsibility: a ResponsibilityBase filled with the activities from the
 * receivables activity factory, titled Receivables with type Receivable.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Enums;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Factories;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Domain
{
    public class ReceivableResponsibility : ResponsibilityBase
    {
        /// <summary>
        /// The base constructor takes the messenger, sync times service and settings first. The
        /// body then checks the factory, appends its activities and refreshes dashboard timestamps
        /// only once WorkflowActivities holds them.
        /// </summary>
        public ReceivableResponsibility(IMessenger messenger, IRecentSyncTimesService recentSyncTimesService, IReceivablesWorkflowActivityViewModelFactory receivablesWorkflowActivityViewModelFactory, IResponsibilitySettings responsibilitySettings)
            : base(messenger, recentSyncTimesService, responsibilitySettings)
        {
            receivablesWorkflowActivityViewModelFactory.RequireNotNull("receivablesWorkflowActivityViewModelFactory");
            WorkflowActivities.AddRange(receivablesWorkflowActivityViewModelFactory.Make());
            UpdateDashboardTimestamps();
        }

        public override string ResponsibilityTitle
        {
            get { return "Receivables"; }
        }

        public override ActivityType ResponsibilityType
        {
            get { return ActivityType.Receivable; }
        }
    }
}
