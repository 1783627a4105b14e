/*
 * Maps a payment receipt to the add request type through the static AutoMapper configuration.
 * Three kinds of mapping failure are turned into specific error-coded exceptions. The choice
 * depends on the inner exception's type and, for invalid operations, on its message text.
 */
using System;
using AutoMapper;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;

namespace Melvivex.Shadow.DataAccess.Qb.Extensions
{
    public static class PaymentReceiptExtensions
    {
        public static ReceivePaymentAdd ToReceivePaymentAdd(this PaymentReceipt paymentReceipt)
        {
            try
            {
                // Mapper.Map depends on the static mapping configuration being set up beforehand;
                // any failure not matched by a filter below propagates unchanged.
                return Mapper.Map<ReceivePaymentAdd>(paymentReceipt);
            }
            catch (AutoMapperMappingException e) when (e.InnerException?.GetType() == typeof(ArgumentNullException)) // Payment record placeholder without account set
            {
                throw new PaymentReceiptToReceivePaymentAddNullRemittanceException(e.InnerException.Message, e.InnerException);
            }
            catch (AutoMapperMappingException e) when (e.InnerException?.GetType() == typeof(InvalidOperationException) && e.InnerException.Message.Contains("no elements")) // Payment with no linked invoice
            {
                // The match depends on the English LINQ wording "Sequence contains no elements",
                // thrown by First or Single on an empty sequence; a differently worded message
                // falls through.
                throw new PaymentReceiptToReceivePaymentAddNoInvoiceRemittanceException(e.InnerException.Message, e.InnerException);
            }
            catch (AutoMapperMappingException e) when (e.InnerException?.GetType() == typeof(InvalidOperationException) && e.InnerException.Message.Contains("more than one")) // Payment record with multiple accounts attached in an odd way
            {
                // Single throws "Sequence contains more than one element" when several items
                // match, which this filter picks out by text.
                throw new PaymentReceiptToReceivePaymentAddMultipleAccountsException(e.InnerException.Message, e.InnerException);
            }
        }
    }
}
