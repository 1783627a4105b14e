/*
 * Creates installer file names inside a per-user temp folder and deletes that folder tree.
 * Generating a name makes sure the folder exists but does not create the file; the downloader does
 * that.
 */
namespace Melvivex.Shadow {
    using System.IO;

    /// <summary>
    /// Every path lives under the "Melvivex" folder in the user's temp directory, and purging
    /// removes that whole folder.
    /// </summary>
    public class TemporaryStorage : ITemporaryStorage {
        public string GetTemporaryDirectoryName() {
            return Path.Combine(Path.GetTempPath(), "Melvivex");
        }


        /// <summary>
        /// Example: extension "exe" and a random name such as "abcd1234.xyz" give
        /// Installer_abcd1234.xyz.exe in the Melvivex temp folder.
        /// </summary>
        public string GenerateTemporaryInstallerFileName(string extension = "exe") {
            string baseDirectory = GetTemporaryDirectoryName();
            if (!Directory.Exists(baseDirectory)) {
                Directory.CreateDirectory(baseDirectory);
            }

            string fileName = string.Format("{0}{1}.{2}", "Installer_", Path.GetRandomFileName(), extension);
            string filePath = Path.Combine(baseDirectory, fileName);

            return filePath;
        }


        public void PurgeTemporaryFiles() {
            string baseDirectory = GetTemporaryDirectoryName();
            if (Directory.Exists(baseDirectory)) {
                DeleteDirectory(baseDirectory);
            }
        }


        /// <summary>
        /// Works depth-first: subfolders, then files, then the folder itself, since
        /// Directory.Delete without the recursive flag throws on a folder that is not empty.
        /// </summary>
        private static void DeleteDirectory(string directory) {
            foreach (string subDirectory in Directory.GetDirectories(directory)) {
                DeleteDirectory(subDirectory);
            }

            DeleteFiles(directory);
            Directory.Delete(directory);
        }


        private static void DeleteFiles(string folder) {
            foreach (string file in Directory.GetFiles(folder)) {
                // Clears read-only and other attributes, because File.Delete throws
                // UnauthorizedAccessException on a read-only file.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
        }
    }
}
