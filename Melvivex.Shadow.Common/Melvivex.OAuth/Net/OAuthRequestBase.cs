namespace Melvivex.OAuth.Net
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Text;

	/// <summary>
	/// A web request signed with OAuth 1.0: wraps an <see cref="HttpWebRequest"/>, and before the
	/// response is asked for, lets the derived request sign it and place its parameters.
	/// </summary>
	public abstract class OAuthRequestBase<TRequest, TContext> : WebRequest
		where TRequest : OAuthRequestBase<TRequest, TContext>
		where TContext : OAuthParametersBase, new()
	{
		protected OAuthRequestBase(Uri requestUri)
		{
			if (requestUri == null)
			{
				throw new ArgumentNullException("requestUri");
			}

			Request = (HttpWebRequest)Create(requestUri);
			OAuthContext = new TContext();
		}

		/// <summary>
		/// The values signed and sent with the request; filled in by the caller before sending.
		/// </summary>
		public TContext OAuthContext { get; private set; }

		public abstract OAuthParameterLocation OAuthParameterLocation { get; set; }

		public override Uri RequestUri
		{
			get { return Request.RequestUri; }
		}

		public override WebHeaderCollection Headers
		{
			get { return Request.Headers; }
			set { Request.Headers = value; }
		}

		protected HttpWebRequest Request { get; private set; }

		/// <summary>
		/// The body stream, once form parameters have been written to it; otherwise null.
		/// </summary>
		protected Stream RequestStream { get; private set; }

		public override WebResponse GetResponse()
		{
			PrepareRequest();

			if (RequestStream != null)
			{
				RequestStream.Close();
			}

			return Request.GetResponse();
		}

		/// <summary>
		/// Collects the protocol parameters every signed request carries; a nonce and the current
		/// time are used unless the context holds them.
		/// </summary>
		protected virtual IDictionary<string, string> CollectOAuthParameters()
		{
			if (OAuthContext.SignatureMethod == null)
			{
				throw new InvalidOperationException("The OAuth context has no signature method.");
			}

			DateTime timestamp = OAuthContext.Timestamp ?? DateTime.UtcNow;

			var parameters = new Dictionary<string, string>
			{
				{ OAuthParametersBase.ConsumerKeyName, OAuthContext.ConsumerKey },
				{ OAuthParametersBase.NonceName, OAuthContext.Nonce ?? OAuthUtility.GenerateKey(OAuthParametersBase.NonceLength) },
				{ OAuthParametersBase.SignatureMethodName, OAuthContext.SignatureMethod.Name },
				{ OAuthParametersBase.TimestampName, ((long)(timestamp - OAuthUtility.Epoch).TotalSeconds).ToString(CultureInfo.InvariantCulture) },
				{ OAuthParametersBase.VersionName, OAuthContext.Version ?? "1.0" }
			};

			if (!string.IsNullOrEmpty(OAuthContext.Token))
			{
				parameters.Add(OAuthParametersBase.TokenName, OAuthContext.Token);
			}

			if (!string.IsNullOrEmpty(OAuthContext.DeviceId))
			{
				parameters.Add(OAuthParametersBase.DeviceIdName, OAuthContext.DeviceId);
			}

			return parameters;
		}

		/// <summary>
		/// Signs the request and places its parameters.
		/// </summary>
		protected abstract void PrepareRequest();

		protected void AddOAuthParametersToAuthorizationHeader(IEnumerable<KeyValuePair<string, string>> parameters)
		{
			Request.Headers[HttpRequestHeader.Authorization] = "OAuth " + string.Join(
				", ",
				parameters.Select(p => OAuthUtility.UrlEncode(p.Key) + "=\"" + OAuthUtility.UrlEncode(p.Value) + "\""));
		}

		protected void AddOAuthParametersToForm(IEnumerable<KeyValuePair<string, string>> parameters)
		{
			string body = string.Join("&", parameters.Select(p => OAuthUtility.UrlEncode(p.Key) + "=" + OAuthUtility.UrlEncode(p.Value)));

			if (body.Length == 0)
			{
				return;
			}

			byte[] bytes = Encoding.ASCII.GetBytes(body);
			Request.ContentLength = bytes.Length;
			RequestStream = Request.GetRequestStream();
			RequestStream.Write(bytes, 0, bytes.Length);
		}
	}
}
