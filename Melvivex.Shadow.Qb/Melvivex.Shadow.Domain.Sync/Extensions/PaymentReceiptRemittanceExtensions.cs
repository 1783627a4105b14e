namespace Melvivex.Shadow.Domain.Sync.Extensions
{
    public static class PaymentReceiptRemittanceExtensions
    {
        /// <summary>
        /// The A/R account of the invoice the line applies to; null when there is no invoice or
        /// account.
        /// </summary>
        public static string GetARAccountListIdOrDefault(this PaymentReceiptRemittance remittance)
        {
            return remittance.Invoice?.ARAccount?.ListId;
        }
    }
}
