using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Threading;
using Melvivex.Shadow.Core.Diagnostics;

namespace Melvivex.Shadow.Core
{
	/// <summary>
	/// This class provides basic app settings and application-wide functionality for any Shadow application.
	/// </summary>
	public abstract class ShadowApp : Application
	{
        /// <summary>
        /// The shadow application id that is unique to this instance of the application.
        /// </summary>
        public static Guid ApplicationId
        {
            get
            {
                // Comes from stored settings, so it stays the same across runs of the same
                // installation.
                return Settings.Default.ApplicationInstanceId;
            }
        }

	    protected ShadowApp()
	    {
	        // Reads the file version of this assembly; a missing or non-numeric file version makes
	        // the Version constructor throw.
	        ApplicationVersion = new Version(FileVersionInfo.GetVersionInfo(typeof(ShadowApp).Assembly.Location).FileVersion);
	    }

        /// <summary>
        /// Gets or sets the version of the Shadow application running in this instance.
        /// </summary>
        public Version ApplicationVersion { get; protected set; }

        /// <summary>
        /// Gets a string version of the Shadow application running in this instance.
        /// </summary>
        public string ApplicationVersionString
        {
            get { return ApplicationVersion.ToString(); }
        }

        /// <summary>
        /// Represents the application's <see cref="Application.Current">current application</see>.
        /// </summary>
        public static ShadowApp Instance
        {
            // Null when no application is running or the current one is not a ShadowApp.
            get { return Current as ShadowApp; }
        }

        /// <summary>
        /// Gets whether or not this application is in the process of exiting.
        /// </summary>
        public bool IsExiting { get; protected set; }

	}
}
