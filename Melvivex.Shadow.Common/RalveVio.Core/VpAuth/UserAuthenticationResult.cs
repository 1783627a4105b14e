using Melvivex.Api;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// User Authentication result.
    /// </summary>
    public class UserAuthenticationResult
    {
        /// <summary>
        /// Creates an object indicating successful logon.
        /// </summary>
        /// <returns>Returns the object.</returns>
        public static UserAuthenticationResult Success()
        {
            // A success result has no response code and no token.
            return new UserAuthenticationResult { IsSuccess = true};
        }

        /// <summary>
        /// Creates an object indicating a successful step of the sign-in, carrying the session the
        /// server returned; an empty reply gives a null session and no tokens.
        /// </summary>
        public static UserAuthenticationResult Success(SessionResource session)
        {
            return new UserAuthenticationResult
            {
                IsSuccess = true,
                Session = session,
                Token = session == null ? null : session.SessionToken,
                RefreshToken = session == null ? null : session.RefreshToken
            };
        }

        /// <summary>
        /// Creates an object indicating a failed logon.
        /// </summary>
        /// <param name="reason">The reason the request failed.</param>
        /// <returns>This object.</returns>
        public static UserAuthenticationResult Failure(string reason)
        {
            return Failure(reason, null);
        }

        /// <summary>
        /// Creates an object indicating a failed logon.
        /// </summary>
        /// <param name="reason">The reason the request failed.</param>
        /// <param name="token">The token associated with this failure.</param>
        /// <returns>This object.</returns>
        public static UserAuthenticationResult Failure(string reason, string token)
        {
            // The token is set only for failures that need a follow-up, such as user verification.
            return new UserAuthenticationResult { IsSuccess = false, ResponseCode = reason, Token = token };
        }

        /// <summary>
        /// Indicates whether the authentication request was successful.
        /// </summary>
        public bool IsSuccess { get; private set; }

        /// <summary>
        /// The response code indication a failure.
        /// </summary>
        public string ResponseCode { get; private set; }

        /// <summary>
        /// The session token of a success, or the token associated with a failure.
        /// </summary>
        public string Token { get; private set; }

        /// <summary>
        /// The refresh token of a success, when the server returned one.
        /// </summary>
        public string RefreshToken { get; private set; }

        /// <summary>
        /// The session returned with a success: its status tells which sign-in step comes next.
        /// </summary>
        public SessionResource Session { get; private set; }
    }
}
