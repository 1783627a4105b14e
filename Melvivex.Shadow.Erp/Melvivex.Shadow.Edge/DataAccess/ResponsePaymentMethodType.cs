/*
 * Holds six fixed payment-method labels as compile-time constants, so their values are inlined
 * into calling code and changing one requires rebuilding those callers.
 */
namespace Melvivex.Shadow.Edge.DataAccess
{    
    public static class ResponsePaymentMethodType
    {
        public const string MelvivexDigitalCheck = "Melvivex Digital Check";
        public const string MelvivexPaperCheck = "Melvivex Paper Check";
        public const string MelvivexCreditCard = "Melvivex Credit Card";
        public const string MelvivexACH = "Melvivex ACH";
        public const string Other = "Other";
        public const string VirtualCreditCard = "Virtual Credit Card";
    }
}
