/*
 * Runs first-time ERP setup as a chain of messenger completion messages. Execute starts the
 * startup manager. When that manager reports completion, the setup log-on manager runs. When that
 * one reports completion, the settings context is marked initialized and a CompletionMessage for
 * this manager is broadcast. Both handlers are registered in the constructor, so the instance must
 * exist before either stage can finish.
 */
using GalaSoft.MvvmLight.Messaging;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Core.Shadow.Managers;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class ERPInitializationManager : IERPInitializationManager
    {
        private readonly IMessenger _messenger;
        private readonly IERPStartupManager _erpStartupManager;
        private readonly IERPSetupLogOnManager _erpSetupLogOnManager;
        private readonly IErpSettingsContext _erpSettingsContext;

        public ERPInitializationManager(IMessenger messenger, IERPStartupManager erpStartupManager, IERPSetupLogOnManager erpSetupLogOnManager, IErpSettingsContext erpSettingsContext)
        {
            messenger.RequireNotNull("messenger");
            erpStartupManager.RequireNotNull("erpStartupManager");
            erpSetupLogOnManager.RequireNotNull("erpSetupLogOnManager");
            erpSettingsContext.RequireNotNull("erpSettingsContext");

            _messenger = messenger;
            _erpStartupManager = erpStartupManager;
            _erpSetupLogOnManager = erpSetupLogOnManager;
            _erpSettingsContext = erpSettingsContext;

            _messenger.Register<CompletionMessage<IERPStartupManager>>(this, x => _erpSetupLogOnManager.Execute());
            _messenger.Register<CompletionMessage<IERPSetupLogOnManager>>(this, x =>
            {
                // The flag is set before the completion message goes out, so any handler reacting
                // to that message already sees the context as initialized.
                _erpSettingsContext.IsInitialized = true;
                _messenger.Send(new CompletionMessage<IERPInitializationManager>());
            });
        }

        /// <summary>
        /// Only starts the first stage and returns; the rest of the chain runs later from the
        /// registered handlers.
        /// </summary>
        public void Execute()
        {
            _erpStartupManager.Execute();
        }
    }
}
