/*
 * Remittance totals plus the nullable amount not yet applied.
 */
namespace Melvivex.Api
{
    public class RemittanceSummary : RemittanceBase
    {
        public decimal? UnappliedAmount { get; set; }
    }
}
