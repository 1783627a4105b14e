/*
 * Carries an export file name together with a sync request ID.
 */
namespace Melvivex.Shadow.Dynamics
{
    internal class LogContext
    {
		public string ExportFileName { get; set; }
		public int SyncRequestId { get; set; }
    }
}
