/*
 * Turns a payment method text into the label shown to the user. Both overloads hand the raw text
 * to DisplayName, which parses it as a PaymentMethodTypeDto without regard to case and maps a
 * recognised member to its label through StringPaymentMethodDisplayName.
 */
using System;
using Melvivex.Api;

namespace Melvivex.Shadow.Domain.Vp.DataModel
{
    /// <summary>
    /// The payment method texts shown to the user and kept on the synced payments; Client.Payments tells card
    /// payments by "Credit Card". A text the service sends that names no PaymentMethodTypeDto is
    /// shown as sent.
    /// </summary>
    public static class HasPaymentMethodExtensions
    {
        public static string PaymentMethodDisplayName(this IHasPaymentMethod item)
        {
            return DisplayName(item.PaymentMethod);
        }

        public static string PaymentMethodDisplayName(this PaymentReceiptResource receipt)
        {
            return DisplayName(receipt.PaymentMethod);
        }

        public static string StringPaymentMethodDisplayName(this PaymentMethodTypeDto type)
        {
            switch (type)
            {
                case PaymentMethodTypeDto.MelvivexPaperCheck: return "Paper Check";
                case PaymentMethodTypeDto.MelvivexDigitalCheck: return "Digital Check";
                case PaymentMethodTypeDto.OutOfBandCheck: return "Check";
                case PaymentMethodTypeDto.MelvivexAch:
                case PaymentMethodTypeDto.OutOfBandAch: return "ACH";
                case PaymentMethodTypeDto.OutOfBandWire: return "Wire";
                case PaymentMethodTypeDto.CreditCardStripe:
                case PaymentMethodTypeDto.OutOfBandCreditCard: return "Credit Card";
                case PaymentMethodTypeDto.OutOfBandEft: return "EFT";
                case PaymentMethodTypeDto.OutOfBandOther: return "Other";
                // Any member not given a case above, or an integer cast to the enum that names no
                // member, gets an empty label.
                default: return string.Empty;
            }
        }

        private static string DisplayName(string paymentMethod)
        {
            PaymentMethodTypeDto type;
            // Enum.TryParse also accepts numeric text, so "999" parses to an undefined value;
            // IsDefined rejects it and "999" is returned unchanged. Since case is ignored,
            // "outofbandwire" becomes "Wire".
            return Enum.TryParse(paymentMethod, true, out type) && Enum.IsDefined(typeof(PaymentMethodTypeDto), type)
                ? type.StringPaymentMethodDisplayName()
                : paymentMethod;
        }
    }
}
