/*
 * Contract for getting payment receipt resources from a given date, returned as a plain sequence.
 */
using System;
using System.Collections.Generic;
using Melvivex.Api;

namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public interface IPaymentReceiptClient
    {
        IEnumerable<PaymentReceiptResource> GetPaymentReceipts(DateTime fromDate);
    }
}
