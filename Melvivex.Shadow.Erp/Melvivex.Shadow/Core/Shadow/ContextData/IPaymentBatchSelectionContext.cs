/*
 * Exposes a mutable, settable list of PaymentBatchSelection, which callers can replace whole or
 * edit in place.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Core.Shadow.ContextData
{
    public interface IPaymentBatchSelectionContext
    {
        List<PaymentBatchSelection> SelectedBatchNames { get; set; }
    }
}
