/*
 * Holds a saved distribution made of an accounting package id, a line type, an item number, a
 * saved flag and a trading partner id. Only TradingPartnerId and the obsolete Vendor can change
 * after construction. Assigning a non-null vendor also overwrites TradingPartnerId with that
 * vendor's id.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync {
    public class SavedDistribution {
        
        public SavedDistribution(string accountingPackageId, LineTypeEnum lineType, string itemNumber, bool isSaved, Guid tradingPartnerId) {
            this.TradingPartnerId = tradingPartnerId;
            this.AccountingPackageId = accountingPackageId;
            this.LineType = lineType;
            this.ItemNumber = itemNumber;
            this.IsSaved = isSaved;
        }

        public Guid TradingPartnerId { get; set; }
        private Vendor _vendor;

        public string AccountingPackageId { get; }

        public LineTypeEnum LineType { get; }

        public string ItemNumber { get; }

        public bool IsSaved { get; }

        [Obsolete("Should only be provided by distributions saved before TradingPartnerId was used")]
        public Vendor Vendor {
            get {
                return _vendor;
            }
            set {
                _vendor = value;
                // Assigning null keeps the current TradingPartnerId, and a vendor whose Id is null
                // sets it to Guid.Empty.
                if (value != null) {
                    this.TradingPartnerId = value.Id.GetValueOrDefault();
                }
            }
        }
    }
}
