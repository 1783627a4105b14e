namespace Melvivex.Shadow.OAuth
{
    /// <summary>
    /// a.k.a, Application / Consumer
    /// </summary>
    public class OAuthCredential
    {
        private readonly string _key;
        private readonly string _secret;

        /// <summary>
        /// Initializes a new instance of the <see cref="OAuthCredential"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="secret">The secret.</param>
        public OAuthCredential(string key, string secret)
        {
            // Null values are accepted, which happens when a response lacks the token fields.
            _key = key;
            _secret = secret;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key
        {
            get { return _key; }
        }

        /// <summary>
        /// Gets the secret.
        /// </summary>
        /// <value>The secret.</value>
        public string Secret
        {
            get { return _secret; }
        }
    }
}
