/*
 * Shows the step where the user confirms that the chosen company file is open before authorization
 * runs. Ticking ConfirmOpen swaps ActionModel to the authorization panel and enables NextCommand,
 * and NextCommand calls the supplied authorize action at most once per instance.
 */
using System.Linq;

namespace Melvivex.Shadow.Client.QbSettings.QbConnect
{
    using System;
    using System.Windows.Input;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;

    using Melvivex.Shadow.Core.Diagnostics;

    public class OpenFileViewModel : ObservableObject
    {
        private readonly Action authorizeAction;

        private readonly AuthorizeFileViewModel authorizeModel;

        private readonly string selectedFilePath;

        private object actionModel;

        private bool confirmOpen;

        private bool authorized;

        public OpenFileViewModel(AuthorizeFileViewModel authorizeModel, Action authorizeAction, string selectedFilePath = "")
        {
            Telemetry.Info("SyncAgent.QB.Configure.OpenFile");

            this.authorizeModel = authorizeModel;
            this.selectedFilePath = selectedFilePath;
            this.authorizeAction = authorizeAction;
            this.authorized = false;

            // CanRunAuthorize is the command's guard, so Next is enabled only after confirmation
            // and before the first run.
            NextCommand = new RelayCommand(RunAuthorize, () => CanRunAuthorize);
        }

        public ICommand PreviousCommand { get; set; }

        public ICommand NextCommand { get; set; }

        public bool CanRunAuthorize
        {
            get
            {
                return confirmOpen && !authorized;
            }
        }

        public string QuickBooksFileName
        {
            get
            {
                // Takes the text after the last backslash, e.g. C:\Data\Co.qbw gives Co.qbw; a
                // path without backslashes comes back whole, and an empty path gives an empty
                // name.
                return selectedFilePath.Split('\\').LastOrDefault() ?? "QuickBooks";
            }
        }

        public bool ConfirmOpen
        {
            get
            {
                return confirmOpen;
            }
            set
            {
                if (confirmOpen == value)
                {
                    return;
                }

                confirmOpen = value;
                RaisePropertyChanged(() => ConfirmOpen);
                // CanRunAuthorize is derived from confirmOpen, so it is announced too, and then
                // ActionModel follows the new value.
                RaisePropertyChanged(() => CanRunAuthorize);
                ConfirmChanged();
            }
        }

        public object ActionModel
        {
            get
            {
                return actionModel;
            }
            set
            {
                if (actionModel == value)
                {
                    return;
                }

                actionModel = value;
                RaisePropertyChanged(() => ActionModel);
            }
        }

        private void ConfirmChanged()
        {
            if (confirmOpen)
            {
                ActionModel = authorizeModel;
            }
            else
            {
                ActionModel = null;
            }
        }

        /// <summary>
        /// Static, so the lock is shared by every instance.
        /// </summary>
        private static readonly object syncRoot = new object();

        private void RunAuthorize()
        {
            // The check, the authorized flag and the action all run under the lock, so a second
            // Next, even one arriving while the first is still inside authorizeAction, finds
            // CanRunAuthorize false and returns.
            lock (syncRoot)
            {
                if (!CanRunAuthorize)
                {
                    return;
                }

                authorized = true;
                RaisePropertyChanged(() => CanRunAuthorize);

                authorizeAction();
            }
        }
    }
}
