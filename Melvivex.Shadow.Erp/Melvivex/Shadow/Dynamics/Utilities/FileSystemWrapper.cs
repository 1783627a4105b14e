using System.IO;

namespace Melvivex.Shadow.Dynamics.Utilities
{
    /// <summary>
    /// Wrapper to hook framework methods
    /// </summary>
    public class FileSystemWrapper : IFileSystemWrapper
    {
        /// <summary>
        /// Creates the directory.
        /// </summary>
        /// <param name="directoryPath">The directory path.</param>
        public void CreateDirectory(string directoryPath)
        {
            // Creating a directory that already exists is skipped, so repeated setup runs do not
            // fail here.
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
        }

        /// <summary>
        /// Writes the file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="content">The content.</param>
        public void WriteFile(string filePath, string content)
        {
            // Overwrites any existing file with the full content.
            File.WriteAllText(filePath, content);
        }
    }
}
