/*
 * Holds the text shown when authorizing a company file fails, plus a command that leads back out
 * of that screen; ConfigurationController fills it from the faulted authorization task and points
 * BackCommand at file selection.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Client.QbSettings.QbConnect
{
    public class AuthorizationFailureViewModel : ObservableObject
    {
        private string _detail;

        private string _message;

        private string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                // Assigning an equal string returns early, so bindings get a change notification
                // only when the text really changes; Message and Detail use the same guard.
                if (_title == value)
                {
                    return;
                }
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                if (_message == value)
                {
                    return;
                }
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public string Detail
        {
            get { return _detail; }
            set
            {
                if (_detail == value)
                {
                    return;
                }
                _detail = value;
                RaisePropertyChanged(() => Detail);
            }
        }

        public ICommand BackCommand { get; set; }
    }
}
