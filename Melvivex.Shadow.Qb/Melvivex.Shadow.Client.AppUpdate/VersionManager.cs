/*
 * Reports the running program's version by parsing the file version of the entry assembly's file,
 * so callers can compare it with a published version.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace Melvivex.Shadow.Client.AppUpdate
{
    public interface IVersionManager
    {
        Version GetCurrentVersion();
    }
    
    public class VersionManager : IVersionManager
    {
        public Version GetCurrentVersion()
        {
            return new Version(FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion);
        }
    }
}
