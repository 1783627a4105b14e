/*
 * Holds the four values deserialized from the provider's XML connection string, which are then
 * passed to SqlConnectionWorker.
 */
namespace Melvivex.Shadow.Dynamics.Repositories
{
    public class GpConnectionContext
    {
        public string ConnectionString { get; set; }
        public string SystemSqlDsn { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }
    }
}
