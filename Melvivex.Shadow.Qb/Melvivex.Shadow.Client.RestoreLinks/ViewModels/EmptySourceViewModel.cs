/*
 * An async view model that takes no input: it builds a header message from the entity type, always
 * allows completion, and returns an empty result whether it is completed or cancelled.
 */
namespace Melvivex.Shadow.Client.RestoreLinks.ViewModels
{
    using System;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.RestoreLinks.Properties;
    using RalveVio.Core.Log;

    public class EmptySourceViewModel : 
        AsyncViewModel<EmptyWorkflowResult>
    {
        public EmptySourceViewModel(
            IWorkflowManager workflowManager,
            ILogManager logManager)
            : base(workflowManager, logManager)
        {
        }

        public string HeaderText
        {
            get
            {
                // TypeOfEntity must be set before this is read, because ToLower is called on it.
                // For example, "Vendor" is lowered to "vendor" using the current culture and
                // placed into the resource format string.
                return string.Format(Resources.NoTradingPartnerToLinkMessage, this.TypeOfEntity.ToLower());
            }
        }

        public string TypeOfEntity { get; set; }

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
