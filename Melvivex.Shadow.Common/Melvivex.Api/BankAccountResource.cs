/*
 * Carries a bank account's check-printing and ownership details: name, next check number,
 * signature settings, routing and account numbers, taxpayer id and authorizer names.
 */
namespace Melvivex.Api
{
    public class BankAccountResource : Resource
    {
        public string Name { get; set; }
        public string NextCheckNumber { get; set; }
        /// <summary>
        /// Nullable, so a missing count stays distinct from zero.
        /// </summary>
        public int? NumberOfRequiredSignatures { get; set; }
        public string SignatureText1 { get; set; }
        public string SignatureText2 { get; set; }
        public string RoutingNumber { get; set; }
        public string AccountNumber { get; set; }
        public string TaxpayerIdNumber { get; set; }
        /// <summary>
        /// Held as a raw nullable byte rather than an enum, with no meaning given to its values in
        /// this type.
        /// </summary>
        public byte? BusinessType { get; set; }
        public string AccountOwner { get; set; }
        public string AccountAuthorizerName { get; set; }
        public string AccountAuthorizerTitle { get; set; }
        public string CertifyingRepresentativeName { get; set; }
        public string CertifyingRepresentativeTitle { get; set; }
        public string SignatureImage { get; set; }

        /// <summary>
        /// Nullable, so an unset flag is distinct from false.
        /// </summary>
        public bool? IsActive { get; set; }
    }
}
