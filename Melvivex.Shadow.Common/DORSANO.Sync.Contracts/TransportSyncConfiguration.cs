/*
 * Carries a file version string validated by AssemblyVersionAttribute.
 */
using System.ComponentModel.DataAnnotations;

namespace DORSANO.Sync.Contracts
{
    public class TransportSyncConfiguration
    {
        [AssemblyVersion]
        public string FileVersion { get; set; }
    }
}
