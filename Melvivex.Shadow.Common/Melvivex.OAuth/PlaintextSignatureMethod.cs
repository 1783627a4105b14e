namespace Melvivex.OAuth
{
    using System;

    /// <summary>
    /// Represents an OAuth 1.0 plaintext signature method.
    /// </summary>
    public class PlaintextSignatureMethod : OAuthSignatureMethod
    {
        /// <summary>
        /// Generates a signature using the signatureMethod for a given signingString, consumerSecret,
        /// and tokenSecret.
        /// </summary>
        /// <param name="signingString">The string to sign.</param>
        /// <param name="consumerSecret">The consumer secret.</param>
        /// <param name="tokenSecret">The token secret.</param>
        /// <returns>
        /// A calculated signature.
        /// </returns>
        public override string GenerateSignature(string signingString, string consumerSecret, string tokenSecret)
        {
            // All three arguments must be non-null, even though the signing string does not appear
            // in the result.
            if (signingString == null)
            {
                throw new ArgumentNullException("signingString");
            }

            if (consumerSecret == null)
            {
                throw new ArgumentNullException("consumerSecret");
            }

            if (tokenSecret == null)
            {
                throw new ArgumentNullException("tokenSecret");
            }

            // The result is the two percent-encoded secrets joined by "&". For example, "abc" and "" give "abc&".
            return string.Format("{0}&{1}", OAuthUtility.UrlEncode(consumerSecret), OAuthUtility.UrlEncode(tokenSecret));
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> containing the <see cref="OAuthSignatureMethod.Name" /> of this instance.
        /// </summary>
        /// <returns>
        /// The <see cref="OAuthSignatureMethod.Name" /> of this instance.
        /// </returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
