/*
 * Posts payment history records as JSON to the bulk server's sync endpoint, one request per
 * payment. It writes each outcome back onto the Payment rather than throwing.
 * SendPaymentHistoriesAsync sends the payments one after another on the calling thread and returns
 * an already completed task holding the same array.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using log4net;
using AutoMapper;
using Melvivex.Shadow.Core.Diagnostics;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.DataAccess.Vp.Properties;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class MelvivexPaymentHistoryPersister : IMelvivexPaymentHistoryPersister
    {
        readonly IVpSession _session;
        /// <summary>
        /// Built once per instance by combining the relative sync path setting with the bulk server
        /// base.
        /// </summary>
        readonly Uri _sendPaymentHistoryUri = new Uri(Settings.Default.BulkServer, new Uri(Settings.Default.SyncPaymentHistoryUri, UriKind.Relative));

        public MelvivexPaymentHistoryPersister(IVpSession session)
        {
            _session = session;
        }

        public Task<Payment[]> SendPaymentHistoriesAsync(Payment[] payments)
        {
            // Every payment is sent before the task is created, so an awaiting caller receives
            // payments already updated with their results.
            payments.ForEach(x => SendPaymentHistory(x));
            return Task.FromResult(payments);
        }

        public void SendPaymentHistory(Payment payment)
        {
            payment.RequireNotNull("payment");
            try
            {
                var result = _session.PostAsJson(_sendPaymentHistoryUri.AbsoluteUri, Mapper.Map<PayablesPaymentModel>(payment));

                // A non-success status marks the payment as an error and keeps the reason phrase as its
                // alert.
                if (!result.IsSuccessStatusCode)
                {
                    Telemetry.Error(result.StatusCode.ToString());
                    payment.AlertMessage = result.ReasonPhrase;
                    payment.ResultStatus = ResultsStatusEnum.Error;
                }              
            }
            catch (Exception e)
            {
                // Any exception from mapping or posting marks the payment invalid and keeps the
                // exception message. Unlike the bad-status branch, ResultStatus is left unchanged
                // here. A null payment is rejected before the try, so it throws to the caller.
                payment.IsValid = false;
                payment.AlertMessage = e.Message;
                return;
            }
        }
    }
}
