/*
 * Wraps one queued vendor invoice as a row with its own PDF and delete commands. The list that
 * creates the row fills its display fields through the setters. Deleting archives the queued
 * payable through the repository and then broadcasts an InboundOpenPayableRemoved message carrying
 * this row, so the owning list can drop it. Opening the PDF starts a URL built from the sync
 * server address and the invoice's MelvivexId, then broadcasts InboundOpenPayablePdfViewed
 * carrying this row.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Core;
using Melvivex.Shadow.Dynamics.Messages;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public class ImportInvoiceViewModel : Shadow.CommonUI.ViewModels.ShadowViewModelBase
    {
        private readonly ISqlGPRepository _sqlGpRepository;
        private bool _importInvoice;
        private bool _isValid;
        private string _reasonInvalid;
        private bool _canDelete;

        public ImportInvoiceViewModel(ErpInvoiceFromVendor invoice, ISqlGPRepository sqlGpRepository)
        {
            sqlGpRepository.RequireNotNull("sqlGpRepository");
            _sqlGpRepository = sqlGpRepository;

            Invoice = invoice;
            // A row starts deletable; after the first delete this flag stays false, so CanDelete
            // also disables DeleteCommand.
            _canDelete = true;
            OpenPdfCommand = new RelayCommand(OnOpenPdf);
            DeleteCommand = new RelayCommand(OnDelete, CanDelete);
        }

        public bool CanDelete()
        {
            return _canDelete;
        }

        private void OnDelete()
        {
            // The flag is re-checked here so a repeated invocation cannot archive the payable
            // twice or send a second removal message.
            if (_canDelete)
            {
                _canDelete = false;
                // The repository call runs before the message is sent, so listeners only hear
                // about a removal once the archive call has returned.
                _sqlGpRepository.ArchiveInQueueOpenPayable(Invoice.Id, "UserRemoved", string.Empty);
                MessengerInstance.Send(new InboundOpenPayableRemoved(this));
            }
        }

        private void OnOpenPdf()
        {
            // The relative path is appended to AbsoluteUri as plain text, and the result is handed
            // to the shell to open; for a MelvivexId of 42 the appended part is
            // "dynamicinvoices/renderpdf/42?documentType=receivable".
            Process.Start(Settings.Default.SyncServer.AbsoluteUri +
                          $"dynamicinvoices/renderpdf/{Invoice.MelvivexId}?documentType=receivable");

            MessengerInstance.Send(new InboundOpenPayablePdfViewed(this));
        }

        /// <summary>
        /// Set once in the constructor; the row exposes it so the owner can collect the invoices
        /// that are ticked for import.
        /// </summary>
        public ErpInvoiceFromVendor Invoice { get; private set; }

        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }

        public bool ImportInvoice
        {
            get { return _importInvoice; }
            set
            {
                _importInvoice = value;
                RaisePropertyChanged(() => ImportInvoice);
            }
        }

        /// <summary>
        /// These auto-properties raise no change notification, so they must be assigned before the
        /// row is bound, as the object initializer that builds each row does.
        /// </summary>
        public string VendorId { get; set; }
        public string VendorName { get; set; }
        public string DocumentNumber { get; set; }
        public decimal Amount { get; set; }
        public DateTime DueDate { get; set; }
        public ICommand OpenPdfCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public string CheckBoxReplacementText { get; set; }
        public bool FromPoll { get; set; }

        /// <summary>
        /// Computed on every read and never announced through PropertyChanged. A polled invoice is
        /// never importable even when valid: for example, FromPoll true with IsValid true yields
        /// false.
        /// </summary>
        public bool CanImportIntoGp
        {
            get
            {
                if (FromPoll) return false;
                return IsValid;
            }
            
        }

        public string ReasonInvalid
        {
            get { return _reasonInvalid; }
            set
            {
                _reasonInvalid = value;
                RaisePropertyChanged(() => ReasonInvalid);
            }
        }
    }
}
