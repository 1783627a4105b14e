/*
 * A validated document that also exposes a read-only document number.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public interface IChildDocument : IValidated
	{
		string DocumentNumber { get; }
	}
}
