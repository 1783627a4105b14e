/*
 * Backs a validation error view. ValidationErrorPrompt picks a resource heading from ErrorSource,
 * and CloseCommand sends a parameterless InvokeViewModelMessage on the injected messenger.
 */
namespace Melvivex.Shadow.ViewModels {
    using BusEvents;
    using CommonUI.ViewModels;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using Properties;

    public class MelvivexValidationErrorViewModel : ExtendedViewModelBase {
        public MelvivexValidationErrorViewModel(IMessenger messenger)
            : base(messenger) {
            CloseCommand = new RelayCommand(() => MessengerInstance.Send(new InvokeViewModelMessage()));
        }

        public RelayCommand CloseCommand { get; private set; }

        public string ValidationErrorPrompt {
            get {
                // Sources other than SyncAgentValidation and Melvivex give an empty prompt.
                // ErrorSource and ValidationMessage raise no change notification, so they need to
                // be set before the view binds.
                if (ErrorSource == ValidationErrorSource.SyncAgentValidation) {
                    return Resources.SyncAgentValidationErrorPrompt;
                }
                if (ErrorSource == ValidationErrorSource.Melvivex) {
                    return Resources.MelvivexValidationErrorPrompt;
                }
                return string.Empty;
            }
        }

        public string ValidationMessage { get; set; }

        public ValidationErrorSource ErrorSource { get; set; }
    }
}
