/*
 * Shows a page telling the user that a sync action could not run because permissions are missing.
 * Header, body and footer text come from resources, and the body fills the sync action into a
 * resource format string. The constructor turns each permission key into a display label.
 * Completing and cancelling both end the page with an empty workflow result.
 */
namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;

    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using RalveVio.Core.Log;

    using Resource = Melvivex.Shadow.Client.Integration.Properties.Resources;

    public class FailedAuthorizationViewModel : AsyncViewModel<EmptyWorkflowResult>
    {
        private readonly string _syncAction;
        /// <summary>
        /// Maps permission keys to display labels. A key missing from this table makes the
        /// constructor throw KeyNotFoundException, so a new permission needs an entry here.
        /// </summary>
        private readonly Dictionary<string, string> _permissionViewMapper = new Dictionary<string, string>
        {
            { "ApproveBills", "Approve Bills" },
            { "CreateCheck", "Create Check" },
            { "ManageContacts", "Manage Contacts" },
            { "ModifyBills", "Modify Bills" },
            { "ModifyInvoices", "Modify Invoices" },
            { "UnvoidInvoices", "Unvoid Invoices" },
            { "VoidInvoices", "Void Invoices" },
        };

        public FailedAuthorizationViewModel(IWorkflowManager workflowManager, ILogManager logManager, string syncAction, string[] missingPermissions)
            : base(workflowManager, logManager)
        {
            _syncAction = syncAction;
            // Labels keep the input order; for example { "VoidInvoices", "CreateCheck" } becomes {
            // "Void Invoices", "Create Check" }.
            MissingPermissions = missingPermissions.Select(x => _permissionViewMapper[x]).ToArray();
        }

        public static string HeaderText
        {
            get { return Resource.FailedAuthorizationHeaderText; }
        }

        protected override bool CanComplete()
        {
            return true;
        }

        public string BodyText
        {
            get
            {
                return string.Format(Resource.FailedAuthorizationBodyText, _syncAction);
            }
        }

        public string[] MissingPermissions { get; }

        public string FooterText
        {
            get { return Resource.FailedAuthorizationFooterText; }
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
