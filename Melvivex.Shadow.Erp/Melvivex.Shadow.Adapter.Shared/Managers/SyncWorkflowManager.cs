/*
 * Starts and stops background polling for sync data. Execute initializes the sync agent and
 * returns early if the agent cannot sync. Otherwise it starts four polling services, subscribes to
 * UI messages that force immediate polls, and announces InitializationCompletedMessage. A
 * SwitchCompanyMessage undoes all of this through StopExecuting. The subscriptions and running
 * pollers are the state shared between Execute and StopExecuting, so Execute has to run again
 * after a company switch to resume polling.
 */
using log4net;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Services.Polling;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
	public class SyncWorkflowManager : ISyncWorkflowManager
	{
		private readonly IMessenger _messenger;
		private readonly ISyncAgent _syncAgent;
		private readonly IRecordsToSyncCountPollingService _recordsToSyncCountPollingService;
		private readonly IPaymentsSyncPreviewPollingService _paymentPreviewPollingService;
        private readonly IReceivablesSyncPreviewPollingService _receivablesPreviewPollingService;
        private readonly IPayablesSyncPreviewPollingService _payablesPreviewPollingService;

        public SyncWorkflowManager(IMessenger messenger, 
		                           ISyncAgent syncAgent, 
                                   IRecordsToSyncCountPollingService recordsToSyncCountPollingService,
                                   IPaymentsSyncPreviewPollingService paymentPreviewPollingService,
                                   IReceivablesSyncPreviewPollingService receivablesPreviewPollingService,
                                   IPayablesSyncPreviewPollingService payablesPreviewPollingService)
		{
            messenger.RequireNotNull("messenger");
            recordsToSyncCountPollingService.RequireNotNull("recordsToSyncCountPollingService");
            paymentPreviewPollingService.RequireNotNull("paymentPreviewPollingService");
            receivablesPreviewPollingService.RequireNotNull("receivablesPreviewPollingService");
            payablesPreviewPollingService.RequireNotNull("payablesPreviewPollingService");
            
            _messenger = messenger;
			_syncAgent = syncAgent;
            _recordsToSyncCountPollingService = recordsToSyncCountPollingService;
            _paymentPreviewPollingService = paymentPreviewPollingService;
            _receivablesPreviewPollingService = receivablesPreviewPollingService;
            _payablesPreviewPollingService = payablesPreviewPollingService;

            // Logs each construction, which shows in the log how many instances the container
            // creates.
            LogManager.GetLogger(GetType()).Info($"New Instance Created: {GetType().FullName}");
        }

		public void Execute()
		{
			_syncAgent.Initialize();

            // When the agent cannot sync, nothing is polled or subscribed, and
            // InitializationCompletedMessage is never sent.
            if (!_syncAgent.CanSync)
			    return;

            _recordsToSyncCountPollingService.StartPolling();
            _paymentPreviewPollingService.StartPolling();
            _receivablesPreviewPollingService.StartPolling();
            _payablesPreviewPollingService.StartPolling();

            // These subscriptions are added only after polling has started, so a forced PollNow
            // always targets a running service.
            _messenger.Register<MainRegionChangedMessage>(this, _ => _recordsToSyncCountPollingService.PollNow());
            _messenger.Register<SyncFilterSavedMessage>(this, _ => _recordsToSyncCountPollingService.PollNow());
            _messenger.Register<SyncPreviewPollNowMessage>(this, OnSyncPreview);
            _messenger.Register<SwitchCompanyMessage>(this, _ => StopExecuting());

            // Sent last, after the pollers are running and the handlers are registered.
            _messenger.Send(new InitializationCompletedMessage());
		}

	    /// <summary>
	    /// The record count is always refreshed first. Then only the preview matching the chosen
	    /// option is polled. For example, CreateReceivable polls the count and the receivables
	    /// preview. Any option not listed refreshes only the count.
	    /// </summary>
	    private void OnSyncPreview(SyncPreviewPollNowMessage obj)
	    {
            _recordsToSyncCountPollingService.PollNow();
            switch (obj.SyncOption)
            {
                case SyncOptionsEnum.CreatePayable:
                    _payablesPreviewPollingService.PollNow();
                    break;
                case SyncOptionsEnum.CreateReceivable:
                    _receivablesPreviewPollingService.PollNow();
                    break;
                case SyncOptionsEnum.CreatePayment:
                    _paymentPreviewPollingService.PollNow();
                    break;
            }
        }

        /// <summary>
        /// Runs on SwitchCompanyMessage. It unregisters all four message types, including its own
        /// trigger, and then stops every poller, leaving the manager idle until Execute is called
        /// again.
        /// </summary>
        private void StopExecuting()
        {
            _messenger.Unregister<SwitchCompanyMessage>(this);
            _messenger.Unregister<MainRegionChangedMessage>(this);
            _messenger.Unregister<SyncFilterSavedMessage>(this);
            _messenger.Unregister<SyncPreviewPollNowMessage>(this);

            _recordsToSyncCountPollingService.StopPolling();
            _paymentPreviewPollingService.StopPolling();
            _receivablesPreviewPollingService.StopPolling();
            _payablesPreviewPollingService.StopPolling();
        }
    }
}
