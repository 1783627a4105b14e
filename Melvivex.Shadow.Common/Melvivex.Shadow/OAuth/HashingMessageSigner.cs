using System;
using System.Security.Cryptography;
using System.Text;
using Melvivex.OAuth;

namespace Melvivex.Shadow.OAuth
{
	/// <summary>
	/// Used to sign strings using SHA256.
	/// </summary>
	public class HashingMessageSigner : IOAuthSignatureMethod
	{
		private readonly string _algorithmName;
		private readonly string _signatureMethod;

		/// <summary>
		/// Initializes a new instance of the <see cref="HashingMessageSigner"/> class.
		/// </summary>
		public HashingMessageSigner()
		{
			_signatureMethod = "HMAC-SHA256";
			_algorithmName = "HMACSHA256";
		}

		/// <summary>
		/// Gets the name of the message signing algorithm employed.
		///  </summary>
		public string Name
		{
			get { return _signatureMethod; }
		}

		/// <summary>
		/// Generates a signature based on a message and a couple of secrets, using the HMAC-256 signing algorithm.
		/// </summary>
		/// <param name="signingString">The composed string to sign.</param>
		/// <param name="consumerSecret">The consumer secret.</param>
		/// <param name="tokenSecret">The authorization token secret.</param>
		/// <returns>The Signature.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
		public string GenerateSignature(string signingString, string consumerSecret, string tokenSecret)
		{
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

			// The key is the two secrets joined by an ampersand; an empty token secret still
			// leaves the trailing ampersand.
			var signingKey = consumerSecret + "&" + tokenSecret;

			// The algorithm is looked up by name, and the instance is disposed after each
			// signature.
			using (var algorithm = HMAC.Create(_algorithmName))
			{
				algorithm.Key = Encoding.UTF8.GetBytes(signingKey);
				// The signature is the Base64 text of the 32-byte HMAC over the UTF-8 bytes of the
				// signing string.
				return Convert.ToBase64String(algorithm.ComputeHash(Encoding.UTF8.GetBytes(signingString)));
			}
		}
	}
}
