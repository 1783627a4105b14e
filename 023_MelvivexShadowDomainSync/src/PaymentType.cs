namespace Melvivex.Shadow.Domain.Sync
{
	/// <summary>
	/// Tells a bill payment apart from a standalone check.
	/// </summary>
	public enum PaymentType
	{
		Bill,
		Check
	}
}
