/*
 * Takes the status as free text, so the type constrains no values.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPSyncStatusUpdater
    {
        void UpdateSyncStatus(string status);
    }
}
