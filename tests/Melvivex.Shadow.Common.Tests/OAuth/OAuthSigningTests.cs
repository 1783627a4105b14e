/*
 * Pins the exact output of OAuthUtility.GenerateSignature with a HashingMessageSigner. The
 * expected value is computed separately here, as Base64 of HMAC-SHA256 over a hand-written base
 * string, so any change in sorting, encoding or key building fails the test.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Melvivex.OAuth;
using Melvivex.Shadow.OAuth;
using Xunit;

namespace Melvivex.Shadow.Common.Tests.OAuth
{
    public class OAuthSigningTests
    {
        [Fact]
        public void GenerateSignature_with_HMAC_SHA256_signs_the_normalized_request()
        {
            // The list is out of order and has a twice, with 2 before 1. The expected
            // a%3D1%26a%3D2 shows values sorted after names. In x y the space becomes %2520, and
            // the @ in the user name becomes %2540: each value is encoded, then encoded again.
            var parameters = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("oauth_version", "1.0"),
                new KeyValuePair<string, string>("x_auth_username", "jane@example.com"),
                new KeyValuePair<string, string>("oauth_consumer_key", "key"),
                new KeyValuePair<string, string>("a", "2"),
                new KeyValuePair<string, string>("oauth_timestamp", "1700000000"),
                new KeyValuePair<string, string>("b", "x y"),
                new KeyValuePair<string, string>("oauth_nonce", "abc123"),
                new KeyValuePair<string, string>("a", "1"),
                new KeyValuePair<string, string>("oauth_signature_method", "HMAC-SHA256"),
                new KeyValuePair<string, string>("oauth_token", "tok"),
            };

            var signature = OAuthUtility.GenerateSignature(new HashingMessageSigner(), "post",
                new Uri("https://Example.com:443/sessions?ignored=1"), parameters, "consumersecret", "tokensecret");

            // RFC 5849 3.4.1: method, URL without default port and query, then the parameters
            // sorted by name and value, each part percent-encoded once more.
            const string baseString = "POST&https%3A%2F%2Fexample.com%2Fsessions&a%3D1%26a%3D2%26b%3Dx%2520y"
                + "%26oauth_consumer_key%3Dkey%26oauth_nonce%3Dabc123%26oauth_signature_method%3DHMAC-SHA256"
                + "%26oauth_timestamp%3D1700000000%26oauth_token%3Dtok%26oauth_version%3D1.0"
                + "%26x_auth_username%3Djane%2540example.com";
            // The key is the consumer secret and the token secret joined by an ampersand. Neither
            // secret has characters that encoding would change.
            using (var hmac = new HMACSHA256(Encoding.ASCII.GetBytes("consumersecret&tokensecret")))
            {
                Assert.Equal(Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString))), signature);
            }
        }
    }
}
