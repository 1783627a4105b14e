/*
 * The common shape of tax rates and tax groups: a settable name and reference, and a read-only
 * rate.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public interface ITaxRate
	{
        string Name { get; set; }
        string ClientReferenceId { get; set; }
        decimal Rate { get; }
    }
}
