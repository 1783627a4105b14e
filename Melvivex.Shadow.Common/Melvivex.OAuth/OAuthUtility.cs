namespace Melvivex.OAuth
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;
	using System.Management;
	using System.Security.Cryptography;
	using System.Text;

	/// <summary>
	/// Contains utilities used by OAuth 1.0 clients.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Single responsibility")]
	public static class OAuthUtility
	{
		#region Private Fields
		private static string _deviceId;
		#endregion Private Fields

		#region Public Fields
		public static string DeviceId
		{
			get
			{
				// The value is computed lazily on first read and then cached for the life of the
				// process. There is no lock, so concurrent first reads may each compute it.
				if (_deviceId == null)
				{
					// If no processor or disk value is found, that part is empty. For example,
					// with no IDs at all the input is "_".
					string combination = String.Format("{0}_{1}", ProcessorId, HardDriveId);
					using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
					{
						byte[] buffer = sha1.ComputeHash(UTF8Encoding.UTF8.GetBytes(combination));
						// SHA-1 yields 20 bytes, which Base64 turns into a 28-character string
						// ending in "=".
						_deviceId = Convert.ToBase64String(buffer);
					}
				}

				return _deviceId;
			}
		}

		public static string DeviceName
		{
			get
			{
				return System.Environment.MachineName;
			}
		}

		public static string ProcessorId
		{
			get
			{
				string procid = String.Empty;

				using (ManagementClass manClass = new ManagementClass("Win32_Processor"))
				{
					ManagementObjectCollection manCollection = manClass.GetInstances();

					// The first processor that reports a non-null ProcessorId wins. If none does,
					// the result is an empty string.
					foreach (ManagementObject manOjb in manCollection)
					{
						if (manOjb.Properties["ProcessorId"].Value != null)
						{
							procid = manOjb.Properties["ProcessorId"].Value.ToString();
							break;
						}
					}
				}

				return procid;
			}
		}

		/// <summary>
		/// Unix epoch in UTC, the zero point for OAuth timestamps.
		/// </summary>
		public static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		#endregion Public Fields

		#region Private Properties
		private static string HardDriveId
		{
			get
			{
				string hdid = String.Empty;
				
				using (ManagementClass manClass = new ManagementClass("Win32_LogicalDisk"))
				{
					ManagementObjectCollection manCollection = manClass.GetInstances();

					foreach (ManagementObject manObj in manCollection)
					{
						// The first logical disk with a non-null VolumeSerialNumber wins, so WMI's
						// enumeration order decides which volume is used.
						if (manObj.Properties["VolumeSerialNumber"].Value != null)
						{
							hdid = manObj.Properties["VolumeSerialNumber"].Value.ToString();
							break;
						}
					}
				}

				return hdid;
			}
		}
		#endregion Private Properties

		#region Public Methods
		/// <summary>
		/// Generates an OAuth argument string based on a seqence of key-value pairs containing the name and value of an OAuth parameter.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
		public static string GenerateArgumentString(IEnumerable<KeyValuePair<string, string>> arguments)
		{
			if (arguments == null)
			{
				throw new ArgumentNullException("arguments");
			}

			// Pairs are ordered before encoding, so the comparer sees raw keys and values.
			// Duplicate keys are kept and each one is emitted.
			return string.Join(
				"&",
				arguments.OrderBy(a => a, new OAuthParameterSortComparer())
						.ToList()
						.Select(
							kvp => UrlEncode(kvp.Key)
								   + "="
								   + UrlEncode(kvp.Value)));
		}

		/// <summary>
		/// Generates a cryptographically strong OAuth key of the specified length.
		/// </summary>
		/// <param name="length">The length.</param>
		public static string GenerateKey(int length)
		{
			// Zero or a negative length throws instead of returning an empty key.
			if (length <= 0)
			{
				throw new ArgumentOutOfRangeException("length", "The length must be greater than zero.");
			}

			byte[] raw = new byte[length];

			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(raw);
			}

			const string validChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

			StringBuilder builder = new StringBuilder(length + 1);

			foreach (byte b in raw)
			{
				// Each random byte maps to one of 62 characters, so the result has exactly
				// `length` characters.
				builder.Append(validChars[b % validChars.Length]);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Generates an OAuth signature based on the specified parameters.
		/// </summary>
		/// <param name="signatureMethod">The OAuth signature method.</param>
		/// <param name="httpMethod">The HTTP method.</param>
		/// <param name="url">The URL.</param>
		/// <param name="signingParameters">The signing parameters.</param>
		/// <param name="consumerSecret">The consumer secret.</param>
		/// <param name="tokenSecret">The token secret.</param>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
		public static string GenerateSignature(IOAuthSignatureMethod signatureMethod, string httpMethod, Uri url, IEnumerable<KeyValuePair<string, string>> signingParameters, string consumerSecret, string tokenSecret)
		{
			string signingString = GenerateSigningString(httpMethod, url, signingParameters);

			return GenerateSignature(
				signatureMethod,
				signingString,
				consumerSecret,
				tokenSecret);
		}

		/// <summary>
		/// Generates an OAuth signature based on the specified parameters.
		/// </summary>
		/// <param name="signatureMethod">The OAuth signature method.</param>
		/// <param name="signingString">The signing string.</param>
		/// <param name="consumerSecret">The consumer secret.</param>
		/// <param name="tokenSecret">The token secret.</param>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
		public static string GenerateSignature(IOAuthSignatureMethod signatureMethod, string signingString, string consumerSecret, string tokenSecret)
		{
			if (signatureMethod == null)
			{
				throw new ArgumentNullException("signatureMethod");
			}

			return signatureMethod.GenerateSignature(
				signingString,
				consumerSecret,
				tokenSecret);
		}

		/// <summary>
		/// Generates an OAuth signing string based on the specified parameters.
		/// </summary>
		/// <param name="httpMethod">The HTTP method.</param>
		/// <param name="url">The URL.</param>
		/// <param name="signingParameters">The signing parameters.</param>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
		public static string GenerateSigningString(string httpMethod, Uri url, IEnumerable<KeyValuePair<string, string>> signingParameters)
		{
			if (httpMethod == null)
			{
				throw new ArgumentNullException("httpMethod");
			}

			if (url == null)
			{
				throw new ArgumentNullException("url");
			}

			if (signingParameters == null)
			{
				throw new ArgumentNullException("signingParameters");
			}

			string normalizedUrl = NormalizeUrl(url);
			string normalizedRequestParameters = GenerateArgumentString(signingParameters);

			string result = String.Format(
				CultureInfo.InvariantCulture,
				"{0}&{1}&{2}",
				UrlEncode(httpMethod.ToUpperInvariant()),
				UrlEncode(normalizedUrl),
				UrlEncode(normalizedRequestParameters));

			return result;
		}

		/// <summary>
		/// Normalizes the URL, formatting the result to exclude the query string and to include or exclude the
		/// default port for the scheme.
		/// </summary>
		/// <param name="url">The URL.</param>
		public static string NormalizeUrl(Uri url)
		{
			if (url == null)
			{
				throw new ArgumentNullException("url");
			}

			UriBuilder builder = new UriBuilder(url);

			// Determine the appropriate port.
			string port = (builder.Scheme.Equals("http") && builder.Port == 80)
						  ? String.Empty : (builder.Scheme.Equals("https") && builder.Port == 443)
										   ? String.Empty
										   : String.Format(":{0}", builder.Port);

			// Ensure that the path starts with a leading slash. 
			// Some framework classes, such as HttpWebRequest, will return a relative Uri if the URL was typed oddly into a browser .
			string path = (builder.Path.Length == 0)
						  ? "/"
						  : (builder.Path.First() != '/')
							? "/" + builder.Path
							: builder.Path;

			return String.Format(CultureInfo.InvariantCulture, "{0}://{1}{2}{3}", builder.Scheme, builder.Host, port, path);
		}

		/// <summary>
		/// Percent-encodes the specified parameter according to RFC 3986.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		[SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
		public static string UrlEncode(string parameter)
		{
			if (parameter == null)
			{
				throw new ArgumentNullException("parameter");
			}

			// An empty string comes back unchanged and is not encoded.
			if (parameter.Length == 0)
			{
				return parameter;
			}

			// The initial capacity covers the case where every character becomes three ("%XX").
			var builder = new StringBuilder(parameter.Length * 3);
			var unreservedChars = "-_.~".ToCharArray();

			foreach (byte symbolByte in Encoding.UTF8.GetBytes(parameter))
			{
				char symbol = (char) symbolByte;

				// Only ASCII letters and digits pass through unencoded.
				if ((symbol < 0x80 && Char.IsLetterOrDigit(symbol)) || unreservedChars.Contains(symbol))
				{
					builder.Append(symbol);
				}
				else
				{
					// Each UTF-8 byte is written in hex. For example, a space becomes "%20"
					// and "&" becomes "%26".
					builder.AppendFormat(CultureInfo.InvariantCulture, "%{0:X2}", (int) symbolByte);
				}
			}

			return builder.ToString();
		}
		#endregion Public Methods
	}
}
