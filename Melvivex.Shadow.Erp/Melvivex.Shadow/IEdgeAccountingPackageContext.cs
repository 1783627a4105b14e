/*
 * Exposes company, SQL dialect and DSN as read-only properties; only the Set methods change them.
 */
namespace Melvivex.Shadow
{
    public interface IEdgeAccountingPackageContext
    {
        string DbCompanyName { get; }

        int DbCompanyId { get; }

        string SqlDialect { get; }

        string SystemDsn { get; }

        void SetSqlDialect(string dialect);

        void SetSystemDsn(string systemDsn);

        void SetOrganization(string name, int id);
    }
}
