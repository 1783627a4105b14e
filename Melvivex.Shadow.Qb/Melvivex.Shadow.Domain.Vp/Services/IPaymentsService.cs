/*
 * Declares sending a batch of payments, listing payments by a maximum age, reading remittance and
 * details by settlement Guid, and voiding a payment; every call except the void wraps its result
 * in VpResponse.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Vp.DataModel;

namespace Melvivex.Shadow.Domain.Vp.Services {
    public interface IPaymentsService {
        VpResponse<IEnumerable<PostPaymentResponseResource>> SendPaymentsToMelvivex(IEnumerable<PostPaymentResource> payment);
        VpResponse<IEnumerable<PaymentData>> ListPayments(int maxAge);
        VpResponse<IEnumerable<RemittanceItem>> GetPaymentRemittance(Guid settlementId);
        VpResponse<MelvivexPaymentDetails> GetPaymentDetails(Guid settlementId);
        void VoidPaymentInMelvivex(PaymentVoidResource voidPaymentRequest);
    }
}
