/*
 * Shows a dashboard tile with how many eligible vendors and customers have an email address, both
 * as a summary sentence and as whole percentages. LoadedCommand reads two count pairs from
 * IErpEmailDensityService on a background task. It then sets EmailStatsSummary, VendorDensity and
 * CustomerDensity on the UI thread, and each setter logs the value and raises PropertyChanged.
 * NavigateCommand asks a yes/no question through the messenger. On a yes answer it sends a message
 * to show the view model made by SyncFilter(0).
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.ViewModels;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.Core.Shadow.Resources;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.ViewModels;
using System.Windows.Input;
using Melvivex.Shadow.CommonUI;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class DashboardEmailDensityViewModel : ShadowViewModelBase, ICommandGrid
    {
        private readonly IErpEmailDensityService _erpEmailDensityService;
        private readonly IERPViewModelFactory _erpViewModelFactory;
        private readonly log4net.ILog _log;
        private int _vendorDensity;
		private int _customerDensity;
		private string _emailStatsSummary;

        public DashboardEmailDensityViewModel(IMessenger messenger, IErpEmailDensityService erpEmailDensityService, IERPViewModelFactory erpViewModelFactory)
            : base(messenger)
        {
            erpEmailDensityService.RequireNotNull("erpEmailDensityService");
            erpViewModelFactory.RequireNotNull("erpViewModelFactory");
            
            _erpEmailDensityService = erpEmailDensityService;
            _erpViewModelFactory = erpViewModelFactory;

            LoadedCommand = new RelayCommand(OnLoaded);
            NavigateCommand = new RelayCommand(OnNavigate);
			_vendorDensity = 0;
            _log = log4net.LogManager.GetLogger(GetType());
        }
        
        /// <summary>
        /// Registers the reply handler before sending the prompt, so a reply sent at once still
        /// reaches it. The prompt object itself is the registration token, so only
        /// CompletionMessage replies sent with this exact prompt reach the handler.
        /// </summary>
        private void OnNavigate()
        {
            var message = new YesNoWithActionsMessage
            {
                ConfirmPrompt = "Go the the settings page and add emails to your customers and vendors so you can connect and save money!",
                NoString = "Back",
                YesString = "Settings"
            };

            this.MessengerInstance.Register<CompletionMessage<YesNoWithActionsMessage, bool>>(this, message, x =>
            {
                // Context carries the answer, and only true leads to navigation. Any other answer
                // leaves the dashboard as it is.
                if (x.Context)
                {
                    this.MessengerInstance.Send(new InvokeViewModelMessage(_erpViewModelFactory.SyncFilter(0)));
                }
            });

            this.MessengerInstance.Send(message);
        }

        /// <summary>
        /// Header, Body and Count are plain properties that raise no change notification. This
        /// class never sets them, so they stay null unless something outside sets them.
        /// </summary>
        public string Header { get; set; }
        public string Body { get; set; }
        public string Count { get; set; }
        public ICommand NavigateCommand { get; private set; } 
        public int VendorDensity
        {
            get
            {
                return _vendorDensity;
            }

            set
            {
                _log.InfoFormat("Setting VendorDensity to {0}", value);
                _vendorDensity = value; RaisePropertyChanged(() => VendorDensity);
            }
        }

		public int CustomerDensity
		{
			get
			{
				return _customerDensity;
			}

			set
			{
				_log.InfoFormat("Setting CustomerDensity to {0}", value);
				_customerDensity = value; 
				RaisePropertyChanged(() => CustomerDensity);
			}
		}

		public string EmailStatsSummary
		{
			get
			{
				return _emailStatsSummary;
			}

			set
			{
				_log.InfoFormat("Setting EmailStatsSummary to {0}", value);
				_emailStatsSummary = value;
				RaisePropertyChanged(() => EmailStatsSummary);
			}
		}

        public ICommand LoadedCommand { get; private set; }

        /// <summary>
        /// Returns emailCount as a whole percent of totalCount, truncated by integer division: 206
        /// and 210 give 20600 / 210 = 98. A zero total, or more emails than the total, yields 0
        /// instead of dividing or going past 100.
        /// </summary>
        private static int CalculateDensity(int emailCount, int totalCount)
        {
            if (emailCount <= totalCount && totalCount > 0)
            {
                return (emailCount * 100) / totalCount;
            }

            return 0;
        }

        private void OnLoaded()
        {
            // Both service calls run off the UI thread. The results go back through InvokeOnUI
            // because the setters raise PropertyChanged for bound controls.
            Task.Factory.StartNew(() =>
            {
				int totalVendorEmails;
				int totalVendorsEligible;
				_erpEmailDensityService.GetVendorEmailDensity(out totalVendorEmails, out totalVendorsEligible);

				int totalCustomerEmails;
				int totalCustomersEligible;
				_erpEmailDensityService.GetCustomerEmailDensity(out totalCustomerEmails, out totalCustomersEligible);
                
				InvokeOnUI(new System.Action(() =>
				{
					// > 206 of 210 selected Vendors and 339 of 538 selected Customers have an email address in GP
					EmailStatsSummary = String.Format(
							@"{0} of {1} selected Vendors and {2} of {3} selected Customers have an email address in GP",
							totalVendorEmails, totalVendorsEligible,
							totalCustomerEmails, totalCustomersEligible);

					// The percentages come from the same counts as the summary text, so the text
					// and the numbers agree.
					VendorDensity = CalculateDensity(totalVendorEmails, totalVendorsEligible);
					CustomerDensity = CalculateDensity(totalCustomerEmails, totalCustomersEligible);
				}));
            });
        }
    }
}
