/*
 * Flags for current and mandatory-update status, plus a new agent version string.
 */
namespace DORSANO.Sync.Contracts
{
    public class TransportSyncAgentVersionInfoResult
    {
        public bool IsCurrent { get; set; }
        public bool IsMandatory { get; set; }
        public string NewSyncAgentVersion { get; set; }
    }
}
