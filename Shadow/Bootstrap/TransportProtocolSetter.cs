/*
 * Sets the process-wide protocol set that ServicePointManager uses for outgoing connections. It
 * starts from SystemDefault and adds every SecurityProtocolType value that is not in the disabled
 * list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;

namespace Melvivex.Shadow.Bootstrap
{
    public static class TransportProtocolSetter
    {
        /// <summary>
        /// Set skips these values; any protocol not listed here is enabled.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly IEnumerable<SecurityProtocolType> DisabledSecurityProtocolTypes = new List<SecurityProtocolType>
                                                                                 {
                                                                                     SecurityProtocolType.Ssl3,
                                                                                     SecurityProtocolType.Tls,
                                                                                     SecurityProtocolType.Tls11
                                                                                 };

        public static void Set()
        {
            // SystemDefault is zero, so after the loop only the OR-ed values remain. On a runtime
            // defining Ssl3, Tls, Tls11, Tls12 and Tls13, the result is Tls12 | Tls13.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
            foreach (SecurityProtocolType securityProtocol in SecurityProtocolType.GetValues(typeof(SecurityProtocolType)))
            {
                if (!DisabledSecurityProtocolTypes.Contains(securityProtocol))
                {
                    ServicePointManager.SecurityProtocol |= securityProtocol;
                }
            }
        }
    }
}
