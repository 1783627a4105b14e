/*
 * Names the automatic sync jobs. The aliases share values with earlier names, so casts and
 * comparisons treat them as the same job.
 */
namespace Melvivex.Shadow.Domain.Sync.AutoSyncSettings
{
	public enum AutoSyncType
	{
		PaymentReceiptsUp,
		PaymentReceiptsDown,
		PaymentsDown,
		PaymentHistoriesUp,
		BillsDown,
		// Other names the modules read the values under.
		Bill = BillsDown,
		/// <summary>
		/// Counting resumes after Bill, which equals BillsDown (4), so Invoice is 5.
		/// </summary>
		Invoice,
		PaymentCommand,
		PreFilterEntities,
		PostFilterEntities,
		PaymentsUp = PaymentReceiptsUp,
		ReceiptsUp = PaymentReceiptsUp,
		ReceiptsDown = PaymentReceiptsDown,
		PaymentHistoriesDown = PaymentHistoriesUp,
	}
}
