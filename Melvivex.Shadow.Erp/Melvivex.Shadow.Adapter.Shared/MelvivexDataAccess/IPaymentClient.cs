/*
 * Contract for listing payments, limited by an integer maxAge and wrapped in a VpResponse.
 */
using System.Collections.Generic;
using Melvivex.Api;

namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public interface IPaymentClient
    {
        VpResponse<IEnumerable<PaymentData>> ListPayments(int maxAge);
    }
}
