namespace Melvivex.OAuth {
	using System.Globalization;

	/// <summary>
	/// Base of the signature methods; the name is taken from the type name without its
	/// "SignatureMethod" suffix, in upper case (PlaintextSignatureMethod is "PLAINTEXT").
	/// </summary>
	public abstract class OAuthSignatureMethod : IOAuthSignatureMethod {
		public virtual string Name {
			get {
				string typeName = GetType().Name;
				const string suffix = "SignatureMethod";

				if(typeName.EndsWith(suffix, System.StringComparison.Ordinal)) {
					typeName = typeName.Substring(0, typeName.Length - suffix.Length);
				}

				return typeName.ToUpper(CultureInfo.InvariantCulture);
			}
		}

		public abstract string GenerateSignature(string signingString, string consumerSecret, string tokenSecret);
	}
}
