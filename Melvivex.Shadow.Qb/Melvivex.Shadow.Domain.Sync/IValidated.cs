/*
 * A settable validity flag paired with a settable alert message.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public interface IValidated
	{
		bool IsValid { get; set; }
		string AlertMessage { get; set; }
	}
}
