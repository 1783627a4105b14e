/*
 * Backs a step asking the user to confirm an ERP database backup before sync database objects are
 * created. The create command stays disabled until BackupConfirmed is true. Running it completes
 * CompletionSource, so code awaiting that task can go on. The close command asks for confirmation
 * and closes the application on Yes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.CommandWpf;
using Castle.Core;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Resources;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Core.Shadow.BusEvents.ViewModelEvents;
using Melvivex.Shadow.ViewModels;
using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class BackupERPDatabaseViewModel : ShadowViewModelBase, IBackupERPDbViewModel
    {
        /// <summary>
        /// Castle.Core's DoNotSelect keeps the container from choosing this constructor. It sets
        /// only the fixed prompt texts and leaves the commands, closer and completion source null.
        /// </summary>
        [DoNotSelect]
        public BackupERPDatabaseViewModel()
        {
            Prompt = "Your sync agent database objects need to be created in ERP.  Please confirm you have a current backup of your ERP databases.  If not, Cancel and restart this process when you have a current backup.";
            ConfirmCheckText = "Yes, I do have a current backup of the ERP databases.";
        }

        readonly IApplicationCloser _applicationCloser;

        public BackupERPDatabaseViewModel(
            IERPStringResources stringResources,
            IApplicationCloser applicationCloser)
        {
            stringResources.RequireNotNull("stringResources");
            applicationCloser.RequireNotNull("applicationCloser");

            _applicationCloser = applicationCloser;

            // BackupConfirmed is a plain auto-property with no change notification. The enabled
            // state therefore updates only when the command's CanExecute is queried again.
            CreateCommand = new RelayCommand(OnCreateCommand, IsCreateCommandEnabled);

            CloseCommand = new RelayCommand(OnCloseCommand);

            Prompt = stringResources.CreateSyncDbObjectsPrompt;
            ConfirmCheckText = stringResources.CreateSyncDbObjectsConfirmCheckText;

            // Created once per instance. Because OnCreateCommand uses TrySetResult, repeated
            // clicks do not throw.
            CompletionSource = new TaskCompletionSource<object>();
        }

        public TaskCompletionSource<object> CompletionSource { get; private set; }

        public override string ConfirmExitMessage
        {
            get { return Melvivex.Shadow.Adapter.Shared.Properties.Resources.ConfirmExitInitialization; }
        }

        private void OnCloseCommand()
        {
            bool exit = true;
            // exit starts true and only the No callback clears it. The check below therefore
            // relies on Confirm running its callback before it returns.
            NotificationManager.Confirm("Yes", "No", ConfirmExitMessage,
                () => { },
                () => { exit = false; });

            if (exit)
                _applicationCloser.Execute();
        }

        private void OnCreateCommand()
        {
            CompletionSource.TrySetResult(null);
        }

        private bool IsCreateCommandEnabled()
        {
            return BackupConfirmed;
        }

        public bool BackupConfirmed { get; set; }

        public RelayCommand CreateCommand { get; private set; }
        public RelayCommand CloseCommand { get; private set; }

        public string Prompt { get; private set; }

        public string ConfirmCheckText { get; private set; }        
    }
}
