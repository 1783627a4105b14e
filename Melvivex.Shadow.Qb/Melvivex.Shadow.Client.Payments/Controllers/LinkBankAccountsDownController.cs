/*
 * Links bank accounts from a source list to a destination list through the
 * LinkEntitiesController<BankAccount> base. It supplies the link test, the copy of Id from source
 * to destination, and the view model that presents the linking screen. The base receives a
 * NullEntityProvider<BankAccount> alongside the linking service.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Domain;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Client.Payments.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
	public class LinkBankAccountsDownController : LinkEntitiesController<BankAccount>
	{
		private readonly IWorkflowManager _workflowManager;
		private readonly ILogManager _logManager;

		public LinkBankAccountsDownController(IWorkflowRenderer workflowRenderer,
			IMelvivexBankAccountLinkingService linkPersister, 
			IWorkflowManager workflowManager,
			ILogManager logManager,
			IMessenger messenger)
			: base(workflowRenderer, linkPersister, workflowManager, logManager, new NullEntityProvider<BankAccount>(), messenger)
		{
			// Kept for GetViewModel, which passes both to the view model.
			_workflowManager = workflowManager;
			_logManager = logManager;
		}

		protected override bool AreEntitiesLinked(BankAccount source, BankAccount destination)
		{
			source.RequireNotNull("source");
			destination.RequireNotNull("destination");

			// A blank destination reference never counts as linked, even when the source is blank
			// too. For example, both null is unlinked, while both "A1" is linked.
			return !string.IsNullOrWhiteSpace(destination.ClientReferenceId) && source.ClientReferenceId == destination.ClientReferenceId;
		}

		protected override void LinkEntities(BankAccount source, BankAccount destination)
		{
			source.RequireNotNull("source");
			destination.RequireNotNull("destination");

			// Only Id is copied; ClientReferenceId and the destination's other fields stay as they
			// were.
			destination.Id = source.Id;
		}

		protected override AsyncViewModel<System.Collections.Generic.IEnumerable<EntityLink<BankAccount, BankAccount>>> GetViewModel(System.Collections.Generic.IEnumerable<BankAccount> unlinked, System.Collections.Generic.IEnumerable<BankAccount> available)
		{
			// Column headers format the shared header resources with "Bank Accounts", and new
			// accounts are checked by AddBankAccountRequestValidator.
			return new LinkBankAccountsViewModel(
				Resources.LinkBankAccountsHeaderText,
				Resources.LinkPaymentAccountsCopy,
				Resources.LinkAccountsButton,
				string.Format(Resources.LinkVpColumnHeaderText, "Bank Accounts"),
				string.Format(Resources.LinkQbColumnHeaderText, "Bank Accounts"),
				unlinked,
				available,
				_workflowManager,
				new AddBankAccountRequestValidator(),
				_logManager);
		}
	}
}
