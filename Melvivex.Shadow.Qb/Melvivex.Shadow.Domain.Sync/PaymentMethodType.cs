/*
 * Chooses check or credit card, and Check is the default zero value.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public enum PaymentMethodType
	{
		Check,
		CreditCard
	}
}
