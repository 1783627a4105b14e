/*
 * Drives a screen that lists queued vendor invoices for import into Dynamics GP. OnLoaded runs
 * from LoadedCommand and again after every submit. It queries the repository, builds one
 * ImportInvoiceViewModel per invoice, computes the summary, publishes load telemetry and
 * subscribes to the rows' removal and PDF-view messages. Submit is enabled while any row is
 * ticked; it sends the ticked invoices to the import service, tells the user the outcome and
 * reloads. Leaving the screen with a selection is held back until the user confirms discarding it.
 * Per-visit counters of PDF views and removals, split by row validity, are reset on arrival and
 * published as telemetry on departure.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Castle.Core;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Logging.MessageBodies;
using Melvivex.Shadow.Dynamics.Messages;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.ViewModels;
using Melvivex.Logging;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public class SyncInboundPayableViewModel : Shadow.CommonUI.ViewModels.ShadowViewModelBase
    {
        private readonly ISqlGPRepository _repository;
        private readonly IImportPayablesIntoErpService _importPayablesIntoErpService;
        private readonly GpTelemetryPublisher _telemetryPublisher;
        /// <summary>
        /// Counters for the current visit: "eligible" counts rows whose IsValid is true and "error"
        /// counts the rest. They are zeroed when navigation targets this screen.
        /// </summary>
        private int _eligiblePdfViewed;
        private int _eligibleRemoved;
        private int _errorPdfViewed;
        private int _errorRemoved;
        private bool _discardChanges;
        private string _summary;
        private ObservableCollection<ImportInvoiceViewModel> _invoices;

        public ICommand BackToPayablesCommand { get; private set; }
        public ICommand SubmitCommand { get; private set; }
        public ICommand LoadedCommand { get; private set; }

        /// <summary>
        /// Castle's DoNotSelect keeps the container from choosing this constructor. It leaves the
        /// repository, import service and publisher null and registers no navigation handler, so
        /// only the placeholder summary and empty list are usable.
        /// </summary>
        [DoNotSelect]
        public SyncInboundPayableViewModel()
        {
            BackToPayablesCommand = new RelayCommand(OnBackToPayables);
            SubmitCommand = new RelayCommand(OnSubmit);
            LoadedCommand = new RelayCommand(OnLoaded);
            _summary = "0 eligible records";
            var list = new List<ImportInvoiceViewModel>();
            _invoices = new ObservableCollection<ImportInvoiceViewModel>(list);
        }

        public SyncInboundPayableViewModel(IMessenger messenger,
            ISqlGPRepository repository, IImportPayablesIntoErpService importPayablesIntoErpService, GpTelemetryPublisher telemetryPublisher)
            : base(messenger)
        {
            repository.RequireNotNull("repository");
            importPayablesIntoErpService.RequireNotNull("importPayablesIntoErpService");
            _repository = repository;
            _importPayablesIntoErpService = importPayablesIntoErpService;
            _telemetryPublisher = telemetryPublisher;
            BackToPayablesCommand = new RelayCommand(OnBackToPayables);
            // Only this constructor gives SubmitCommand a CanSubmit predicate.
            SubmitCommand = new RelayCommand(OnSubmit, CanSubmit);
            LoadedCommand = new RelayCommand(OnLoaded);

            MessengerInstance.Register<MainRegionChangingMessage>(this, OnNavigateAway);
        }

        private void OnNavigateAway(MainRegionChangingMessage obj)
        {
            // The prompt appears only while at least one row is ticked and the user has not
            // already agreed to discard.
            if (!_discardChanges && CanSubmit())
            {
                // The pending navigation is cancelled first. If the user answers yes, it is
                // replayed through InvokeViewModelMessage.
                obj.Cancel = true;
                var msg = new YesNoWithActionsMessage
                {
                    ConfirmPrompt = "Discard selection?",
                    NoString = "No",
                    YesString = "Yes"
                };
                // Registering with msg as the token limits this callback to the reply for this
                // prompt. A yes sets _discardChanges, so the replayed navigation passes straight
                // to the else branch below and its telemetry reports DiscardChanges as true.
                MessengerInstance.Register<CompletionMessage<YesNoWithActionsMessage, bool>>(this, msg, x =>
                {
                    _discardChanges = x.Context;

                    if (x.Context)
                    {
                        MessengerInstance.Send(new InvokeViewModelMessage(obj.NewViewModel));
                    }
                }, keepTargetAlive: true);
                MessengerInstance.Send(msg);
            }
            else
            {
                // Arriving at this screen starts a new visit.
                if (obj.NewViewModel == this)
                {
                    _eligiblePdfViewed = 0;
                    _eligibleRemoved = 0;
                    _errorPdfViewed = 0;
                    _errorRemoved = 0;
                }
                else if(obj.OldViewModel == this)
                {
                    // Leaving the screen publishes the visit's counters together with whether the
                    // selection was discarded.
                    var msg = new InvoicesFromVendorsImportUnloadedMessageBody
                    {
                        Data = new Dictionary<string, object>
                        {
                            {"EligiblePdfViewed", _eligiblePdfViewed},
                            {"EligibleRemoved", _eligibleRemoved},
                            {"ErrorPdfViewed", _errorPdfViewed},
                            {"ErrorRemoved", _errorRemoved},
                        },
                        DiscardChanges = _discardChanges,
                        Source = "OnNavigateAway"
                    };
                    _telemetryPublisher.PublishSingleValueTelemetryMessage("InvoicesFromVendorsImportUnloaded", msg);
                }
            }
        }

        private bool CanSubmit()
        {
            if (Invoices != null)
            {
                // True as soon as any row has ImportInvoice set; for example, one ticked row out
                // of five enables Submit.
                return Invoices.Any(x => x.ImportInvoice);
            }

            return false;
        }

        private void OnLoaded()
        {
            // Cleared on every load so the next departure with a selection prompts again.
            _discardChanges = false;
            var list = new List<ImportInvoiceViewModel>();
            foreach (var invoice in _repository.QueryInQueueDomainItem<ErpInvoiceFromVendor>())
            {
                var model = new ImportInvoiceViewModel(invoice, _repository)
                {
                    Amount = invoice.TotalAmount,
                    IsValid = invoice.IsValid,
                    ReasonInvalid = invoice.ReasonInvalid,
                    CheckBoxReplacementText = invoice.GetCheckBoxReplacementText(),
                    FromPoll = invoice.FromPoll(),
                    ImportInvoice = false,
                    VendorId = invoice.VendorRefId,
                    VendorName = invoice.VendorCompanyName,
                    DocumentNumber = invoice.InvoiceNumber,
                    DueDate = invoice.DueDate
                };

                // Forwards row changes, such as ticking a box, to the Submit command's enabled
                // check.
                model.PropertyChanged += SyncInboundPayableViewModelPropertyChanged;
                list.Add(model);
            }

            Invoices = new ObservableCollection<ImportInvoiceViewModel>(list);
            // Counts rows that pass CanImportIntoGp, meaning valid and not polled, and pluralises
            // the text: 1 gives "1 eligible record", while 0 or 3 give "0 eligible records" or "3
            // eligible records".
            Summary = string.Format("{0} eligible record{1}",
                list.Count(x => x.CanImportIntoGp),
                list.Count(x => x.CanImportIntoGp) != 1 ? "s" : string.Empty);
            // These counts split rows on IsValid alone, so valid polled invoices count as valid
            // here even though they are left out of the summary.
            var telemetryMessage = new InvoicesFromVendorsImportLoadedMessageBody
               {
                   Data = new Dictionary<string, object>
                                    {
                                        {
                                            "ValidDocuments",
                                            list.Count(x => x.IsValid)
                                            },
                                        {
                                            "InvalidDocuments",
                                            list.Count(x => !x.IsValid)
                                            },
                                    },
                   Summary = Summary
               };
            _telemetryPublisher.PublishSingleValueTelemetryMessage("InvoicesFromVendorsImportLoaded", telemetryMessage);

            // Unregistering before registering keeps reloads, such as the one after each submit,
            // from stacking handlers that would double-count or double-remove.
            MessengerInstance.Unregister<InboundOpenPayableRemoved>(this);
            MessengerInstance.Unregister<InboundOpenPayablePdfViewed>(this);
            MessengerInstance.Register<InboundOpenPayableRemoved>(this, RemoveItem);
            MessengerInstance.Register<InboundOpenPayablePdfViewed>(this, ViewPdf);
        }

        private void ViewPdf(InboundOpenPayablePdfViewed obj)
        {
            if(obj.Invoice.IsValid)
            {
                _eligiblePdfViewed++;
            }
            else
            {
                _errorPdfViewed++;
            }
        }

        private void RemoveItem(InboundOpenPayableRemoved obj)
        {
            // The message carries the row itself, so it is removed by reference from the current
            // collection.
            Invoices.Remove(obj.Invoice);
            if(obj.Invoice.IsValid)
            {
                _eligibleRemoved++;
            }
            else
            {
                _errorRemoved++;
            }
        }

        public string Summary
        {
            get { return _summary; }
            set
            {
                _summary = value;
                RaisePropertyChanged(() => Summary);
            }
        }

        public ObservableCollection<ImportInvoiceViewModel> Invoices
        {
            get { return _invoices; }
            set
            {
                _invoices = value;
                RaisePropertyChanged(() => Invoices);
                ((RelayCommand) SubmitCommand).RaiseCanExecuteChanged();
            }
        }

        private void OnBackToPayables()
        {
            MessengerInstance.Send(new InvokeViewModelMessage(ViewModelFactory.GpReadyToSync(SyncOptionsEnum.MelvivexToErp)));
        }

        private void OnSubmit()
        {
            // Collects the invoices of ticked rows in list order.
            var eligible = Invoices.Where(x => x.ImportInvoice)
                .Select(x => x.Invoice).ToList();
            // A false result means at least one invoice failed. The message tells the user to
            // enter those invoices manually in GP and then delete them here.
            if(!_importPayablesIntoErpService.ImportPayables(eligible))
            {
                MessengerInstance.Send(new UserNotificationMessage(
                    "One or more invoices could not be imported.\r\n\r\n" +
                    "Please enter invoice manually into Dynamics GP and then Delete the record in this screen.", true));
            }
            else
            {
                MessengerInstance.Send(new UserNotificationMessage(
                    "All selected invoices have been imported into Dynamics GP.\r\n\r\nPlease review and post in Dynamics GP.",
                    false));
            }
            // The reload runs whether or not the import succeeded. It re-queries the queue, clears
            // all ticks, recomputes the summary and publishes load telemetry again, but leaves the
            // visit counters unchanged.
            OnLoaded();
        }

        /// <summary>
        /// Any property change on any row re-evaluates CanSubmit.
        /// </summary>
        private void SyncInboundPayableViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((RelayCommand)SubmitCommand).RaiseCanExecuteChanged();
        }
    }
}
