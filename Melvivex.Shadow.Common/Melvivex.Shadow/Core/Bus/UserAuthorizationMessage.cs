/*
 * Carries a user's role names as a plain, settable message object.
 */
namespace Melvivex.Shadow.Core.Bus
{
    public class UserAuthorizationMessage
    {
        /// <summary>
        /// Starts as null until a caller assigns an array.
        /// </summary>
        public string[] Roles { get; set; }
    }
}
