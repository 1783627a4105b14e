/*
 * Describes the application and machine behind a telemetry message. Host, OS and runtime version
 * are captured once in the internal constructor and stay read-only. Name, agent version and
 * product fields are left for callers to set.
 */
using System;

namespace RalveVio.Telemetry.Messages
{
    [Serializable]
    public class TelemetryApp
    {
        internal TelemetryApp()
        {
            Host = Environment.MachineName;
            OperatingSystem = Environment.OSVersion.VersionString;
            DotNetVersion = Environment.Version.ToString();
        }

        public string Name { get; set; }
        public string SyncAgentVersion { get; set; }
        public string Product { get; set; }
        public string ProductVersion { get; set; }
        public string Host { get; }
        public string OperatingSystem { get; }
        public string DotNetVersion { get; }
    }
}
