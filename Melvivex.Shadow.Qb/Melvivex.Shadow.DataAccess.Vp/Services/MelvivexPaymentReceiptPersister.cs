/*
 * Sends a receivables payment receipt through the receipt service and records the result on the
 * receipt itself.
 */
using AutoMapper;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.DataAccess.Vp.Properties;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class MelvivexPaymentReceiptPersister : IMelvivexPaymentReceiptPersister
    {
        readonly IPaymentReceiptService _paymentReceiptService;
  
        public MelvivexPaymentReceiptPersister(IPaymentReceiptService paymentReceiptService)
        {
            _paymentReceiptService = paymentReceiptService;            
        }   
   
        public void PutPaymentReceipt(PaymentReceipt receipt)
        {
            receipt.RequireNotNull("receipt");
            // A null receipt is rejected before mapping, so the service is never called for it.
            var model = Mapper.Map<ReceivablesPaymentModel>(receipt);
            var response = _paymentReceiptService.SendReceipt(model);

            // A null response means the result is not known, not that it failed, so it is marked
            // as an alert rather than an error.
            if (response != null)
            {
                receipt.ResultMessage = response.StatusMessage;
                // The service's status message is kept whether or not the send succeeded;
                // IsSuccess alone chooses Success or Error.
                receipt.ResultStatus = response.IsSuccess ? ResultsStatusEnum.Success : ResultsStatusEnum.Error;
                return;
            }

            receipt.ResultMessage = Resources.PushReceiptResultUnknownMessage;
            receipt.ResultStatus = ResultsStatusEnum.Alert;
        }
    }
}
