using System;
using System.IO;

namespace Melvivex.Shadow.Core.Services
{
    /// <summary>
    /// Provides directory listings relative to the current user.
    /// </summary>
    public static class CurrentUserPath
    {
        /// <summary>
        /// The Melvivex app path.
        /// </summary>
        public static readonly string MelvivexAppPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Melvivex\Sync Agent");

        /// <summary>
        /// The results file path.
        /// </summary>
        public static readonly string ResultsFilePath = Path.Combine(MelvivexAppPath, "Results");
    }
}
