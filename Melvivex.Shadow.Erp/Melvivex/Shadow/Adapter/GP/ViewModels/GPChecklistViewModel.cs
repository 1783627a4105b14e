/*
 * Holds the tick state of eight setup checklist items, each exposed as a boolean property whose
 * setter stores the value and raises a change notification. The constructor stores the telemetry
 * publisher, ticks all eight items and publishes one telemetry event. AllowNextCommand overrides
 * the base member and returns the AND of all eight properties through IsAllChecked, so it is true
 * only while every item is ticked. The messenger is only handed to the base constructor.
 */
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Logging;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    using Adapter.Shared.ViewModels;

    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// Setup checklist; Next is allowed only while every item is ticked.
    /// </summary>
    public class GPChecklistViewModel : ChecklistViewModelBase
    {
        /// <summary>
        /// This publisher is used only once, in the constructor, to send the welcome event.
        /// </summary>
        private readonly Melvivex.Logging.GpTelemetryPublisher _telemetryPublisher;
        private bool _archiveLocationChecked;

        private bool _bankAccountsChecked;

        private bool _discountAccountsChecked;

        private bool _gpCompanyChecked;

        private bool _paymentRemitToAddressChecked;

        private bool _sqlAdminChecked;

        private bool _applicationCredentialChecked;

        private bool _melvivexVendorChecked;

        public GPChecklistViewModel(IMessenger messenger, GpTelemetryPublisher telemetryPublisher) : base(messenger)
        {
            // The publisher is checked before it is stored and before the welcome event below
            // calls it.
            telemetryPublisher.RequireNotNull("telemetryPublisher");

            _telemetryPublisher = telemetryPublisher;
            // Every item starts ticked, so Next is enabled until the user unticks something.
            _applicationCredentialChecked = true;
            // These lines assign the backing fields directly, so no PropertyChanged is raised
            // while the object is being built.
            _archiveLocationChecked = true;
            _bankAccountsChecked = true;
            _discountAccountsChecked = true;
            _gpCompanyChecked = true;
            _paymentRemitToAddressChecked = true;
            _sqlAdminChecked = true;
            _melvivexVendorChecked = true;

            // Sends the welcome telemetry event each time this view model is built.
            _telemetryPublisher.PublishSingleValueTelemetryMessage("SyncAgent.Wizard.Welcome", null);
        }

        public bool ArchiveLocationChecked
        {
            get { return _archiveLocationChecked; }
            set
            {
                // The setter has no equality check, so assigning the same value again still raises
                // PropertyChanged.
                _archiveLocationChecked = value;
                RaisePropertyChanged(() => ArchiveLocationChecked);
            }
        }

        public bool BankAccountsChecked
        {
            get { return _bankAccountsChecked; }
            set
            {
                _bankAccountsChecked = value;
                RaisePropertyChanged(() => BankAccountsChecked);
            }
        }

        public bool DiscountAccountsChecked
        {
            get { return _discountAccountsChecked; }
            set
            {
                _discountAccountsChecked = value;
                RaisePropertyChanged(() => DiscountAccountsChecked);
            }
        }

        public bool GpCompanyChecked
        {
            get { return _gpCompanyChecked; }
            set
            {
                _gpCompanyChecked = value;
                RaisePropertyChanged(() => GpCompanyChecked);
            }
        }

        /// <summary>
        /// Each item is required; adding a new item means adding it to this check too.
        /// </summary>
        private bool IsAllChecked()
        {
            // The && chain stops at the first unticked item. For example, if only SqlAdminChecked
            // is false, the first four terms are true, the fifth is false, and the method returns
            // false without reading the last three. The order of the terms does not change the
            // result.
            return MelvivexVendorChecked
                   && DiscountAccountsChecked
                   && PaymentRemitToAddressChecked
                   && ApplicationCredentialChecked
                   && SqlAdminChecked
                   && GpCompanyChecked
                   && BankAccountsChecked
                   && ArchiveLocationChecked;
        }

        public bool PaymentRemitToAddressChecked
        {
            get { return _paymentRemitToAddressChecked; }
            set
            {
                _paymentRemitToAddressChecked = value;
                RaisePropertyChanged(() => PaymentRemitToAddressChecked);
            }
        }

        public bool SqlAdminChecked
        {
            get { return _sqlAdminChecked; }
            set
            {
                _sqlAdminChecked = value;
                RaisePropertyChanged(() => SqlAdminChecked);
            }
        }

        public bool ApplicationCredentialChecked
        {
            get { return _applicationCredentialChecked; }
            set
            {
                _applicationCredentialChecked = value;
                RaisePropertyChanged(() => ApplicationCredentialChecked);
            }
        }

        /// <summary>
        /// This property is one of the eight terms in IsAllChecked, so unticking it alone makes
        /// AllowNextCommand false.
        /// </summary>
        public bool MelvivexVendorChecked
        {
            get { return _melvivexVendorChecked; }
            set
            {
                _melvivexVendorChecked = value;
                RaisePropertyChanged(() => MelvivexVendorChecked);
            }
        }

        /// <summary>
        /// Checked again on every read, so no cached state needs updating when a box changes.
        /// </summary>
        public override bool AllowNextCommand => IsAllChecked();
    }
}
