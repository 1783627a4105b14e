namespace Melvivex.Shadow.Domain.Sync
{
	/// <summary>
	/// Alert is a third outcome, apart from Success and Error.
	/// </summary>
	public enum ResultsStatusEnum
    {
        Success,
        Error,
        Alert
	}
}
