/*
 * Base for checklist steps whose Next command sends a ChecklistVMCompletedMessage on the
 * messenger. Each subclass decides through AllowNextCommand when that command may run.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Core.Shadow.BusEvents.ViewModelEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public abstract class ChecklistViewModelBase : ShadowViewModelBase
    {
        IMessenger _messenger;

        protected ChecklistViewModelBase(IMessenger messenger)
            : base(messenger)
        {
            messenger.RequireNotNull("messenger");

            _messenger = messenger;

            // The lambda reads AllowNextCommand on every CanExecute query, so a subclass's answer
            // can change over time.
            NextCommand = new RelayCommand(MoveNext, () => AllowNextCommand);
        }

        public abstract bool AllowNextCommand { get; }

        public ICommand NextCommand { get; private set; }

        private void MoveNext()
        {
            _messenger.Send(new ChecklistVMCompletedMessage());
        }
    }
}
