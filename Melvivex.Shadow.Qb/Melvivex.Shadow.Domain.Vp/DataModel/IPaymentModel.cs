/*
 * IPaymentModel is the set of payment fields that PaymentRequestModel implements.
 * IHasPaymentMethod exposes only a readable payment method string, which PaymentData implements.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Vp.DataModel
{
    public interface IPaymentModel
    {
        Guid? PaymentId { get; set; }
        Guid AddressBookId { get; set; }
        Guid? PaymentAccountId { get; set; }
        decimal Amount { get; set; }
        DateTime PaymentDate { get; set; }
        PaymentMethodTypeDto? PaymentMethodType { get; set; }
        string Memo { get; set; }
        ICollection<PaymentInvoiceReferenceModel> InvoiceRemittances { get; set; }
    }

    public interface IHasPaymentMethod
    {
        string PaymentMethod { get; }
    }
}
