/*
 * Contract for a temporary directory: naming it, generating installer file names (the extension
 * defaults to "exe") and purging its files.
 */
using System.IO;

namespace Melvivex.Shadow
{
    public interface ITemporaryStorage
    {
        string GetTemporaryDirectoryName();
        string GenerateTemporaryInstallerFileName(string extension = "exe");
        void PurgeTemporaryFiles();
    }
}
