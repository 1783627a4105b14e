/*
 * Holds one document row from an auto-sync run and lets the user exclude it. The confirm command
 * sets a flag that enables the exclude command. Excluding marks the row, sends a removal message
 * through the messenger so the owning list can drop it, then saves the exclusion through the
 * service. The row never reads its injected services until exclusion.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Integration.Messages;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    /// <summary>
    /// One auto-sync document row. Exclusion takes two steps: confirm first, then exclude.
    /// </summary>
    public class AutoSyncDocumentDetailViewModel : ViewModelBase, IExcludableDocument, IValidated
    {
        private readonly IDocumentExclusionService _documentExclusionService;
        private readonly IMessenger _messenger;

        public string TradingPartnerType { get; set; }
        public string TradingPartnerName { get; set; }
        public string DocumentNumber { get; set; }
        public bool IsValid { get; set; }
        public string AlertMessage { get; set; }

        public string ClientReferenceId { get; }

        public Guid Id { get; }

        public DateTime DocumentDate { get; }

        public bool IsExcluded { get; set; }

        public bool IsTradingPartnerExcluded { get; }
        /// <summary>
        /// Serves as the CanExecute condition of ExcludeDocumentCommand, so it is the only gate
        /// between the two steps.
        /// </summary>
        public bool UserWasPromptedToConfirm { get; set; }

        public AutoSyncDocumentDetailViewModel(bool isValid, string alertMessage,
            string clientReferenceId, Guid id, DateTime documentDate, string documentNumber, string tradingPartnerName,
            string tradingPartnerType, IDocumentExclusionService documentExclusionService, IMessenger messenger)
        {
            _documentExclusionService = documentExclusionService;
            _messenger = messenger;

            IsValid = isValid;
            AlertMessage = alertMessage;
            ClientReferenceId = clientReferenceId;
            Id = id;
            DocumentDate = documentDate;
            DocumentNumber = documentNumber;
            TradingPartnerName = tradingPartnerName;
            TradingPartnerType = tradingPartnerType;
            // Every new row starts included and unconfirmed. IsTradingPartnerExcluded is get-only,
            // so it stays false for each instance.
            IsExcluded = false;
            IsTradingPartnerExcluded = false;
            UserWasPromptedToConfirm = false;
        }

        /// <summary>
        /// Exclude stays disabled until the confirm command has run for this row.
        /// </summary>
        public ICommand ExcludeDocumentCommand => new RelayCommand(ExcludeDocument, () => UserWasPromptedToConfirm);

        /// <summary>
        /// Like ExcludeDocumentCommand, a new command is built on each read of the property.
        /// </summary>
        public ICommand ConfirmExclusionCommand => new RelayCommand(PromptUserToConfirmExclusion);

        private void PromptUserToConfirmExclusion()
        {
            UserWasPromptedToConfirm = true;
            // Notifies bindings of the flag change so the UI reflects the confirmed state.
            RaisePropertyChanged(() => UserWasPromptedToConfirm);
        }

        private void ExcludeDocument()
        {
            // Set before the message is sent, so receivers and the save both see the row as
            // excluded.
            IsExcluded = true;
            // The row is removed from the result list before the exclusion is saved; if the save
            // throws, the row is already gone.
            _messenger.Send(new RemoveAutoSyncDocumentDetailMessage(this));
            // Wraps this row in a one-element array to use the service's batch save for a single
            // document.
            _documentExclusionService.SaveExcludedDocuments(new IExcludableDocument[] { this });
        }
    }
}
