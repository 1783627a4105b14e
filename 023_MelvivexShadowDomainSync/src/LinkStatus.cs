namespace Melvivex.Shadow.Domain.Sync
{
	/// <summary>
	/// Includes failed and pending states as well as simple linked and unlinked.
	/// </summary>
	public enum LinkStatus
	{
		Unlinked,
		Linked,
		LinkingFailed,
		LinkingFailedDuplicateInQuickBooks,
		AddPending,
		LinkPending,
	}
}
