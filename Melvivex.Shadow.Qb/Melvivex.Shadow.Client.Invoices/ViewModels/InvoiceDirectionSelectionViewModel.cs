/*
 * Workflow step that asks which way invoices should sync. Each of the two relay commands stores
 * its InvoicesWorkflowType in a field and then executes the base CompleteCommand. OnComplete hands
 * back the stored choice, and cancelling yields None. CanComplete always returns true, so
 * completion is never blocked by this step.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Client.Integration.Workflow;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Invoices.Properties;
using Melvivex.Shadow.Client.Integration.ViewModels;

namespace Melvivex.Shadow.Client.Invoices.ViewModels
{
    public class InvoiceDirectionSelectionViewModel : AsyncViewModel<InvoicesWorkflowType>
    {
        #region Fields

        /// <summary>
        /// Holds the chosen direction. It must be assigned before CompleteCommand runs, because
        /// OnComplete reads it.
        /// </summary>
        private InvoicesWorkflowType _workflowType;

        #endregion

        #region Public properties

        public string HeaderText { get { return Resources.DirectionSelectionHeaderText; } }
        public ICommand SelectPushInvoicesUpCommand { get; set; }
        public ICommand SelectInvoicesDownCommand { get; set; }

        #endregion

        #region Constructor

        public InvoiceDirectionSelectionViewModel(IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            SelectPushInvoicesUpCommand = new RelayCommand(OnSelectPushInvoicesUp);
            SelectInvoicesDownCommand = new RelayCommand(OnSelectInvoicesDown);
        }

        #endregion

        #region Public methods

        public void OnSelectPushInvoicesUp()
        {
            _workflowType = InvoicesWorkflowType.InvoicesUp;
            // The field is set first so that the completion triggered here reads InvoicesUp rather
            // than an earlier value.
            CompleteCommand.Execute(null);
        }

        public void OnSelectInvoicesDown()
        {
            _workflowType = InvoicesWorkflowType.InvoicesDown;
            // Same order as above: store InvoicesDown, then complete.
            CompleteCommand.Execute(null);
        }

        protected override bool CanComplete() { return true; }

        protected override InvoicesWorkflowType OnComplete() { return _workflowType; }

        protected override InvoicesWorkflowType OnCancel() { return InvoicesWorkflowType.None; }

        #endregion
    }
}
