/*
 * Holds serializable telemetry data for one session: an optional id, company and user identity,
 * the Windows user name, and the QuickBooks product and version in a nested object.
 */
using System;

namespace Melvivex.Shadow.Service.Telemetry
{
    [Serializable]
    public class TelemetrySession
    {
        public Guid? Id { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string WindowsUserName { get; set; }
        public QuickBooksVersionInfo QuickBooksVersionInfo { get; set; }
    }

    [Serializable]
    public class QuickBooksVersionInfo
    {
        /// <summary>
        /// Starts all three version strings empty rather than null, so a fresh instance reads as
        /// empty text.
        /// </summary>
        public QuickBooksVersionInfo()
        {
            ProductName = string.Empty;
            MajorVersion = string.Empty;
            MinorVersion = string.Empty;
        }
        public string ProductName { get; set; }
        public string MajorVersion { get; set; }
        public string MinorVersion { get; set; }
    }
}
