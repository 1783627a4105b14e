/*
 * Fetches the bank accounts paired between Melvivex and QuickBooks. The constructor stores the two
 * bank account providers, the down-link controller and a pairing controller factory. Each call to
 * GetPairedBankAccountsAsync asks the factory for a new pairing controller over those parts and
 * awaits its PairEntitiesAsync. It then logs the status and count and returns both in a fresh
 * WorkflowResult.
 */
using System;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Client.Payments.Properties;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
	public class PairedBankAccountsController : IPairedBankAccountsController
	{
		#region Class Members
		private readonly IMelvivexBankAccountProvider _melvivexBankAccountProvider;
		private readonly IQuickBooksBankAccountProvider _quickBooksBankAccountProvider;
		private readonly LinkBankAccountsDownController _linkBankAccountsDownController;
		private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;
		private readonly log4net.ILog _log;
		#endregion

		#region Constructors
		/// <summary>
		/// The two providers, the link controller and the log manager are checked with
		/// RequireNotNull before being stored, and the logger is named after the runtime type of
		/// this instance.
		/// </summary>
		public PairedBankAccountsController(IMelvivexBankAccountProvider melvivexBankAccountProvider, IQuickBooksBankAccountProvider quickBooksBankAccountProvider,
			LinkBankAccountsDownController linkBankAccountsDownController, PairEntitiesControllerFactory pairEntitiesControllerFactory, ILogManager logManager)
		{
			melvivexBankAccountProvider.RequireNotNull("melvivexBankAccountProvider");
			quickBooksBankAccountProvider.RequireNotNull("quickBooksBankAccountProvider");
			linkBankAccountsDownController.RequireNotNull("linkBankAccountsDownController");
			logManager.RequireNotNull("logManager");

			_melvivexBankAccountProvider = melvivexBankAccountProvider;
			_quickBooksBankAccountProvider = quickBooksBankAccountProvider;
			_linkBankAccountsDownController = linkBankAccountsDownController;
			_pairEntitiesControllerFactory = pairEntitiesControllerFactory;
			_log = logManager.GetLogger(GetType());
		}
		#endregion

		#region Public Methods
		public async Task<WorkflowResult<BankAccount[]>> GetPairedBankAccountsAsync()
		{
			#region Argument logging
			_log.Info("GetPairedBankAccountsAsync()");
			#endregion

			WorkflowResult<BankAccount[]> result;
			// A NullAddEntityService<BankAccount> is passed as the add-entity service, whereas the
			// vendor pairing in PaymentsDownPairedVendorsController passes a service made by a
			// factory.
			var accountPairingResult = await _pairEntitiesControllerFactory.MakeController(
				_melvivexBankAccountProvider, _quickBooksBankAccountProvider, _linkBankAccountsDownController, new NullAddEntityService<BankAccount>()).PairEntitiesAsync();

			#region Result logging
			result = accountPairingResult;
			var returned = result.Result;
			// The logged count is the length of the paired account array returned by the pairing
			// controller.
			_log.InfoFormat("Result: status={0} count={1}", result.Status, returned.Length);
			#endregion


			// The returned result is rebuilt from the awaited status and the same array reference,
			// so the caller sees the pairing outcome unchanged.
			return new WorkflowResult<BankAccount[]>(result.Status, returned);
		}
		#endregion
	}
}
