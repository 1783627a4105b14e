/*
 * Chains the sync agent's start-up steps together through completion messages. Execute runs the
 * log-on manager. When a CompletionMessage for ILogOnManager arrives, the handler set up in the
 * constructor resolves a new IVPDbManager, subscribes to that manager's completion using the
 * manager itself as the token, and then runs it. When that completion arrives, the sync workflow
 * runs.
 */
using GalaSoft.MvvmLight.Messaging;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Managers;
using Castle.Windsor;

namespace Melvivex.Shadow
{

    public class SyncAgentWorkflowManager
    {
        private readonly IMessenger _messenger;
        private readonly ILogOnManager _logOnManager;
        private readonly IWindsorContainer _container;
        private readonly ISyncWorkflowManager _syncWorkflowManager;
        private readonly ISyncAgent _syncAgent;

        public SyncAgentWorkflowManager(IMessenger messenger, ILogOnManager logOnManager, IWindsorContainer container, ISyncWorkflowManager syncWorkflowManager, ISyncAgent syncAgent)
        {
            messenger.RequireNotNull("messenger");
            logOnManager.RequireNotNull("logOnManager");
            container.RequireNotNull("container");
            syncWorkflowManager.RequireNotNull("syncWorkflowManager");

            _messenger = messenger;
            _logOnManager = logOnManager;
            _container = container;
            _syncWorkflowManager = syncWorkflowManager;
            _syncAgent = syncAgent;

            _messenger.Register<CompletionMessage<ILogOnManager>>(this, x =>
            {
                var db = _container.Resolve<IVPDbManager>();

                // The subscription is made before db.Execute so that a completion sent during
                // Execute is still received. The token limits it to messages sent for this
                // particular db instance.
                _messenger.Register<CompletionMessage<IVPDbManager>>(this, db, _ =>
                {
                    _syncWorkflowManager.Execute();
                });

                db.Execute();
            });
        }

        public void Execute(bool switchingMelvivexCompany)
        {
            // For example, when switching company the sync agent's initialized state is reset
            // before log-on; the bootstrapper passes false and so skips this.
            if (switchingMelvivexCompany)
            {
                _syncAgent.ResetInitialized();
            }

            _logOnManager.Execute(switchingMelvivexCompany);
        }
    }
}
