/*
 * Serializable holder for the product name and the major and minor version strings. The
 * constructor sets each to an empty string, so none starts null.
 */
using System;

namespace Melvivex.Shadow.Client.Integration.Telemetry
{
    [Serializable]
    public class QuickBooksVersionInfo
    {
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
