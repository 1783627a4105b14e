/*
 * Finds an installed program through the Uninstall registry entries and reads two SQL settings
 * from a Data\dex.ini file under its install location. GetDexInfo searches the 64-bit registry
 * view first and the 32-bit view only if that produced no path. It then parses key=value lines
 * from the file into the two properties. It returns false only when no install location was found.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Melvivex.Shadow.Service
{
    public class RetrieveGPDexInfo
    {
        /// <summary>
        /// Static, so the path found by one instance's call is shared by all instances.
        /// </summary>
        private static string _filePath;

        private static string _uninstallRegistryKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private static string _displayName = "DisplayName";
        private static string _installLocation = "InstallLocation";

        public string LastSqlDataSource { get; private set; }
        public string SqlLastUser { get; private set; }

        public bool GetDexInfo()
        {
            using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                if (localKey != null)
                {
                    using (var key = localKey.OpenSubKey(_uninstallRegistryKey))
                    {
                        // Takes the first uninstall entry whose DisplayName contains the searched
                        // text and that also has an InstallLocation value.
                        var currentKey = key.GetSubKeyNames()
                            .Select(key.OpenSubKey)
                            .FirstOrDefault(k => k.GetValue(_displayName) != null && ((string)k.GetValue(_displayName)).Contains("Microsoft Dynamics GP") && k.GetValue(_installLocation) != null);
                        var installLocation = currentKey != null ? ((string) currentKey.GetValue(_installLocation)) : string.Empty;
                        // An empty string marks "not found", which both later IsNullOrEmpty checks
                        // rely on.
                        _filePath = !string.IsNullOrEmpty(installLocation) ? Path.Combine(installLocation, @"Data\dex.ini") : string.Empty;
                    }
                }
            }

            if (string.IsNullOrEmpty(_filePath))
            {
                using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    if (localKey != null)
                    {

                        using (var key = localKey.OpenSubKey(_uninstallRegistryKey))
                        {
                            var currentKey = key.GetSubKeyNames()
                                .Select(key.OpenSubKey)
                                .FirstOrDefault(k => k.GetValue(_displayName) != null && ((string)k.GetValue(_displayName)).Contains("Microsoft Dynamics GP") && k.GetValue(_installLocation) != null);
                            var installLocation = currentKey != null ? ((string) currentKey.GetValue(_installLocation)) : string.Empty;
                                _filePath = !string.IsNullOrEmpty(installLocation) ? Path.Combine(installLocation, @"Data\dex.ini") : string.Empty;
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(_filePath))
            {
                return false;
            }

            // Each group excludes '=', so the line "A=b" gives Key "A" and Value "b". "A=b=c"
            // gives Key "A" and Value "b", and a line with no '=' is dropped by the Success
            // filter. Spaces around '=' stay part of the key and the value.
            var regex = new Regex("(?<Key>[^=]+)=(?<Value>[^=]+)");
            var fileContent = from lines in File.ReadLines(_filePath)
                              select regex.Match(lines) into result
                              where result.Success
                              select result;

            var fileKeyValuePairs = fileContent.ToDictionary(l => l.Groups["Key"].Value, l => l.Groups["Value"].Value);

            // A missing key leaves the property at its previous value, null on a fresh instance,
            // but the method still returns true.
            if (fileKeyValuePairs.ContainsKey("SQLLastUser"))
            {
                SqlLastUser = fileKeyValuePairs["SQLLastUser"];
            }

            if (fileKeyValuePairs.ContainsKey("SQLLastDataSource"))
            {
                LastSqlDataSource = fileKeyValuePairs["SQLLastDataSource"];
            }

            return true;
        }
    }
}
