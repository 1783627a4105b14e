namespace Melvivex.OAuth {
	using System.Collections.Generic;

	/// <summary>
	/// Orders OAuth parameters for the signing string: by name, then by value, both ordinal.
	/// </summary>
	public class OAuthParameterSortComparer : IComparer<KeyValuePair<string, string>> {
		public int Compare(KeyValuePair<string, string> x, KeyValuePair<string, string> y) {
			int result = string.CompareOrdinal(x.Key, y.Key);

			return result != 0 ? result : string.CompareOrdinal(x.Value, y.Value);
		}
	}
}
