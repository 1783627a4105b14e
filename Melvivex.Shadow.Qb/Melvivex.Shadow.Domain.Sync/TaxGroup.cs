/*
 * Groups tax rates under one name, and Rate gives their combined rate, summed again on each read.
 */
using System.Linq;

namespace Melvivex.Shadow.Domain.Sync {
    public class TaxGroup : ITaxRate {

        public TaxGroup() {
            Name = string.Empty;
            TaxRates = new TaxRate[0];
        }

        public string Name { get; set; }

        public string ClientReferenceId { get; set; }

        public decimal Rate {
            get {

                // A null or empty array yields 0. Example: rates of 0.05 and 0.025 give 0.075.
                if(TaxRates != null && TaxRates.Any()) {
                    return TaxRates.Sum(x => x.Rate);
                }

                return 0;
            }
        }

        public TaxRate[] TaxRates { get; set; }
    }
}
