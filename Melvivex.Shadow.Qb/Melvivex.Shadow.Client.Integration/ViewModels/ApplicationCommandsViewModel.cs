/*
 * Holds one list of command objects for the view to bind to. The list is created once in the
 * constructor and only its contents can change, so the bindings keep the same instance.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public class ApplicationCommandsViewModel : ObservableObject
    {
        private readonly ObservableCollection<object> _commands;

        public ApplicationCommandsViewModel()
        {
            _commands = new ObservableCollection<object>();
        }

        public ObservableCollection<object> Commands
        {
            get { return _commands; }
        }
    }
}
