/*
 * Describes a company logo by where it is used and by its image URL.
 */
namespace Melvivex.Api
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The enum starts at one with no zero member, so an unset LogoType holds 0, which matches no
    /// named value.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum CompanyLogoType
    {
        Profile = 1,
        PaperCheck = 2,
        InvoiceScreen = 3,
        InvoicePrint = 4
    }

    public class CompanyLogoResource : Resource
    {
        public CompanyLogoType LogoType { get; set; }
        public string ImageUrl { get; set; }
    }
}
