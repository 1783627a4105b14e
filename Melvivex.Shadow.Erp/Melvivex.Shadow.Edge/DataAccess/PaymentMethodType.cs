/*
 * Payment methods; only CreditCard carries a Description, the spaced label "Credit Card".
 */
namespace Melvivex.Shadow.Edge.DataAccess
{
    using System.ComponentModel;

    public enum PaymentMethodType
    {
        Melvivex,
        ACH,
        EFT,
        Check,
        Wire,

        [Description("Credit Card")]
        CreditCard,
        Other
    }
}
