using System.Collections.Generic;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.RestoreLinks.ViewModels
{
    /// <summary>
    /// The last step of restoring links: lists the relinked and added trading partners with the
    /// link status each ended with, until the user closes it.
    /// </summary>
    public class ConfirmationViewModel : AsyncViewModel
    {
        public ConfirmationViewModel(IEnumerable<TradingPartner> items, string headerText, IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            Items = items;
            HeaderText = headerText;
        }

        public string HeaderText { get; private set; }

        public IEnumerable<TradingPartner> Items { get; private set; }
    }
}
