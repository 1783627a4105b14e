/*
 * Serves as the base for parties such as vendors, holding identity, contact details, addresses,
 * phone, link status and a sync-exclusion flag. The constructor creates Contact and BillingAddress
 * so they start non-null. ShippingAddress starts as null. DisplayName simply returns Name.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync {
    public abstract class TradingPartner : IUnlinkedEntity {

        private LinkStatus _linkStatus;

        protected TradingPartner() {
            this.Contact = new Contact();
            this.BillingAddress = new Address();
        }

        /// <summary>
        /// Id stays null until it is assigned, and a vendor with no Id gives Guid.Empty where
        /// SavedDistribution takes it.
        /// </summary>
        public Guid? Id { get; set; }

        public string Name { get; set; }

        public string CompanyName { get; set; }

        public Contact Contact { get; set; }

        public Address BillingAddress { get; set; }

        public Address ShippingAddress { get; set; }

        public string Phone { get; set; }

        public string ClientReferenceId { get; set; }

        public string DisplayName {
            get {
                return Name;
            }
        }
        public string PayToTheOrderOf { get; set; }
        public LinkStatus LinkStatus {
            get { return _linkStatus; }
            set { _linkStatus = value; }
        }

        public override string ToString() {
            // A null Id or name prints as empty text, as in "ID: , ClientReferenceId: , Name: ".
            return $"ID: {Id}, ClientReferenceId: {ClientReferenceId}, Name: {Name}";
        }

        public bool IsSyncExcluded { get; set; }
    }
}
