/*
 * Declares fetching a package's version info or its content Stream by id, plus a three-valued
 * version check result.
 */
using System.IO;
using Melvivex.Shadow.Domain.Vp.PackageManagement;

namespace Melvivex.Shadow.Domain.Vp.Services {
    public interface ISyncService {
        PackageInfo PackageVersions(string packageId);
        Stream Download(string packageId);
    }

    public enum VersionCheckResult {
        Current,
        Optional,
        Mandatory
    }

}
