/*
 * Rebuilds a path so each segment carries the casing stored on disk. The path is first made
 * absolute, the root comes from FixRoot, and each remaining segment is then looked up in the
 * directory built so far, keeping the name the file system returns. A path that does not name an
 * existing file comes back exactly as passed in.
 */
using System;
using System.IO;
using System.Linq;

using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public static class FileInfoHelper
    {
        public static string FixFilePathCasing(string filePath)
        {
            filePath.RequireNotNull("filePath");

            // Get the full path if necessary
            var fullPath = Path.GetFullPath(filePath);

            // Get FileInfo for the specified path
            var fileInfo = new FileInfo(fullPath);

            // Return specified path if it doesn't exist
            if (!fileInfo.Exists)
            {
                // Returns the caller's own string, not fullPath, so a relative input stays
                // relative.
                return filePath;
            }

            // Split full path into root portion and path portion
            var rootLength = fileInfo.Directory.Root.FullName.Length;
            var pathPortion = fullPath.Substring(rootLength);

            var fixedPath = FixRoot(fileInfo);

            foreach (var pathPart in pathPortion.Split(Path.DirectorySeparatorChar))
            {
                // Empty parts come from a trailing or doubled separator and are skipped.
                if (!String.IsNullOrEmpty(pathPart))
                {
                    // The segment is used as a search pattern and the returned entry already
                    // includes the fixed parent, so fixedPath grows by one correctly cased segment
                    // per pass.
                    fixedPath = Directory.GetFileSystemEntries(fixedPath, pathPart).First();
                }
            }

            return fixedPath;
        }

        private static string FixRoot(FileInfo fileInfo)
        {
            var fileDirectory = fileInfo.Directory;
            var rootInfo = fileDirectory.Root;

            // A root starting with two backslashes is a network share with no drive entry, so its
            // name is kept as is.
            if (rootInfo.FullName.StartsWith("\\\\"))
            {
                return rootInfo.FullName;
            }

            var matchingDrive =
                DriveInfo.GetDrives().FirstOrDefault(
                    driveInfo => driveInfo.Name.Equals(rootInfo.Name, StringComparison.OrdinalIgnoreCase)).Name;

            return matchingDrive;
        }
    }
}
