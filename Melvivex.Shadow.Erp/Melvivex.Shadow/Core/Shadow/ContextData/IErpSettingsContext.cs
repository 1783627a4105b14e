/*
 * Holds a read-write initialization flag plus the ArchivePath and SystemSqlDsn strings.
 */
namespace Melvivex.Shadow.Core.Shadow.ContextData
{
    public interface IErpSettingsContext
    {
        bool IsInitialized { get; set; }
        string ArchivePath { get; set; }
        string SystemSqlDsn { get; set; }
    }
}
