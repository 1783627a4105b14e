/*
 * Workflow step that collects email addresses for trading partners lacking one. Each partner gets
 * an EmailEntryViewModel, and completion is enabled only when the injected validator accepts every
 * entry. Complete and cancel both return this instance, so the caller reads the entries from
 * EmailEntryViewModels and tells the outcomes apart by workflow status.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public class CustomerEmailEntryViewModel : AsyncViewModel<CustomerEmailEntryViewModel>
    {
        private readonly IValidator<EmailEntryViewModel> _emailEntryValidator;

        public CustomerEmailEntryViewModel(IEnumerable<TradingPartner> partnersLackingEmail, string pageCopy, 
            IWorkflowManager workflowManager, IValidator<EmailEntryViewModel> emailEntryValidator, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            _emailEntryValidator = emailEntryValidator;
            PageCopy = pageCopy;

            // The partner sequence is enumerated once here, into the collection.
            EmailEntryViewModels = new ObservableCollection<EmailEntryViewModel>(
                partnersLackingEmail.Select(c => new EmailEntryViewModel(c)));
        }

        public string PageCopy { get; private set; }

        public ObservableCollection<EmailEntryViewModel> EmailEntryViewModels { get; private set; }

        protected override bool CanComplete()
        {
            // Runs on every CanExecute check of the complete command. With no partners, All
            // returns true, so an empty page can be completed at once.
            return EmailEntryViewModels.All(v => _emailEntryValidator.Validate(v).IsValid);
        }

        protected override CustomerEmailEntryViewModel OnComplete()
        {
            return this;
        }

        protected override CustomerEmailEntryViewModel OnCancel()
        {
            return this;
        }
    }
}
