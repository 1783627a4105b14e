/*
 * Finds the local Microsoft Dynamics GP install through the Windows uninstall registry entries,
 * then reads the last SQL user and data source from its Data\dex.ini file. GetDexInfo searches the
 * 64-bit registry view first and uses the 32-bit view only when that yields no path. It stores the
 * path in the static _filePath, then parses the file's key=value lines into the two properties.
 */
#region

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

#endregion

namespace Melvivex.Shadow.Dynamics.Utilities
{
    public class RetrieveGPDexInfo
    {
        private static string _uninstallRegistryKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private static string _displayName = "DisplayName";
        private static string _installLocation = "InstallLocation";
        /// <summary>
        /// Static, so every instance shares it, and GetDexInfo reassigns it before reading it.
        /// </summary>
        private static string _filePath;

        public string LastSqlDataSource { get; private set; }

        public string SqlLastUser { get; private set; }

        public bool GetDexInfo()
        {
            using (RegistryKey regKeyN = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                if (regKeyN != null)
                {
                    using (RegistryKey uninstallKey = regKeyN.OpenSubKey(_uninstallRegistryKey))
                    {
                        // Takes the first uninstall subkey whose DisplayName contains "Microsoft
                        // Dynamics GP" and that has an InstallLocation; when several match,
                        // enumeration order decides which one wins.
                        var dynamicsInstalll = (from kName in uninstallKey.GetSubKeyNames()
                            select uninstallKey.OpenSubKey(kName)
                            into k
                            where
                            k.GetValue(_displayName) != null &&
                            ((string) k.GetValue(_displayName)).Contains("Microsoft Dynamics GP") &&
                            k.GetValue(_installLocation) != null
                            select k).FirstOrDefault();

                        var dynamicsRootPath = dynamicsInstalll != null
                            ? ((string) dynamicsInstalll.GetValue(_installLocation))
                            : string.Empty;

                        // Example: install location C:\GP yields C:\GP\Data\dex.ini. If nothing
                        // matches, the path is left empty, which triggers the 32-bit search below.
                        _filePath = !string.IsNullOrEmpty(dynamicsRootPath)
                            ? Path.Combine(dynamicsRootPath, @"Data\dex.ini")
                            : string.Empty;
                    }
                }
            }

            if (string.IsNullOrEmpty(_filePath))
            {
                using (RegistryKey regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    if (regKey != null)
                    {
                        using (RegistryKey uninstallKey = regKey.OpenSubKey(_uninstallRegistryKey))
                        {
                            var dynamicsInstalll = (from kName in uninstallKey.GetSubKeyNames()
                                select uninstallKey.OpenSubKey(kName)
                                into k
                                where
                                k.GetValue(_displayName) != null &&
                                ((string) k.GetValue(_displayName)).Contains("Microsoft Dynamics GP") &&
                                k.GetValue(_installLocation) != null
                                select k).FirstOrDefault();

                            var dynamicsRootPath = dynamicsInstalll != null
                                ? ((string) dynamicsInstalll.GetValue(_installLocation))
                                : string.Empty;

                            _filePath = !string.IsNullOrEmpty(dynamicsRootPath)
                                ? Path.Combine(dynamicsRootPath, @"Data\dex.ini")
                                : string.Empty;
                        }
                    }
                }
            }

            // Returns false when neither registry view names a GP install, and the properties are
            // then left untouched.
            if (string.IsNullOrEmpty(_filePath))
                return false;

            // Splits each line at its first '='. "SQLLastUser=sa" gives key SQLLastUser and value
            // sa, and "a=b=c" gives a and b. Lines with no '=', such as section headers, are
            // skipped.
            var regex = new Regex(@"(?<Key>[^=]+)=(?<Value>[^=]+)");
            var matches = from lines in File.ReadLines(_filePath)
                select regex.Match(lines)
                into result
                where result.Success
                select result;
            // ToDictionary throws when the same key appears on two lines. Keys keep any
            // surrounding spaces, so a line " SQLLastUser=x" would not match the lookups below.
            Dictionary<string, string> dic = matches.ToDictionary(l => l.Groups["Key"].Value,
                l => l.Groups["Value"].Value);

            if (dic.ContainsKey("SQLLastUser"))
            {
                SqlLastUser = dic["SQLLastUser"];
            }

            if (dic.ContainsKey("SQLLastDataSource"))
            {
                LastSqlDataSource = dic["SQLLastDataSource"];
            }

            // True means a dex.ini path was found and read, even if neither key was present.
            return true;
        }
    }
}
