/*
 * Classes a paying company's type; Unspecified is zero and so the default.
 */
namespace Melvivex.Api
{
    public enum PaymentCompanyType
    {
        Unspecified = 0,

        Web = 1,

        QuickBooks = 2,

        Sync = 3,
    }
}
