/*
 * Wraps one workflow activity for display while it runs. Replacing the activity raises a change
 * notification; the check is by reference, so setting the same object again raises none.
 */
using GalaSoft.MvvmLight;
using Melvivex.Shadow.Domain;

namespace Melvivex.Shadow.ViewModels
{
    public class WorkflowInProgressViewModel : ObservableObject
    {
        private WorkflowActivityViewModel _workflowActivity;

        public WorkflowInProgressViewModel(WorkflowActivityViewModel workflowActivity)
        {
            _workflowActivity = workflowActivity;
        }

        public WorkflowActivityViewModel WorkflowActivity
        {
            get { return _workflowActivity; }
            set
            {
                if (_workflowActivity != value)
                {
                    _workflowActivity = value;
                    RaisePropertyChanged(() => WorkflowActivity);
                }
            }
        }
    }
}
