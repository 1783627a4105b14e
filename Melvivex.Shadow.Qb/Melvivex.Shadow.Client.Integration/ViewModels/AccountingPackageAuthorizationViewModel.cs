/*
 * Shows a workflow step reporting a failed accounting-package authorization. The header comes from
 * a resource string and the description from the permissions exception passed in. Completion is
 * always allowed, and both complete and cancel return an empty result, so the caller learns the
 * outcome only from the workflow status.
 */
using Melvivex.Shadow.Client.Common.ViewModels;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    using Shadow.Domain.Sync;
    using Properties;
    using Workflow;

    public class AccountingPackageAuthorizationViewModel : AsyncViewModel<EmptyWorkflowResult>
    {
        /// <summary>
        /// Held only so Description can read OperationDescription. It is not null-checked, so a
        /// null exception fails only when Description is read.
        /// </summary>
        private readonly AccountingPackagePermissionsException _permissionsException;

        public AccountingPackageAuthorizationViewModel(AccountingPackagePermissionsException permissionsException, 
            IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            _permissionsException = permissionsException;
        }

        public static string HeaderText
        {
            get { return Resources.FailedQuickBooksAuthorizationHeaderText; }
        }

        public string Description
        {
            get { return _permissionsException.OperationDescription; }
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
