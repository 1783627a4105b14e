/*
 * Runs the VP log-on and then the ERP log-on, chained through the messenger. The end of the VP
 * step starts the ERP step. The end of the ERP step is broadcast as
 * CompletionMessage<ILogOnManager>.
 */
using GalaSoft.MvvmLight.Messaging;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Managers;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class LogOnManager : ILogOnManager
    {
        private readonly IMessenger                                   _messenger;
        private readonly IVpLogOnManager                              _vpLogOnManager;
        private readonly IErpLogOnManager                             _erpLogOnManager;

        public LogOnManager(IMessenger messenger, 
                            IVpLogOnManager vpLogOnManager, 
                            IErpLogOnManager erpLogOnManager)
        {
            messenger.RequireNotNull("messenger");
            vpLogOnManager.RequireNotNull("vpLogOnManager");
            erpLogOnManager.RequireNotNull("erpLogOnManager");

            _messenger = messenger;
            _vpLogOnManager = vpLogOnManager;
            _erpLogOnManager = erpLogOnManager;
            
            _messenger.Register<CompletionMessage<IVpLogOnManager>>(this, _ => _erpLogOnManager.Execute());
            _messenger.Register<CompletionMessage<IErpLogOnManager>>(this, _ => _messenger.Send(new CompletionMessage<ILogOnManager>()));
        }

        /// <summary>
        /// The company-switch flag goes only to the VP log-on; the ERP step that follows is started
        /// with no arguments.
        /// </summary>
        public void Execute(bool switchingMelvivexCompany)
        {
            _vpLogOnManager.Execute(switchingMelvivexCompany);
        }
    }
}
