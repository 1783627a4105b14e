/*
 * Asks the user to back up the ERP database, waits for that step to finish, and then runs the VP
 * database creation sequence. The backup view model comes from the shared factory in the
 * constructor, and the same instance is used on each Execute.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class VPDbCreatorManager : IVPDbCreatorManager
    {
        private readonly IMessenger                  _messenger;
        private readonly IBackupERPDbViewModel       _backupERPDbViewModel;
        private readonly IVPDbCreateSequenceManager  _vpDbCreateSequenceManager;

        public VPDbCreatorManager(IMessenger messenger, 
                                  ISharedViewModelFactory sharedViewModelFactory,
                                  IVPDbCreateSequenceManager vpDbCreateSequenceManager)
        {
            messenger.RequireNotNull("messenger");
            sharedViewModelFactory.RequireNotNull("sharedViewModelFactory");
            vpDbCreateSequenceManager.RequireNotNull("vpDbCreateSequenceManager");

            _messenger = messenger;
            _backupERPDbViewModel = sharedViewModelFactory.BackupERPDatabase;
            _vpDbCreateSequenceManager = vpDbCreateSequenceManager;
        }

        public void Execute()
        {
            _messenger.Send(new InvokeViewModelMessage(_backupERPDbViewModel));
            // Wait blocks the calling thread until the view model's completion source finishes. If
            // that task faults or is canceled, Wait throws an AggregateException and the creation
            // sequence does not run.
            _backupERPDbViewModel.CompletionSource.Task.Wait();
            _vpDbCreateSequenceManager.Execute();
        }
    }
}
