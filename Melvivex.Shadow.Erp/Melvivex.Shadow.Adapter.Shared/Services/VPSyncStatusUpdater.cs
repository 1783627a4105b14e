/*
 * Each UpdateSyncStatus call sends one CompletionMessage typed by IVPSyncStatusUpdater on the
 * injected messenger. Only receivers registered for that exact message type get it.
 */
using GalaSoft.MvvmLight.Messaging;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class VPSyncStatusUpdater : IVPSyncStatusUpdater
    {
        private readonly GalaSoft.MvvmLight.Messaging.IMessenger _messenger;

        public VPSyncStatusUpdater(IMessenger messenger)
        {
            CodeContractExtensions.RequireNotNull(messenger, "messenger");
            _messenger = messenger;
        }

        public void UpdateSyncStatus(string status)
        {
            _messenger.Send(new CompletionMessage<IVPSyncStatusUpdater>());
        }
    }
}
