namespace Melvivex.OAuth
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Defines an OAuth context for requesting credentials.
	/// </summary>
	public class OAuthCredentialsContext
	{
		/// <summary>
		/// Gets or sets the HTTP method.
		/// </summary>
		/// <value>
		/// The HTTP method.
		/// </value>
		public string HttpMethod
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the OAuth parameters.
		/// </summary>
		/// <value>
		/// The OAuth parameters.
		/// </value>
		public OAuthParametersBase OAuthParameters
		{
			// This is typed as the base class so it can carry any of the parameter subclasses.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the type of the request.
		/// </summary>
		/// <value>
		/// The type of the request.
		/// </value>
		public OAuthRequestType RequestType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the request URL.
		/// </summary>
		/// <value>
		/// The request URL.
		/// </value>
		public Uri RequestUrl
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the signature parameters.
		/// </summary>
		/// <value>
		/// The signature parameters.
		/// </value>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DTO")]
		public Dictionary<string, string> SignatureParameters
		{
			// The setter stores the caller's dictionary reference, so later changes the caller
			// makes to it are visible through this property. The value may be null.
			get;
			set;
		} 
	}
}
