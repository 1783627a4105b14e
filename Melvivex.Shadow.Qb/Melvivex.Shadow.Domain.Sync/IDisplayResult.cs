/*
 * Exposes a result's approval, sent, failed and voided flags, plus its error text.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public interface IDisplayResult
	{
		bool PendingApproval { get; }
		bool Sent { get; }
		bool Failed { get; }
		bool Voided { get; }
		string SendErrorMessage { get; }
	}
}
