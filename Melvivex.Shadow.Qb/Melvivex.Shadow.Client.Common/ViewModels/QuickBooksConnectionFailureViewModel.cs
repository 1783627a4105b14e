/*
 * The retry and change-file commands both complete the same TaskCompletionSource, with true for
 * retry and false for change file. A caller awaiting Task therefore resumes after the first
 * choice. Title and Message are bindable properties that raise change notifications.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Messages;

namespace Melvivex.Shadow.Client.Common.ViewModels
{
    /// <summary>
    /// Shown when the program cannot connect to QuickBooks. Task ends when the user chooses to try
    /// again, or to pick another company file, which is asked for through the messenger.
    /// </summary>
    public class QuickBooksConnectionFailureViewModel : ObservableObject
    {
        /// <summary>
        /// TrySetResult lets only the first command complete the task; later clicks leave the
        /// result unchanged and do not throw.
        /// </summary>
        private readonly TaskCompletionSource<bool> _taskCompletionSource = new TaskCompletionSource<bool>();
        private readonly IMessenger _messenger;
        private string _title;
        private string _message;

        public QuickBooksConnectionFailureViewModel(IMessenger messenger, string message)
        {
            // Set on the field, so the initial message raises no change notification; Title stays
            // null until it is set.
            _message = message;
            _messenger = messenger;
            RetryCommand = new RelayCommand(() => _taskCompletionSource.TrySetResult(true));
            ChangeFileCommand = new RelayCommand(() =>
            {
                // The change-file request is sent before the task is completed.
                _messenger.Send(new RequestChangeFileMessage());
                _taskCompletionSource.TrySetResult(false);
            });
        }

        public string Title
        {
            get { return _title; }
            set
            {
                // No notification is raised when the value is unchanged.
                if (_title == value) return;
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                if (_message == value) return;
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public ICommand RetryCommand { get; private set; }

        public ICommand ChangeFileCommand { get; private set; }

        public Task Task
        {
            // Exposed as a plain Task, so awaiting it does not return which command was chosen.
            get { return _taskCompletionSource.Task; }
        }
    }
}
