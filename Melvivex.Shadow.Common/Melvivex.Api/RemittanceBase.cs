/*
 * Abstract base for remittance amounts: nullable adjustment, applied, discount and paid values.
 */
namespace Melvivex.Api
{
    public abstract class RemittanceBase : Resource
    {
        public decimal? Adjustment { get; set; }

        public decimal? Applied { get; set; }

        public decimal? Discount { get; set; }

        public decimal? Paid { get; set; }
    }
}
