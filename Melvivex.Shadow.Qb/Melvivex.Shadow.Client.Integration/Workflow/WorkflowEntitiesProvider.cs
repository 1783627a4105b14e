/*
 * Decorates another entities provider. Each GetEntities call first publishes a loading view for
 * the given system and message through the renderer, then returns whatever the wrapped provider
 * yields, unchanged. The view is published before the inner call, even when that provider returns
 * nothing.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Integration.Workflow
{
    public class WorkflowEntitiesProvider<T> : IEntitiesProvider<T>
    {
        private readonly string _message;
        private readonly CommunicatingSystem _system;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IEntitiesProvider<T> _entitiesProvider;

        public WorkflowEntitiesProvider(string message, CommunicatingSystem system, IWorkflowRenderer workflowRenderer, IEntitiesProvider<T> entitiesProvider) {
            _message = message;
            _system = system;
            _workflowRenderer = workflowRenderer;
            _entitiesProvider = entitiesProvider;
        }

        public IEnumerable<T> GetEntities() {
            _workflowRenderer.PublishLoadingView(_system, _message);
            return _entitiesProvider.GetEntities();
        }
    }
}
