/*
 * Parses results of bulk requests. One method takes the last path segment of a "next" URL as a
 * bulk session id. Another reads a session id and a request creation time from attributes on the
 * root of an XML response, returning null when the XML cannot be parsed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System;

namespace Melvivex.Shadow.Core.Shadow.Logging.Extensions
{
    public static class StringExtensions
    {
        [SuppressMessage("Microsoft.Design", "CA1055:URI return values should not be strings")]
        public static string ExtractBulkSessionIdFromNextUri(this string nextUrl)
        {
            if (nextUrl == null)
            {
                return null;
            }

            // For "a/b/123" the slash sits before "123", so the substring is "/123" and removing
            // slashes gives "123"; a trailing slash gives an empty result, and no slash at all
            // also returns empty.
            var positionOfLastForwardSlash = nextUrl.LastIndexOf("/", StringComparison.Ordinal);
            if (positionOfLastForwardSlash >= 0)
            {
                return nextUrl.Substring(positionOfLastForwardSlash)
                    .Replace("/", "");
            }

            return string.Empty;
        }

        /// <summary>
        /// This method parses the response of a bulk insert to get information about sync ids and times.
        /// </summary>
        /// <param name="response">XML response</param>
        public static BulkResponseInformation ExtractBulkInformation(this string response)
        {
            try
            {
                // Null is parsed as an empty string, which XElement.Parse rejects with an
                // XmlException, so a null response returns null; exceptions other than
                // XmlException are not caught.
                var xResponse = XElement.Parse(response ?? string.Empty);
                return new BulkResponseInformation
                {
                    SyncSessionId = xResponse.Attribute("sessionId")?.Value,
                    RequestCreationDate = ParseBulkResponseDate(xResponse.Attribute("requestCreationTime")?.Value)
                };
            }
            catch (XmlException)
            {
                return null;
            }
        }

        private static DateTime? ParseBulkResponseDate(string dateString)
        {
            DateTime resultTime;
            // Null or unreadable text makes TryParse fail, which yields null instead of an
            // exception.
            var success = DateTime.TryParse(dateString, CultureInfo.InvariantCulture, DateTimeStyles.None, out resultTime);
            return success
                ? new DateTime?(resultTime)
                : null;
        }
    }

    public class BulkResponseInformation
    {
        public string SyncSessionId { get; set; }
        public DateTime? RequestCreationDate { get; set; }
    }
}
