/*
 * ICommand that is always enabled and forwards its parameter to the shell view model as a page
 * name.
 */
using System;
using System.Windows.Input;
using Melvivex.ShadowCastQb.ViewModels;

namespace Melvivex.ShadowCastQb.UI
{
    public class NavigateCommand : ICommand
    {
        readonly ShellViewModel _mainViewModel;
        readonly PageFactory _pageFactory;

        public NavigateCommand(ShellViewModel mainViewModel, PageFactory pageFactory)
        {
            this._mainViewModel = mainViewModel;
            this._pageFactory = pageFactory;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The parameter must be a string or null; any other type throws InvalidCastException.
            _mainViewModel.Navigate((string)parameter);
        }

        public void OnCanExecuteChanged()
        {
            // Copied to a local so that a handler removed between the check and the call cannot
            // cause a null invocation.
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
