/*
 * Tracks an entity's link state with six distinct values, 0 to 5. Every name after LinkPending is
 * an alias of one of those six.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public enum LinkStatus
	{
		Unlinked,
		Linked,
		LinkingFailed,
		LinkingFailedDuplicateInQuickBooks,
		AddPending,
		LinkPending,
		// Other names the modules read the values under.
		NoLinksAvailable = AddPending,
		NotLinked = Unlinked,
		None = Unlinked,
		/// <summary>
		/// Pending equals Unlinked (0), not AddPending or LinkPending, so a check for Pending
		/// matches unlinked entities.
		/// </summary>
		Pending = Unlinked,
		MelvivexOnly = Unlinked,
		Ok = Linked,
		Up = Linked,
		Failed = LinkingFailed,
		FailedToLink = LinkingFailed,
		NotFound = LinkingFailed,
		AddToMelvivexFailed = LinkingFailed,
		Duplicate = LinkingFailedDuplicateInQuickBooks,
		New = AddPending,
		NotFoundInOtherApplication = AddPending,
		Link = LinkPending,
		Linkable = LinkPending,
	}
}
