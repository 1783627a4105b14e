/*
 * WPF view model for the screen that previews and starts a sync for one option: payables,
 * receivables or payments. RefreshPreview shows an overlay, builds the preview grid from static
 * template rows and resets the running total. It then sends a poll request, and
 * SyncPreviewSummaryInfo messages fill in the grid one row at a time. Completion messages from the
 * matching poller hide the overlay. Sync and the resend flow run the sync agent on a background
 * task inside a SyncSessionLocker and rethrow any failure on the UI thread. CurrentSyncOption must
 * be set, usually through Initialize, to one of the three dictionary keys before RefreshPreview
 * runs, or its lookups throw KeyNotFoundException.
 */
#region Using Directives

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Melvivex.Extensions;
using Melvivex.Logging;
using Melvivex.Services;
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Core.Shadow.Logging.MessageBodies;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.CommonUI.Wpf;
using Melvivex.Shadow.Dynamics.EventMessages;
using Melvivex.Shadow.Dynamics.Utilities;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

#endregion

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
	using ContextData = Melvivex.ContextData;
	using Dynamics = Melvivex.Shadow.Dynamics.Domain;
	using Shadow = Melvivex.Shadow.Core.Shadow;
	using Properties = Melvivex.Shadow.Adapter.DynamicsGP.Properties;

	public class GPReadyToSyncViewModel : ExtendedViewModelBase
	{
		/// <summary>
		/// GetPreviewSummariesToDisplay filters rows by comparing FromDirection to
		/// FromErpDirectionText as plain strings, so each template row must use one of these two
		/// exact values.
		/// </summary>
		private static readonly string FromMelvivexDirectionText = Properties.Resources.PreviewFromDirectionMelvivex;
		private static readonly string FromErpDirectionText = Properties.Resources.PreviewFromDirectionGreatPlains;


		#region Private Sync Summary Info Fields

		/// <summary>
		/// Template grid rows for each sync option. The collections and the row objects are static,
		/// so every instance of this view model shares them.
		/// </summary>
		private static class OriginalSummaryInfo
		{
			private static readonly ObservableCollection<SyncPreviewSummaryInfo> _previewAPSummaryInfo =
				new ObservableCollection<SyncPreviewSummaryInfo>
				{
					new SyncPreviewSummaryInfo
					{
						SyncType = typeof(Dynamics.GPVendor),
						IsUpdated = false,
						IsSuccess = false,
						Enabled = true,
						FromDirection = FromErpDirectionText,
						NoOfRecords = 0,
						SyncTypeString = Properties.Resources.PreviewTypeVendors,
						Total = 0.0m,
						IsMonetary = false,
					},
					new SyncPreviewSummaryInfo
					{
						SyncType = typeof(Dynamics.GPPayable),
						IsUpdated = false,
						IsSuccess = false,
						Enabled = true,
						FromDirection = FromErpDirectionText,
						NoOfRecords = 0,
						SyncTypeString = Properties.Resources.PreviewTypePayables,
						Total = 0.0m,
						IsMonetary = true,
					},
					new SyncPreviewSummaryInfo
					{
						SyncType = typeof(Dynamics.GPVendorPayment),
						IsUpdated = false,
						IsSuccess = false,
						Enabled = true,
						FromDirection = FromErpDirectionText,
						NoOfRecords = 0,
						SyncTypeString = Properties.Resources.PreviewTypeVendorPayment,
						Total = 0.0m,
						IsMonetary = false
					},
					new SyncPreviewSummaryInfo
					{
						SyncType = typeof(Dynamics.GPPayableCheck),
						IsUpdated = false,
						IsSuccess = false,
						Enabled = true,
						FromDirection = FromMelvivexDirectionText,
						NoOfRecords = 0,
						SyncTypeString = Properties.Resources.PreviewTypeVendorPayments,
						Total = 0.0m,
						IsMonetary = true,
						Note = Properties.Resources.PreviewVendorPaymentsTooltip,
					},
					new SyncPreviewSummaryInfo
					{
						SyncType = typeof(ErpInvoiceFromVendor),
						IsUpdated = false,
						IsSuccess = false,
						Enabled = true,
						FromDirection = FromMelvivexDirectionText,
						NoOfRecords = 0,
						SyncTypeString = Properties.Resources.PreviewTypeInvoicesFromVendors,
						Total = 0.0m,
						IsMonetary = false,
						IsImportRow = true
					},
				};

			private static readonly ObservableCollection<SyncPreviewSummaryInfo> _previewARSummaryInfo =
				new ObservableCollection<SyncPreviewSummaryInfo>
				{
					new SyncPreviewSummaryInfo
					{
						SyncType = typeof(Dynamics.GPCustomer),
						IsUpdated = false,
						IsSuccess = false,
						Enabled = true,
						FromDirection = FromErpDirectionText,
						NoOfRecords = 0,
						SyncTypeString = Properties.Resources.PreviewTypeCustomers,
						Total = 0.0m,
						IsMonetary = false,
					},
					new SyncPreviewSummaryInfo
					{
						SyncType = typeof(Dynamics.GPReceivable),
						IsUpdated = false,
						IsSuccess = false,
						Enabled = true,
						FromDirection = FromErpDirectionText,
						NoOfRecords = 0,
						SyncTypeString = Properties.Resources.PreviewTypeReceivables,
						Total = 0.0m,
						IsMonetary = true,
					},
					new SyncPreviewSummaryInfo
					{
						SyncType = typeof(Dynamics.GPPaymentFromCustomer),
						IsUpdated = false,
						IsSuccess = false,
						Enabled = true,
						FromDirection = FromMelvivexDirectionText,
						NoOfRecords = 0,
						SyncTypeString = Properties.Resources.PreviewTypePaymentsFromCustomer,
						Total = 0.0m,
						IsMonetary = true,
					},
				};

			private static readonly ObservableCollection<SyncPreviewSummaryInfo> _previewPaymentCommandSummaryInfo =
				new ObservableCollection<SyncPreviewSummaryInfo>
				{
					new SyncPreviewSummaryInfo
					{
						SyncType = typeof(Dynamics.GPPaymentCommand),
						IsUpdated = false,
						IsSuccess = false,
						Enabled = true,
						FromDirection = FromErpDirectionText,
						NoOfRecords = 0,
						SyncTypeString = Properties.Resources.PreviewTypePaymentCommands,
						Total = 0.0m,
						IsMonetary = true,
					},
				};

			/// <summary>
			/// PreviewSummaries gets a new collection on each refresh, but it holds these same row
			/// objects, so updates made through the grid also change the templates.
			/// </summary>
			public static ObservableCollection<SyncPreviewSummaryInfo> PreviewPreviewAPSummaries { get { return _previewAPSummaryInfo; } }
			public static ObservableCollection<SyncPreviewSummaryInfo> PreviewPreviewARSummaries { get { return _previewARSummaryInfo; } }
			public static ObservableCollection<SyncPreviewSummaryInfo> PreviewPreviewPaymentCommandSummaries { get { return _previewPaymentCommandSummaryInfo; } }
		}

		#endregion

		private readonly log4net.ILog _log;
		private readonly ISyncAgent _syncAgent;

		private readonly IPaymentBatchSelectionContext _batchSelectionContext;
		private readonly IMelvivexContext _melvivexContext;
		private readonly IGpSyncService _gpSyncService;
		private readonly ContextData.IGPConnectionContextData _gpConnectionContextData;
		private readonly IPaymentBatchViewModelProvider _paymentBatchViewModelProvider;
		private readonly GpTelemetryPublisher _telemetryPublisher;
		private Visibility _progressOverlayVisibility;
		private string _progressOverlayMessage;
		private ObservableCollection<SyncPreviewSummaryInfo> _previewSummaries;
		private string _totalEligibleRecordsString;
		private int _totalEligibleRecords;
		private SyncOptionsEnum _currentSyncOption;
		private string _headerText;
		private string _syncButtonText;
		/// <summary>
		/// Guards the running total and the IsUpdated flags. ProcessSummaryResult and
		/// ResetEligibleRecordCount take it and then set TotalEligibleRecords, which takes it
		/// again; Monitor locks are reentrant, so this does not deadlock.
		/// </summary>
		private readonly object _totalEligibleRecordsLock;
        private ObservableCollection<PaymentBatchViewModel> _paymentBatches = new ObservableCollection<PaymentBatchViewModel>();
		/// <summary>
		/// Maps each sync option to its template rows. An option missing from this map makes
		/// RefreshPreview throw.
		/// </summary>
		private readonly Dictionary<SyncOptionsEnum, ObservableCollection<SyncPreviewSummaryInfo>> _syncOriginalSummaryGridDictionary = new Dictionary<SyncOptionsEnum, ObservableCollection<SyncPreviewSummaryInfo>>
		{
			{ SyncOptionsEnum.SyncOptionPayables, OriginalSummaryInfo.PreviewPreviewAPSummaries },
			{ SyncOptionsEnum.SyncOptionReceivables, OriginalSummaryInfo.PreviewPreviewARSummaries },
			{ SyncOptionsEnum.SyncOptionPayment, OriginalSummaryInfo.PreviewPreviewPaymentCommandSummaries }
		};

		private readonly Dictionary<SyncOptionsEnum, string> _syncHeaderDictionary = new Dictionary<SyncOptionsEnum, string>
		{
			{ SyncOptionsEnum.SyncOptionPayables, Properties.Resources.SyncViewAPHeader },
			{ SyncOptionsEnum.SyncOptionReceivables, Properties.Resources.SyncViewARHeader },
			{ SyncOptionsEnum.SyncOptionPayment, Properties.Resources.SyncViewPaymentsHeader }
		};

		private readonly Dictionary<SyncOptionsEnum, string> _syncButtonTextDictionary = new Dictionary<SyncOptionsEnum, string>
		{
			{ SyncOptionsEnum.SyncOptionPayables, Properties.Resources.SyncPayablesButtonText },
			{ SyncOptionsEnum.SyncOptionReceivables, Properties.Resources.SyncReceivablesButtonText },
			{ SyncOptionsEnum.SyncOptionPayment, Properties.Resources.SyncPaymentsButtonText }
		};

		/// <summary>
		/// ProcessSummaryResult rebuilds each row's label from this base text, so the trailing
		/// asterisk for a disabled row is never added twice.
		/// </summary>
		private readonly Dictionary<Type, string> _syncTypeDisplayStringDictionary = new Dictionary<Type, string>
		{
			{ typeof(Dynamics.GPVendor), Properties.Resources.PreviewTypeVendors },
			{ typeof(Dynamics.GPPayable), Properties.Resources.PreviewTypePayables },
			{ typeof(Dynamics.GPVendorPayment), Properties.Resources.PreviewTypeVendorPayment },
			{ typeof(Dynamics.GPPayableCheck), Properties.Resources.PreviewTypeVendorPayments },
			{ typeof(Dynamics.GPCustomer), Properties.Resources.PreviewTypeCustomers },
			{ typeof(Dynamics.GPReceivable), Properties.Resources.PreviewTypeReceivables },
			{ typeof(Dynamics.GPPaymentFromCustomer), Properties.Resources.PreviewTypePaymentsFromCustomer },
			{ typeof(Dynamics.GPPaymentCommand), Properties.Resources.PreviewTypePaymentCommands },
			{ typeof(ErpInvoiceFromVendor), Properties.Resources.PreviewTypeInvoicesFromVendors },
		};
        /// <summary>
        /// Creates only the logger and the lock, leaving the services null and the commands unset.
        /// The full constructor chains through here.
        /// </summary>
        public GPReadyToSyncViewModel(IMessenger messenger)
			: base(messenger)
		{
            _log = LogManager.GetLogger(GetType());
			_totalEligibleRecordsLock = new object();
		}

		/// <summary>
		/// syncAgent, batchSelectionContext and melvivexContext are checked for null here. The other
		/// dependencies are stored unchecked.
		/// </summary>
		public GPReadyToSyncViewModel(ISyncAgent syncAgent, IMessenger messenger, IPaymentBatchSelectionContext batchSelectionContext, IMelvivexContext melvivexContext, IGpSyncService gpSyncService, ContextData.IGPConnectionContextData gpConnectionContextData, IPaymentBatchViewModelProvider paymentBatchViewModelProvider, GpTelemetryPublisher telemetryPublisher) : this(messenger)
		{
			syncAgent.RequireNotNull("syncAgent");
			batchSelectionContext.RequireNotNull("batchSelectionContext");
			melvivexContext.RequireNotNull("melvivexContext");

			_syncAgent = syncAgent;
			_gpSyncService = gpSyncService;

			_paymentBatchViewModelProvider = paymentBatchViewModelProvider;

			_batchSelectionContext = batchSelectionContext;
			_telemetryPublisher = telemetryPublisher;
			_melvivexContext = melvivexContext;
			_gpConnectionContextData = gpConnectionContextData;
		
			// Setup commands
			LoadedCommand = new RelayCommand(OnLoaded);
			// The command's enabled state comes from CanSync, which reads the button lock and, for
			// payments, the batch selection.
			RefreshPreviewCommand = new RelayCommand(OnRefreshPreview);
			SyncDataCommand = new RelayCommand(Sync, CanSync);
			ShowInboundPayablesCommand = new RelayCommand(OnShowInboundPayables);

			_progressOverlayVisibility = Visibility.Collapsed;

			// Setup Bus Listeners
			MessengerInstance.Register<ActionInProgressMessage>(this, x => InvokeOnUI.Invoke(() => ShowActionInProgressOverlay(x)));
			// Messenger callbacks can arrive on any thread, so every handler is marshalled to the
			// UI thread through InvokeOnUI before it touches bound properties.
			MessengerInstance.Register<ActionStoppedMessage>(this, x => InvokeOnUI.Invoke(HideProgressOverlay));
			MessengerInstance.Register<ResentSyncRequestMessage>(this, x => InvokeOnUI.Invoke(() => ResendSyncRequest(x)));

			// There is one completion message per polling service. Each handler hides the overlay
			// only when its option is the current one, so a finished poll for another screen
			// leaves this overlay in place.
			MessengerInstance.Register<CompletionMessage<Shadow.Services.Polling.IPaymentsSyncPreviewPollingService, int>>(this, x=>InvokeOnUI.Invoke(OnPaymentsSyncPreviewComplete));
			MessengerInstance.Register<CompletionMessage<Shadow.Services.Polling.IReceivablesSyncPreviewPollingService, int>>(this, x => InvokeOnUI.Invoke(OnReceivablesSyncPreviewComplete));
			MessengerInstance.Register<CompletionMessage<Shadow.Services.Polling.IPayablesSyncPreviewPollingService, int>>(this, x => InvokeOnUI.Invoke(OnPayablesSyncPreviewComplete));

			// Used to update the sync preview grid
			MessengerInstance.Register<SyncPreviewSummaryInfo>(this, x => InvokeOnUI.Invoke(() => ProcessSummaryResult(x)));
		}


		/// <summary>
		/// The setter rejects null. LoadPaymentBatches clears and refills the existing collection
		/// rather than assigning a new one, so the view keeps the same bound instance.
		/// </summary>
		public ObservableCollection<PaymentBatchViewModel> PaymentBatches
		{
			get { return _paymentBatches;}
			set
			{
				value.RequireNotNull("value");
				_paymentBatches = value; 
                _log.Debug("PaymentBatches changed.");
				RaisePropertyChanged(() => PaymentBatches);
			}
		}

		/// <summary>
		/// Must run before the view loads, because OnLoaded refreshes the preview using this
		/// option.
		/// </summary>
		public void Initialize(SyncOptionsEnum syncOption)
		{
            CurrentSyncOption = syncOption;
		}

		public bool IsPayment { get { return _currentSyncOption == SyncOptionsEnum.SyncOptionPayment; } }
        /// <summary>
        /// Set by Sync and cleared by its continuation once the task ends in any state. CanSync
        /// reads it, so the sync command stays disabled while a sync runs.
        /// </summary>
        private bool IsSyncButtonLocked { get; set; }

		public bool IsPayable { get { return _currentSyncOption == SyncOptionsEnum.SyncOptionPayables; } }

		private void OnShowInboundPayables()
		{
			MessengerInstance.Send(new InvokeViewModelMessage(ViewModelFactory.SyncInboundPayable()));
		}

		/// <summary>
		/// Applies one poll result to the first grid row of the same type that has not been updated
		/// since the last reset. SingleOrDefault would throw if two un-updated rows shared a type;
		/// each template list has one row per type. A second result for a type is ignored until
		/// ResetEligibleRecordCount clears the flags. Example: a payables row gets a successful
		/// result with 12 records and Enabled false, and the total is 5. The row then shows 12 with
		/// its label plus "*", and the total becomes 17.
		/// </summary>
		private void ProcessSummaryResult(SyncPreviewSummaryInfo summaryInfo)
		{
			lock (_totalEligibleRecordsLock) // Ensure Operation is Atomic
			{
				// Results that arrive before the first refresh has built the grid are dropped.
				if (PreviewSummaries == null)
				{
					return;
				}

				summaryInfo.RequireNotNull("summaryInfo");
				SyncPreviewSummaryInfo syncRow = PreviewSummaries
					.SingleOrDefault(x => (x.SyncType == summaryInfo.SyncType) && (!x.IsUpdated));

				if (syncRow != null)
				{
					if (summaryInfo.IsSuccess)
					{
						syncRow.IsSuccess = summaryInfo.IsSuccess;

						syncRow.NoOfRecords = summaryInfo.NoOfRecords;
						syncRow.Total = summaryInfo.Total;
						syncRow.IsMonetary = summaryInfo.IsMonetary;

						var text = _syncTypeDisplayStringDictionary[syncRow.SyncType];
						syncRow.SyncTypeString = summaryInfo.Enabled ? text : text + "*";
						TotalEligibleRecords += summaryInfo.NoOfRecords;
						syncRow.Enabled = summaryInfo.Enabled;
					}
					else
					{
						// A failed result zeroes the count and total but leaves the label and
						// Enabled as they were. It does not change the running total.
						syncRow.IsSuccess = false;
						syncRow.NoOfRecords = 0;
						syncRow.Total = 0.0m;
					}
					// Set even on failure, so a later message for the same type cannot overwrite
					// this row before the next reset.
					syncRow.IsUpdated = true;
				}
			}
		}

		private void ShowActionInProgressOverlay(ActionInProgressMessage obj)
		{
			ProgressOverlayVisibility = Visibility.Visible;
			ProgressOverlayMessage = obj.Message;
		}

		private void HideProgressOverlay()
		{
			ProgressOverlayVisibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Handles a request to re-run a sync, but only on the screen for that option. The first
		/// dialog either runs the resend or offers Later. Later opens a second dialog. There, the
		/// first button does nothing and the second calls this method again, which shows the first
		/// dialog once more. In both calls the actions are passed in the same order as the button
		/// texts.
		/// </summary>
		private void ResendSyncRequest(ResentSyncRequestMessage requestMessage)
		{
			// Ignore SyncRequest if not current SyncOption
			if (requestMessage.SyncOption != CurrentSyncOption) return;
			
			Action confirmCancelAction = () =>
			{
				// Do Nothing
			};

			Action confirmResendAction = () =>
				NotificationManager.Confirm(
					Properties.Resources.MessageYes,
					Properties.Resources.MessageNo, 
					Properties.Resources.ConfirmNotResendSync, 
					confirmCancelAction, 
					() => ResendSyncRequest(requestMessage)
				);

			string syncOptionTypeString = requestMessage.SyncOption.GetDescription();
			// The option's description fills both placeholders of the template.
			string message = string.Format(Properties.Resources.ReSyncTemplateWhenSyncOptionTheSame, syncOptionTypeString, syncOptionTypeString);
			
			NotificationManager.Confirm(
				Properties.Resources.MessageOk,
				Properties.Resources.MessageLater,
				message,
				() => ExecuteResentSyncRequest(requestMessage.SyncRequestId, requestMessage.CompanyDbName, requestMessage.SyncOption), 
				confirmResendAction
			);
		}

		#region Public Viewmodel Properties

		/// <summary>
		/// Includes the option, so the payables, receivables and payments screens each get a
		/// distinct identifier.
		/// </summary>
		public override string ViewModelIdentifier
		{
			get { return GetType().Name + _currentSyncOption; }
		}

		/// <summary>
		/// The setter has no equality check. Setting the same option again still raises every
		/// dependent notification and sends MainRegionChangedMessage with the identifier for that
		/// option.
		/// </summary>
		public SyncOptionsEnum CurrentSyncOption
		{
			get
			{
				return _currentSyncOption;
			}

			set
			{
				_currentSyncOption = value;
                _log.Debug("CurrentSyncOption, IsPayment, and IsPayable changed.");
				RaisePropertyChanged(() => CurrentSyncOption);
				RaisePropertyChanged(() => IsPayment);
				RaisePropertyChanged(() => IsPayable);
				RaisePropertyChanged(() => MissingPermissionsVisibility);
				RaisePropertyChanged(() => MissingPermissionsMessage);
				MessengerInstance.Send(new MainRegionChangedMessage(ViewModelIdentifier));
			}
		}

		public override string ConfirmExitMessage
		{
			get { return Properties.Resources.ConfirmExit; }
		}

		public string HeaderText
		{
			get { return _headerText; }
			set
			{
				if (_headerText != value)
				{
					_headerText = value;
                    _log.Debug("HeaderText changed.");
					RaisePropertyChanged(() => HeaderText);
				}
			}
		}

		public static string PayableBatchVisibilityHelpLink
		{
			get { return Properties.Resources.PayableBatchVisibilityHelpLinkMessage; }
		}

		public string SyncButtonText
		{
			get { return _syncButtonText; }
			set
			{
				if (_syncButtonText != value)
				{
					_syncButtonText = value;
					_log.Info("SyncButtonText changed.");
					RaisePropertyChanged(() => SyncButtonText);
				}
			}
		}
		/// <summary>
		/// Only this class changes the overlay: the progress message shows it, and the completion
		/// and stop messages hide it.
		/// </summary>
		public Visibility ProgressOverlayVisibility
		{
			get { return _progressOverlayVisibility; }

			private set
			{
				_progressOverlayVisibility = value;
                _log.Debug("ProgressOverlayVisibility changed.");
				RaisePropertyChanged(() => ProgressOverlayVisibility);
			}
		}

		public string ProgressOverlayMessage
		{
			get { return _progressOverlayMessage; }
			set
			{
				_progressOverlayMessage = value;
				_log.Debug("ProgressOverlayMessage changed.");
				RaisePropertyChanged(() => ProgressOverlayMessage);
			}
		}

		/// <summary>
		/// Visible means the user lacks the permission for the current option. Any option outside
		/// the three cases also leaves hasPermissions false and shows the warning.
		/// </summary>
		public Visibility MissingPermissionsVisibility
		{
			get
			{
				bool hasPermissions = false;
				switch (_currentSyncOption)
				{
					case SyncOptionsEnum.SyncOptionPayment:
						hasPermissions = _melvivexContext.HasSyncPaymentPermissions;
						break;
					case SyncOptionsEnum.SyncOptionPayables:
						hasPermissions = _melvivexContext.HasSyncPayablesPermissions;
						break;
					case SyncOptionsEnum.SyncOptionReceivables:
						hasPermissions = _melvivexContext.HasSyncReceivablesPermissions;
						break;
				}

				if (!hasPermissions)
				{
					return Visibility.Visible;
				}

				return Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Builds a bulleted list. For example, ["A","B"] becomes "• A\n• B." followed by
		/// Environment.NewLine. An empty array gives "• ." plus the newline.
		/// </summary>
		public string MissingPermissionsMessage
		{
			get
			{
				var missingPermissions = new string[0];
				switch (_currentSyncOption)
				{
					case SyncOptionsEnum.SyncOptionPayment:
						missingPermissions = _melvivexContext.MissingSyncPaymentPermissions;
						break;
					case SyncOptionsEnum.SyncOptionPayables:
						missingPermissions = _melvivexContext.MissingSyncPayablesPermissions;
						break;
					case SyncOptionsEnum.SyncOptionReceivables:
						missingPermissions = _melvivexContext.MissingSyncReceivablesPermissions;
						break;
				}

				return string.Format("• {0}.{1}", string.Join("\n• ", missingPermissions), Environment.NewLine);
			}
		}

		public string TotalEligibleRecordsString
		{
			get { return _totalEligibleRecordsString; }

			set
			{
				if (_totalEligibleRecordsString == value)
				{
					return;
				}

				_totalEligibleRecordsString = value;
                _log.Debug("TotalEligibleRecordsString changed.");
				RaisePropertyChanged(() => TotalEligibleRecordsString);
			}
		}

		public ObservableCollection<SyncPreviewSummaryInfo> PreviewSummaries
		{
			get { return _previewSummaries; }
			set
			{
				if (_previewSummaries == value)
					return;

				_previewSummaries = value;
                _log.Debug("PreviewSummaries changed.");
				RaisePropertyChanged(() => PreviewSummaries);
			}
		}

		public ICommand SyncDataCommand { get; private set; }

		public ICommand LoadedCommand { get; private set; }

		public ICommand RefreshPreviewCommand { get; private set; }
		
		public ICommand ShowInboundPayablesCommand { get; private set; }

		public int PreviousSyncRequestId { get; set; }

		#endregion

		#region Private Properties

		/// <summary>
		/// The setter formats the display string before storing the number. The template gets the
		/// count and a plural suffix: an empty suffix for 1, "s" for 0 or 3. It sets the string
		/// even when the value is unchanged, but TotalEligibleRecordsString skips notification when
		/// the text is equal.
		/// </summary>
		private int TotalEligibleRecords
		{
			get
			{
				return _totalEligibleRecords;
			}
			set
			{
				lock (_totalEligibleRecordsLock)
				{
					TotalEligibleRecordsString = string.Format(Properties.Resources.TotalEligibleRecordsTemplate, value, value == 1 ? string.Empty : "s");
					_totalEligibleRecords = value;
				}
			}
		}

		#endregion

		/// <summary>
		/// Locks the button, then records the payment batch selection on the UI thread before
		/// starting the background sync. The wait cursor covers only starting the task, not the
		/// sync itself.
		/// </summary>
		private void Sync()
		{
			IsSyncButtonLocked = true;
			_log.Info("Sync button clicked");
			using (WithCursor.Wait())
			{
				UpdateBatchSelectionContext();
				Task syncTask = Task.Factory
					.StartNew(() =>
					{
						using (new SyncSessionLocker())
						{
							// SyncSessionLocker is disposed when the sync returns or throws, so
							// the session scope ends either way.
							_syncAgent.Sync(new SyncOption(_currentSyncOption));
						}
					});
				// Runs whether the task succeeds, faults or is cancelled, so the button never
				// stays locked. It is not marshalled to the UI thread.
				syncTask.ContinueWith(x => IsSyncButtonLocked = false);
				syncTask.ContinueWith(x => 
					{
						var exception = x.Exception;
						InvokeOnUI.Invoke(() =>
						{
							// Rethrows the task's AggregateException on the UI thread so the
							// failure surfaces there instead of being lost on the background task.
							throw exception;
						});

					}, TaskContinuationOptions.OnlyOnFaulted);
			}
		}

		/// <summary>
		/// Only the payment option uses batches. It replaces the shared selection context with the
		/// batches ticked in the grid, keyed by name, bank account and company database. Other
		/// options leave the context untouched.
		/// </summary>
		private void UpdateBatchSelectionContext()
		{
			if(CurrentSyncOption == SyncOptionsEnum.SyncOptionPayment)
			{
				_batchSelectionContext.SelectedBatchNames = PaymentBatches
					.Where(x => x.IsSelected == true)
					.Select(x => new PaymentBatchSelection(x.Name, x.BankAccountName, x.GpCompanyDbName))
					.ToList();
			}
		}

		/// <summary>
		/// Throws InvalidOperationException if the agent cannot sync. Inside one locked session it
		/// rolls back the earlier request and then syncs again; the rollback must come first.
		/// Unlike Sync, it does not lock the sync button.
		/// </summary>
		private void ExecuteResentSyncRequest(int syncRequestId, string companyDbName, SyncOptionsEnum syncOption)
		{
			// Should never get this far if we can't sync
			Check.Requires<InvalidOperationException>(_syncAgent.CanSync);

			_log.Info(string.Format("Resending Sync request. RequestId: {0}, Option: {1}, Db: {2}", syncRequestId, syncOption, companyDbName));
			_telemetryPublisher.PublishSingleValueTelemetryMessage(
				"SyncAgent.Sync",
				new SyncMessageBody
				{
					EventName = "Resending",
					SyncType = new SyncOption(syncOption),
				});

			using (WithCursor.Wait())
			{
				Task.Factory
					.StartNew(() => {
						using (new SyncSessionLocker())
						{
							_gpSyncService.RollbackSyncRequest(syncRequestId, companyDbName);
							_syncAgent.Sync(new SyncOption(syncOption));
						}
					})
					.ContinueWith(x => InvokeOnUI.Invoke(() => { throw x.Exception; }), TaskContinuationOptions.OnlyOnFaulted);
			}
		}

		private void OnLoaded()
		{
			_log.Info("Loaded command received");
            RefreshPreview();
		}

		/// <summary>
		/// Unlike OnLoaded, first pushes the current batch selection into the shared context before
		/// refreshing.
		/// </summary>
		private void OnRefreshPreview()
		{
			_log.Info("Refresh Preview command received");
			UpdateBatchSelectionContext();
			RefreshPreview();
		}

		/// <summary>
		/// The order matters. The overlay comes first, and the grid and count are reset before the
		/// poll message goes out, so incoming results land on rows whose IsUpdated flag is cleared.
		/// The overlay stays until the matching completion message hides it.
		/// </summary>
		private void RefreshPreview()
		{
			_log.Debug("Refreshing preview.");
			// Show Progress overlay before any calls that take a long time
			ShowActionInProgressOverlay(new ActionInProgressMessage(Properties.Resources.PollingSyncSummaryOverlayMessage));
			

			if (CurrentSyncOption == SyncOptionsEnum.SyncOptionPayment)
			{
				LoadPaymentBatches();
			}

			HeaderText = _syncHeaderDictionary[CurrentSyncOption];
			SyncButtonText = _syncButtonTextDictionary[CurrentSyncOption];
			PreviewSummaries = new ObservableCollection<SyncPreviewSummaryInfo>(GetPreviewSummariesToDisplay().ToList());
			ResetEligibleRecordCount();

			MessengerInstance.Send(new SyncPreviewPollNowMessage(_currentSyncOption));
		}

		private void LoadPaymentBatches()
		{
			// Fetched before PaymentBatches is cleared, because PreselectPaymentBatches reads the
			// old entries to carry their selection over.
			IEnumerable<PaymentBatchViewModel> paymentBatches = _paymentBatchViewModelProvider.GetPaymentBatches();

			PreselectPaymentBatches(paymentBatches);

			PaymentBatches.Clear();
			PaymentBatches.AddRange(paymentBatches);
			_log.DebugFormat("Added {0} PaymentBatches", PaymentBatches.Count);
		}
		
		/// <summary>
		/// For each new batch, copies IsSelected from an equal batch already in PaymentBatches, so
		/// a refresh keeps the user's ticks. For example, if old batch A was ticked, the new A is
		/// ticked. A batch with no match keeps the value the provider gave it.
		/// </summary>
		private void PreselectPaymentBatches(IEnumerable<PaymentBatchViewModel> paymentBatches)
		{
			foreach (PaymentBatchViewModel batch in paymentBatches)
			{
				bool? selection = PaymentBatches.Where(x => batch.Equals(x)).Select(x => (bool?)x.IsSelected).FirstOrDefault();
				
				_log.DebugFormat("Adding batch to PaymentBatches: {0}", batch.Name);
				batch.IsSelected = selection ?? batch.IsSelected;
			}
		}

		/// <summary>
		/// Returns the shared template rows themselves. When syncing down to the ERP is not
		/// allowed, only rows that come from the ERP stay. For payables, the vendor payment check
		/// and vendor invoice rows drop out; for receivables, the customer payment row drops out.
		/// The result is lazy until RefreshPreview calls ToList.
		/// </summary>
		private IEnumerable<SyncPreviewSummaryInfo> GetPreviewSummariesToDisplay()
		{
			IEnumerable<SyncPreviewSummaryInfo> options = _syncOriginalSummaryGridDictionary[CurrentSyncOption].Select(x => x);

			if (!_gpConnectionContextData.CanSyncFromMelvivexDownToErp)
			{
				options = options.Where(x => x.FromDirection == FromErpDirectionText);
			}

			return options;
		}

		/// <summary>
		/// Zeroes the total and clears every row's IsUpdated flag under the lock, so each row
		/// accepts exactly one new result from the next poll.
		/// </summary>
		private void ResetEligibleRecordCount()
		{
			// Ensure Operation is Atomic
			lock (_totalEligibleRecordsLock)
			{
				TotalEligibleRecords = 0;
				PreviewSummaries.ForEach(x => x.IsUpdated = false);
			}
		}

		/// <summary>
		/// Each completion handler hides the overlay only when its own option is the current one.
		/// </summary>
		private void OnPayablesSyncPreviewComplete()
		{
			if (_currentSyncOption == SyncOptionsEnum.SyncOptionPayables)
			{
				HideProgressOverlay();
			}
		}

		private void OnReceivablesSyncPreviewComplete()
		{
			if (_currentSyncOption == SyncOptionsEnum.SyncOptionReceivables)
			{
				HideProgressOverlay();
			}
		}

		private void OnPaymentsSyncPreviewComplete()
		{
			if (_currentSyncOption == SyncOptionsEnum.SyncOptionPayment)
			{
				HideProgressOverlay();
			}
		}

		/// <summary>
		/// Payments also need at least one ticked batch. All options require that no sync started
		/// by this screen is still running.
		/// </summary>
		private bool CanSync()
		{
			if(CurrentSyncOption == SyncOptionsEnum.SyncOptionPayment)
			{
				return PaymentBatches.Any(x => x.IsSelected == true) && !IsSyncButtonLocked;
			}
			return !IsSyncButtonLocked;
		}

		private static class Designer
		{
			public const string TotalEligibleRecordsString = "100 eligible records";
		}
	}
}
