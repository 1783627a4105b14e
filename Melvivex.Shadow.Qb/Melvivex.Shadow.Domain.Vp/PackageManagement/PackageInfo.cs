using System;

namespace Melvivex.Shadow.Domain.Vp.PackageManagement
{
    /// <summary>
    /// The newest version of an installer package the sync server offers.
    /// </summary>
    public class PackageInfo
    {
        public Version Version { get; set; }
    }
}
