using Melvivex.Shadow.Domain.Sync.Validators;

namespace Melvivex.Shadow.Domain.Sync {
	/// <summary>
	/// Postal address fields; length limits are enforced by AddressDownValidator.
	/// </summary>
	public class Address : IValidated {

		public string Line1 { get; set; }
		public string Line2 { get; set; }
		public string Line3 { get; set; }
		public string Line4 { get; set; }
		public string City { get; set; }
		public string StateProvince { get; set; }
		/// <summary>
		/// Country has no length rule in AddressDownValidator.
		/// </summary>
		public string Country { get; set; }
		public string PostalCode { get; set; }
	}
}
