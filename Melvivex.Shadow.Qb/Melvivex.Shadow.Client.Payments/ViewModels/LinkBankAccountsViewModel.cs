/*
 * Specialises the generic entity-linking view model for bank accounts on both sides. It forwards
 * the caller's texts, both entity lists, the workflow manager, the validator and the logger
 * unchanged, and fixes the remaining options here so no caller can change them.
 */
using System.Collections.Generic;
using FluentValidation;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Domain;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    /// <summary>
    /// Bank-account linking screen: both sides hold bank accounts, checkboxes stay visible, source
    /// names show, and rows are auto-selected.
    /// </summary>
    public sealed class LinkBankAccountsViewModel : LinkEntitiesViewModel<BankAccount, BankAccount>
    {
        /// <summary>
        /// An empty string fills the base slot between the complete-command copy and the unlinked
        /// header. The flags are fixed as allowAdd false, requireSelection true and defaultToAdd
        /// false, and the validator is still passed on even with allowAdd false.
        /// </summary>
        public LinkBankAccountsViewModel(string headerText, string pageCopy, string completeCommandCopy,
                                         string unlinkedHeader,
                                         string availableHeader,
                                         IEnumerable<BankAccount> unlinkedEntities,
                                         IEnumerable<BankAccount> availableEntities, IWorkflowManager workflowManager,
                                         IValidator<AddEntityRequest> addBankAccountValidator, ILogManager logManager) :
            base(headerText, pageCopy, completeCommandCopy,
                 string.Empty, unlinkedHeader, availableHeader, unlinkedEntities, availableEntities, workflowManager,
                 addBankAccountValidator, logManager, allowAdd: false, requireSelection: true, defaultToAdd: false)
        {
        }
    }
}
