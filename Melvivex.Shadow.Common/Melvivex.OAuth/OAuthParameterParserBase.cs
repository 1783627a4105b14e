/*
 * Turns a dictionary of request parameters into a new T holding the common OAuth 1.0 values, then
 * checks them, throwing OAuthParameterException at the first broken rule. ParseParameters is the
 * only entry point: it creates T, calls ParseParametersCore and then ValidateParameters. A derived
 * parser that overrides either method must call the base to keep the common fields and checks. The
 * signature method name is resolved against SignatureMethods, which starts with PLAINTEXT alone,
 * so a request can use only the methods added to that collection.
 */
namespace Melvivex.OAuth {
	using System;
	using System.Collections.Generic;
	using System.Globalization;

	/// <summary>
	/// Parses the OAuth 1.0 parameters common to every request into a new T, then validates them.
	/// Derived parsers add their own parameters and rules.
	/// </summary>
	public abstract class OAuthParameterParserBase<T> : IOAuthParameterParser where T : OAuthParametersBase, new() {
		/// <summary>
		/// Shared by every parse on this parser instance, so a method added to SignatureMethods
		/// applies to all later requests.
		/// </summary>
		private readonly SignatureMethodCollection _signatureMethods = new SignatureMethodCollection { new PlaintextSignatureMethod() };

		/// <summary>
		/// The signature methods accepted; oauth_signature_method is looked up here by name.
		/// </summary>
		public SignatureMethodCollection SignatureMethods {
			get { return _signatureMethods; }
		}

		public OAuthParametersBase ParseParameters(RequestScheme requestScheme, IDictionary<string, string> requestParameters) {
			if(requestParameters == null) {
				throw new ArgumentNullException("requestParameters");
			}

			// The new() constraint lets T be created here, so each call gets a fresh object and
			// nothing carries over between requests.
			var oauthParameters = new T();
			ParseParametersCore(requestParameters, oauthParameters);
			ValidateParameters(requestScheme, oauthParameters);

			return oauthParameters;
		}

		protected virtual void ParseParametersCore(IDictionary<string, string> requestParameters, T oauthParameters) {
			if(oauthParameters == null) {
				throw new ArgumentNullException("oauthParameters");
			}

			oauthParameters.ConsumerKey = GetValue(requestParameters, OAuthParametersBase.ConsumerKeyName);
			oauthParameters.DeviceId = GetValue(requestParameters, OAuthParametersBase.DeviceIdName);
			oauthParameters.Nonce = GetValue(requestParameters, OAuthParametersBase.NonceName);
			oauthParameters.Signature = GetValue(requestParameters, OAuthParametersBase.SignatureName);
			oauthParameters.Token = GetValue(requestParameters, OAuthParametersBase.TokenName);
			oauthParameters.Version = GetValue(requestParameters, OAuthParametersBase.VersionName);

			string signatureMethod = GetValue(requestParameters, OAuthParametersBase.SignatureMethodName);
			// Only a present name is looked up; a missing parameter leaves SignatureMethod null,
			// which validation rejects.
			oauthParameters.SignatureMethod = signatureMethod == null ? null : SignatureMethods.Get(signatureMethod);

			// The timestamp is in seconds since the Unix epoch.
			long seconds;
			string timestamp = GetValue(requestParameters, OAuthParametersBase.TimestampName);
			// NumberStyles.None accepts digits only, so a sign, spaces, a missing value or one
			// beyond long's range fail the parse. The timestamp then keeps the value new T gave
			// it. Example: "1" gives one second after Epoch.
			if(long.TryParse(timestamp, NumberStyles.None, CultureInfo.InvariantCulture, out seconds)) {
				oauthParameters.Timestamp = OAuthUtility.Epoch.AddSeconds(seconds);
			}
		}

		/// <summary>
		/// Requires the consumer key, a known signature method and the signature; PLAINTEXT only over
		/// HTTPS, and nonce and timestamp with any other method (RFC 5849 3.1, 3.4.4).
		/// </summary>
		protected virtual void ValidateParameters(RequestScheme requestScheme, T oauthParameters) {
			if(oauthParameters == null) {
				throw new ArgumentNullException("oauthParameters");
			}

			// The checks run in this order, so a request with several faults reports only the
			// first; the consumer key is checked before the signature method.
			OAuthParameterException.ThrowIfNullOrEmpty(oauthParameters.ConsumerKey, OAuthParametersBase.ConsumerKeyName);

			if(oauthParameters.SignatureMethod == null) {
				throw new OAuthParameterException("The oauth_signature_method parameter is missing or not supported.");
			}

			OAuthParameterException.ThrowIfNullOrEmpty(oauthParameters.Signature, OAuthParametersBase.SignatureName);

			if(oauthParameters.SignatureMethod is PlaintextSignatureMethod) {
				if(requestScheme != RequestScheme.Https) {
					throw new OAuthParameterException("The PLAINTEXT signature method requires HTTPS.");
				}
			}
			else {
				OAuthParameterException.ThrowIfNullOrEmpty(oauthParameters.Nonce, OAuthParametersBase.NonceName);

				if(oauthParameters.Timestamp == null) {
					throw new OAuthParameterException("The oauth_timestamp parameter is missing or invalid.");
				}
			}

			// A missing version is allowed, but a present one must equal "1.0" exactly, so "1.00"
			// or "1" is rejected.
			if(oauthParameters.Version != null && oauthParameters.Version != "1.0") {
				throw new OAuthParameterException("The oauth_version parameter must be 1.0.");
			}
		}

		protected static string GetValue(IDictionary<string, string> requestParameters, string name) {
			if(requestParameters == null) {
				throw new ArgumentNullException("requestParameters");
			}

			string value;

			// Returns null for a missing name, so callers can tell absence apart from an empty
			// value.
			return requestParameters.TryGetValue(name, out value) ? value : null;
		}
	}
}
