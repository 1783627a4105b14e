namespace Melvivex.Shadow
{
    using System;
    using System.IO;

    /// <summary>
    /// Core Application Info
    /// </summary>
    public static class CurrentUserPath
    {
        /// <summary>
        /// The path to a current user's Melvivex app data
        /// </summary>
        public static readonly string MelvivexAppPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            @"Melvivex\Sync Agent");
    }
}
