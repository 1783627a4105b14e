/*
 * Wraps directory creation and writing text content to a file.
 */
namespace Melvivex.Shadow.Dynamics.Utilities
{
    public interface IFileSystemWrapper
    {
        void CreateDirectory(string directoryPath);

        void WriteFile(string filePath, string content);
    }
}
