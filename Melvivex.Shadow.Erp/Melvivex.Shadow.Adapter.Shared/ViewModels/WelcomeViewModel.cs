using System.Windows.Input;
using Castle.Core;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.Core.Shadow.BusEvents.ViewModelEvents;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    /// <summary>
    /// The view model backing the Welcome screen.
    /// </summary>
    public class WelcomeViewModel : ShadowViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the WelcomeViewModel class.
        /// </summary>
        [DoNotSelect]
        public WelcomeViewModel()
        {
            // Parameterless path, hidden from Windsor: fixed guide values, and NextCommand stays
            // null.
            this.QuickStartGuideAddress = "http://www.quickstart.example";
            this.QuickStartGuideText = "Here goes ERP quick start guide text";
        }

        /// <summary>
        /// Initializes a new instance of the WelcomeViewModel class. 
        /// </summary>
        public WelcomeViewModel(IMessenger messenger, IERPQuickStartGuideUriService erpQuickStartGuideUriService, ITelemetryLoggingService telemetryLoggingService)
            : base(messenger)
        {
            // These checks run after base(messenger) has already received the messenger.
            messenger.RequireNotNull("messenger");
            erpQuickStartGuideUriService.RequireNotNull("erpQuickStartGuideUriService");
            telemetryLoggingService.RequireNotNull("telemetryLoggingService");

            // Logged on construction, so every resolution of this view model records one welcome
            // invocation.
            telemetryLoggingService.WizardWelcomeInvoked();

            this.QuickStartGuideAddress = erpQuickStartGuideUriService.QuickStartGuideUriAddress;
            this.QuickStartGuideText = erpQuickStartGuideUriService.QuickStartGuideUriText;

            this.NextCommand = new RelayCommand(this.MoveNext);
        }

        /// <summary>
        /// Gets the Next command.
        /// </summary>
        public ICommand NextCommand { get; private set; }

        /// <summary>
        /// Gets the address for the QuickStart Guide in the ERP.
        /// </summary>
        public string QuickStartGuideAddress { get; private set; }

        /// <summary>
        /// Gets the text to display to user to view/download QuickStartGuide (web address tagged with this text).
        /// </summary>
        public string QuickStartGuideText { get; private set; }

        /// <summary>
        /// Sends a message when user has moved from Welcome viewmodel -- Welcome VM is completed.
        /// </summary>
        private void MoveNext()
        {
            // The view model changes nothing itself; moving past the welcome step is left to
            // receivers of this message.
            MessengerInstance.Send(new WelcomeVMCompletedMessage());
        }
    }
}
