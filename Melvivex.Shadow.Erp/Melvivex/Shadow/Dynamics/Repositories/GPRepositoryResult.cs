/*
 * Carries a success flag, failure message and the entity that was processed.
 */
namespace Melvivex.Shadow.Dynamics.Repositories
{
    public class GPRepositoryResult<TEntity>
    {
        public TEntity Entity { get; set; }

        public string Message { get; set; }

        public bool Success { get; set; }
    }
}
