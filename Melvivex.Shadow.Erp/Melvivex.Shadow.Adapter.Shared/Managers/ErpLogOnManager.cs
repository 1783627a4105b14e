/*
 * Shows the ERP log-on view if setup has already been done, and otherwise runs ERP initialization
 * first. Both paths end in a completion message: either the log-on view model's or the
 * initialization manager's. This class maps either one to CompletionMessage<IErpLogOnManager> for
 * LogOnManager.
 */
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public class ErpLogOnManager : IErpLogOnManager
    {
		private readonly IMessenger _messenger;
		private readonly IErpSettingsContext _erpSettingsContext;
		private readonly IERPViewModelFactory _erpViewModelFactory;
		private readonly IERPInitializationManager _erpInitializationManager;
		private readonly ILog _log;

		public ErpLogOnManager(IMessenger messenger, IErpSettingsContext erpSettingsContext, IERPViewModelFactory erpViewModelFactory, IERPInitializationManager erpInitializationManager)
		{
            messenger.RequireNotNull("messenger");
            erpSettingsContext.RequireNotNull("erpSettingsContext");
            erpViewModelFactory.RequireNotNull("erpViewModelFactory");
            erpInitializationManager.RequireNotNull("erpInitializationManager");

			_messenger = messenger;
			_erpSettingsContext = erpSettingsContext;
			_erpViewModelFactory = erpViewModelFactory;
			_erpInitializationManager = erpInitializationManager;

			_log = LogManager.GetLogger(GetType());

			_messenger.Register<CompletionMessage<IErpLogOnViewModel>>(this, _ => OnCompleted());
			// When initialization has just run, its completion alone ends this stage, and no
			// log-on view is shown afterwards.
			_messenger.Register<CompletionMessage<IERPInitializationManager>>(this, _ => OnCompleted());
		}

		public void Execute()
		{
			// IsInitialized is set to true by ERPInitializationManager when its chain finishes, so
			// later runs take this branch.
			if (_erpSettingsContext.IsInitialized)
			{
				_log.InfoFormat("User has initialized");
				_messenger.Send(new InvokeViewModelMessage(_erpViewModelFactory.ErpLogOn));
				return;
			}

			_log.InfoFormat("User has not initialized");
			_erpInitializationManager.Execute();
		}

		/// <summary>
		/// Shared by both registered handlers, so the outer workflow gets the same message
		/// whichever path ran.
		/// </summary>
		private void OnCompleted()
		{
			_messenger.Send(new CompletionMessage<IErpLogOnManager>());
		}
    }
}
