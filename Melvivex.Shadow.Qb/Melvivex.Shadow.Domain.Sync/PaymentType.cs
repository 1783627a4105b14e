namespace Melvivex.Shadow.Domain.Sync
{
	/// <summary>
	/// Tells a bill payment apart from a standalone check.
	/// </summary>
	public enum PaymentType
	{
		Bill,
		Check,
		// Other names the modules read the values under.
		VendorBill = Bill,
	}
}
