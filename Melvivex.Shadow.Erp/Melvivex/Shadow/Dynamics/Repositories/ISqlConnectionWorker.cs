/*
 * Hands out a SqlConnection for admin-level database work.
 */
using System.Data.SqlClient;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    public interface ISqlConnectionWorker
    {
        SqlConnection GetAdminSqlConnection();
    }
}
