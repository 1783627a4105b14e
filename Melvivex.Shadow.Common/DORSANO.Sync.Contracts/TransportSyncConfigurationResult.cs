using System.ComponentModel;

namespace DORSANO.Sync.Contracts
{
    /// <summary>
    /// An enumeration to track the various accounting package types that are available for use.
    /// </summary>
    public enum AccountingPackageType
    {
        [Description("None")]
        None = 0,
        [Description("QuickBooks")]
        QuickBooks = 1,
        [Description("Flat file")]
        File = 2,
        [Description("Microsoft Dynamics GP")]
        GP = 3,
        [Description("Edge")]
        Edge = 4,
        [Description("Sage 300")]
        Sage300 = 5
    }

    /// <summary>
    /// NewSyncAgentSize is null when no size is supplied.
    /// </summary>
    public class TransportSyncConfigurationResult
    {
        public bool IsSyncAgentExpired { get; set; }
        public string NewSyncAgentVersion { get; set; }
        public AccountingPackageType AccountingPackageType { get; set; }
        public long? NewSyncAgentSize { get; set; }
    }
}
