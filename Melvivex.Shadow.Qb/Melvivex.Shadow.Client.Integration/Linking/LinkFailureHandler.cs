/*
 * Reports the results of an add operation. The whole result array is sent as one LinkFailures
 * telemetry message. Entities whose LinkStatus is Duplicate are then shown in a duplicates view,
 * and that view's result is returned. With no duplicates, a new empty result comes back and
 * nothing is shown.
 */
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.Linking
{
    public class LinkFailureHandler : ILinkFailureHandler
    {
        private readonly IMessenger _messenger;
        private readonly IWorkflowManager _workflowManager;
        /// <summary>
        /// Kept only to pass into the duplicates view model.
        /// </summary>
        private readonly ILogManager _logManager;
        private readonly IWorkflowRenderer _workflowRenderer;

        public LinkFailureHandler(IMessenger messenger, IWorkflowManager workflowManager, ILogManager logManager, IWorkflowRenderer workflowRenderer)
        {
            _messenger = messenger;
            _workflowManager = workflowManager;
            _logManager = logManager;
            _workflowRenderer = workflowRenderer;
        }

        public async Task<EmptyWorkflowResult> LogAndDisplayFailedLinksAsync(IUnlinkedEntity[] addResults)
        {
            _messenger.Send(new SingleValueTelemetryMessage 
            { 
                ContextId = TelemetryContextProvider.ContextId,
                Name = "LinkFailures",
                Session = TelemetryContextProvider.TelemetrySession,
                Value = addResults
            });
            // Only Duplicate triggers the view; FailedToLink and other statuses are reported
            // through telemetry alone.
            var duplicates = addResults.Where(x => x.LinkStatus == LinkStatus.Duplicate).ToArray();
            if (duplicates.Any())
            {
                return await this.DisplayDuplicateEntities(duplicates);
            }
            else
            {
                return new EmptyWorkflowResult();
            }
        }

        private async Task<EmptyWorkflowResult> DisplayDuplicateEntities(IUnlinkedEntity[] duplicates)
        {
            var lvmDuplicate = new DuplicateEntitiesNotAddedViewModel(_workflowManager, _logManager, duplicates);
            WorkflowResult<EmptyWorkflowResult> wr = await _workflowRenderer.PublishViewAsync(lvmDuplicate);
            // The view's Result is handed back to the caller as is.
            return wr.Result;
        }
    }
}
