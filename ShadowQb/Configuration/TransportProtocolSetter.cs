/*
 * Restricts ServicePointManager to every SecurityProtocolType member except Ssl3, Tls and the
 * value held by Tls11SecurityProtocolValue, which is cast from the integer constant so it can sit
 * in the excluded list.
 */
namespace Melvivex.Shadow.Configuration
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Net;

    public static class TransportProtocolSetter
    {
        private const int Tls11SecurityProtocolValue = 768;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        private static readonly IEnumerable<SecurityProtocolType> DisabledSecurityProtocolTypes =
            new List<SecurityProtocolType>
            {
                SecurityProtocolType.Ssl3,
                SecurityProtocolType.Tls,
                (SecurityProtocolType)Tls11SecurityProtocolValue
            };

        public static void Set()
        {
            // Starting from zero clears any earlier setting, so the loop's OR operations alone
            // decide the result; a member whose value is zero adds nothing.
            ServicePointManager.SecurityProtocol = 0;
            foreach (
                var securityProtocolType in System.Enum.GetValues(typeof(SecurityProtocolType))
                    .Cast<SecurityProtocolType>())
            {
                // Contains compares enum values, so any named member equal to the cast constant is
                // excluded as well.
                if (!DisabledSecurityProtocolTypes.Contains(securityProtocolType))
                {
                    ServicePointManager.SecurityProtocol = ServicePointManager.SecurityProtocol | securityProtocolType;
                }
            }
        }
    }
}
