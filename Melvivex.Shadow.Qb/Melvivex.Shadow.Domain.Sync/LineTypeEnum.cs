namespace Melvivex.Shadow.Domain.Sync
{
	/// <summary>
	/// Tells whether a line posts to an account or to an item.
	/// </summary>
	public enum LineTypeEnum
	{
		Account,
		Item,
		// Other names the modules read the values under.
		Category = Account,
		Expense = Account,
		GLACCOUNT = Account,
	}
}
