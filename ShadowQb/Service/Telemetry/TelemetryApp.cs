/*
 * Describes the running application for telemetry: fixed name and product strings plus host,
 * assembly version, OS and runtime version, all read once when the object is built.
 */
using System;
using System.Reflection;

namespace Melvivex.Shadow.Service.Telemetry {
    [Serializable]
    public class TelemetryApp {
        /// <summary>
        /// Internal, so only this assembly creates instances; TelemetryMessage builds one for each
        /// message.
        /// </summary>
        internal TelemetryApp() {
            Name = "Sync.QBD";
            Product = "Sync.QBD";
            Host = Environment.MachineName;
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            OperatingSystem = Environment.OSVersion.VersionString;
            DotNetVersion = Environment.Version.ToString();
        }

        public string Name { get; private set; }
        public string Product { get; private set; }

        public string Host { get; private set; }

        public string Version { get; private set; }

        public string OperatingSystem { get; private set; }

        public string DotNetVersion { get; private set; }
    }
}
