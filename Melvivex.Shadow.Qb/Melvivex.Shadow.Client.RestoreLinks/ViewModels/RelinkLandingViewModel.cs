using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.RestoreLinks.ViewModels
{
    /// <summary>
    /// First step of restoring links: the user picks customers or vendors and the step completes
    /// right away with that choice; cancel yields None.
    /// </summary>
    public class RelinkLandingViewModel : AsyncViewModel<LinkingSelection>
    {
        private LinkingSelection _selection;

        public RelinkLandingViewModel(IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            SelectCustomersCommand = new RelayCommand(() => Select(LinkingSelection.Customers));
            SelectVendorsCommand = new RelayCommand(() => Select(LinkingSelection.Vendors));
        }

        public string HeaderText { get { return Properties.Resources.WorkflowHeader; } }

        public ICommand SelectCustomersCommand { get; private set; }

        public ICommand SelectVendorsCommand { get; private set; }

        private void Select(LinkingSelection selection)
        {
            // Stored before CompleteCommand runs, because OnComplete reads it.
            _selection = selection;
            CompleteCommand.Execute(null);
        }

        protected override bool CanComplete() { return true; }

        protected override LinkingSelection OnComplete() { return _selection; }

        protected override LinkingSelection OnCancel() { return LinkingSelection.None; }
    }
}
