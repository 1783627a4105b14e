/*
 * Shows a workflow step saying the accounting-package session closed. Header and description are
 * both resource strings, so this view model holds no state of its own. Complete is always enabled,
 * and complete and cancel both return an empty result, which leaves the workflow status as the
 * only outcome.
 */
using Melvivex.Shadow.Client.Common.ViewModels;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    using Properties;
    using Workflow;

    public class AccountingPackageSessionClosedViewModel : AsyncViewModel<EmptyWorkflowResult>
    {
        public AccountingPackageSessionClosedViewModel(IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
           
        }

        public static string HeaderText
        {
            get { return Resources.SessionClosedHeaderText; }
        }

        public static string Description
        {
            get { return Resources.SessionClosedDescription; }
        }

        protected override bool CanComplete()
        {
            return true;
        }

        protected override EmptyWorkflowResult OnComplete()
        {
            return new EmptyWorkflowResult();
        }

        protected override EmptyWorkflowResult OnCancel()
        {
            return new EmptyWorkflowResult();
        }
    }
}
