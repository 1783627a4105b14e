/*
 * Unit-of-measure set: a name, the base and default purchase unit names, and a list of units, each
 * with a name, an abbreviation and a conversion ratio.
 */
using System.Collections.ObjectModel;

namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportUnitOfMeasureSet : TransportEntryBase
    {
        public TransportUnitOfMeasureSet()
        {
            // Created only here; the private setter means callers fill this collection rather than
            // replace it.
            this.UnitsOfMeasure = new Collection<TransportUnitOfMeasure>();
        }

        public string Name { get; set; }

        public bool IsActive { get; set; }

        public string BaseUnitName { get; set; }

        public string DefaultPurchaseUnitName { get; set; }

        public Collection<TransportUnitOfMeasure> UnitsOfMeasure { get; private set; }

        public class TransportUnitOfMeasure
        {
            public string Name { get; set; }

            public string Abbreviation { get; set; }

            public decimal ConversionRatio { get; set; }
        }
    }
}
