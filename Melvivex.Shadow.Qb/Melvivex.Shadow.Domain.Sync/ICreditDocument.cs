/*
 * A credit with a read-only client reference and a settable distributed amount.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public interface ICreditDocument
	{
		decimal DistributedAmount { get; set; }

		string ClientReferenceId { get; }
	}
}
