/*
 * Looks up ODBC system DSNs under HKLM\SOFTWARE\ODBC\ODBC.INI, trying the 64-bit registry view
 * first and the 32-bit view only when the first yields nothing. VerifySystemDsn reports whether
 * any ODBC.INI subkey holds a value named after the DSN. GetSqlServerNameBySystemDsn reads the
 * Server value of the DSN's own subkey and throws DynamicsGPException when none is found.
 */
#region

using System;
using System.Linq;
using Microsoft.Win32;
using Melvivex.Shadow.Dynamics.Domain;

#endregion

namespace Melvivex.Shadow.Dynamics.Utilities
{
    public static class SystemDsnHelper
    {
        private const string OdbcRegistryKey = @"SOFTWARE\ODBC\ODBC.INI";

        public static string GetSqlServerNameBySystemDsn(string dsnName)
        {
            RegistryView registryView = RegistryView.Registry64;

            string sqlServerInstance = GetSqlServerInstanceFromDsn(dsnName, registryView);

            if (string.IsNullOrEmpty(sqlServerInstance))
            {
                registryView = RegistryView.Registry32;
                sqlServerInstance = GetSqlServerInstanceFromDsn(dsnName, registryView);
            }

            // Whitespace-only names also count as missing, so callers get either a non-blank
            // server name or an exception.
            if (String.IsNullOrWhiteSpace(sqlServerInstance))
            {
                throw new DynamicsGPException("Invalid GP Server.", GpErrorCode.GpValidationFailure);
            }

            return sqlServerInstance;
        }

        public static bool VerifySystemDsn(string dsnName)
        {
            RegistryView registryView = RegistryView.Registry64;

            bool found = VerifyDsnExists(dsnName, registryView);

            if (!found)
            {
                registryView = RegistryView.Registry32;
                found = VerifyDsnExists(dsnName, registryView);
            }

            return found;
        }


        private static string GetSqlServerInstanceFromDsn(string dsnName, RegistryView registryView)
        {
            string sqlServerInstance = string.Empty;
            using (RegistryKey regKey =
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
            {
                if (regKey != null)
                {
                    using (RegistryKey odbcKey = regKey.OpenSubKey(@OdbcRegistryKey))
                    {
                        // The DSN counts as present when any subkey has a value with its name.
                        // Only then is the subkey named exactly after the DSN opened to read its
                        // Server value.
                        if (odbcKey != null)
                            if (odbcKey.GetSubKeyNames()
                                    .Select(subKeyName => odbcKey.OpenSubKey(subKeyName))
                                    .Any(subKey => subKey.GetValue(dsnName) != null))
                            {
                                // Example: DSN GPDATA with Server SQL01 under ODBC.INI\GPDATA
                                // returns "SQL01".
                                sqlServerInstance = odbcKey.OpenSubKey(dsnName).GetValue("Server").ToString();
                            }
                    }
                }
            }

            return sqlServerInstance;
        }

        private static bool VerifyDsnExists(string dsnName, RegistryView registryView)
        {
            bool found = false;
            using (RegistryKey regKey =
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
            {
                if (regKey != null)
                {
                    using (RegistryKey odbcKey = regKey.OpenSubKey(@OdbcRegistryKey))
                    {
                        // Uses the same presence test as the server lookup but does not read
                        // Server; a missing ODBC.INI key leaves found false.
                        if (odbcKey != null)
                            found = odbcKey.GetSubKeyNames()
                                .Select(subKeyName => odbcKey.OpenSubKey(subKeyName))
                                .Any(subKey => subKey.GetValue(dsnName) != null);
                    }
                }
            }

            return found;
        }
    }
}
