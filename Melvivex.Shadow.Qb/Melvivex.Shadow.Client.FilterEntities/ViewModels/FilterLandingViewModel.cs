/*
 * Landing view where the user chooses which entity type to filter. Each command resolves the
 * shared task with a Complete result carrying its type, and that resolved task is what the
 * renderer awaits; completion reads the chosen type back from it, and cancel yields the enum's
 * default value.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.FilterEntities.ViewModels
{
    public class FilterLandingViewModel : AsyncViewModel<EntityType>
    {
        public FilterLandingViewModel(IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            // TrySetResult leaves an already resolved task untouched, so a second click after the
            // first pick is ignored.
            FilterCustomers = new RelayCommand(
                () => TaskCompletionSource.TrySetResult(
                    new WorkflowResult<EntityType>(WorkflowStatus.Complete, EntityType.Customer)));
            FilterVendors = new RelayCommand(
                () => TaskCompletionSource.TrySetResult(
                    new WorkflowResult<EntityType>(WorkflowStatus.Complete, EntityType.Vendor)));
        }

        /// <summary>
        /// The explanation text comes straight from the resources.
        /// </summary>
        public string ExplanationText
        {
            get { return Properties.Resources.FilterLandingExplanationMessage; }
        }

        public ICommand FilterCustomers { get; private set; }
        public ICommand FilterVendors { get; private set; }

        /// <summary>
        /// Completion is always allowed, whatever has been chosen.
        /// </summary>
        protected override bool CanComplete()
        {
            return true;
        }

        /// <summary>
        /// Reads the type stored by the command; .Result waits if the task has not yet been
        /// resolved.
        /// </summary>
        protected override EntityType OnComplete()
        {
            return TaskCompletionSource.Task.Result.Result;
        }

        /// <summary>
        /// default(EntityType) is the enum's zero value, whichever member that is.
        /// </summary>
        protected override EntityType OnCancel()
        {
            return default(EntityType);
        }
    }
}
