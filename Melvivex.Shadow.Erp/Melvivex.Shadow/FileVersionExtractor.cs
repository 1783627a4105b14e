namespace Melvivex.Shadow
{
    using System.Diagnostics;
    using System.Reflection;

    /// <summary>
    /// Determines the version of desired executables
    /// </summary>
    public class FileVersionExtractor : IFileVersionExtractor
    {
        private readonly string _version;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileVersionExtractor"/> class.
        /// </summary>
        public FileVersionExtractor()
        {
            // Read once at construction; GetEntryAssembly returns null when there is no managed
            // entry point, such as under some hosts.
            _version = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion;
        }

        /// <summary>
        /// Determines the version of desired executables.
        /// </summary>
        /// <returns>The version of the desired executables.</returns>
        public string Execute()
        {
            return _version;
        }
    }
}
