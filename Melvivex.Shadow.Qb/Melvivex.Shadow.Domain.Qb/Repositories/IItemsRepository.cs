namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    /// <summary>
    /// Items of every kind, split by kind in the result.
    /// </summary>
    public interface IItemsRepository
    {
        QbResult<ItemsResult> Select(ItemsQueryCriteria criteria);
    }
}
