/*
 * Reports the running process's name and its main module's file version as the client's
 * identifying name and version, reading the current process afresh on every get.
 */
using System;
using System.Diagnostics;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.Adapter.Shared
{
    public class ApplicationIdentifyingInfo : IClientIdentifyingInfo
    {
        public string Name
        {
            get { return Process.GetCurrentProcess().ProcessName; }
        }

        public string Version
        {
            get { return Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion; }
        }
    }
}
