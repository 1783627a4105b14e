using System;
using System.Threading;
using DORSANO.Sync.Contracts;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.OAuth;
using Melvivex.Shadow.Transports;

namespace Melvivex.Shadow
{
	/// <summary>
	/// Abstraction to interface with the web to send and receive sync data.
	/// </summary>
	public class MelvivexGateway : IMelvivexGateway
	{
		/// <summary>
		/// At most 4 status polls, waiting 1.5 s, 3 s, 4.5 s and 6 s between them, about 15 s in
		/// all.
		/// </summary>
		private const int MaxRetries = 4;
		private const int SleepDuration = 1500;
		private readonly IOAuthRequest _oauthRequest;
		private readonly ISyncAgentContext _syncAgentContext;
		private readonly IMelvivexContext _melvivexContext;

		/// <summary>
		/// Initializes a new instance of the <see cref="MelvivexGateway"/> class.
		/// </summary>
		/// <param name="oauthRequest">The OAuth request dependency.</param>
		/// <param name="syncAgentContext">The current ISyncAgentContext.</param>
		/// <param name="melvivexContext">The system context.</param>
		public MelvivexGateway(IOAuthRequest oauthRequest, ISyncAgentContext syncAgentContext, IMelvivexContext melvivexContext)
		{
			_oauthRequest = oauthRequest;
			_syncAgentContext = syncAgentContext;
			_melvivexContext = melvivexContext;
		}

		/// <summary>
		/// Implements an AccountingPackage receive request.
		/// Retrieves a data payload for the designated accounting package.
		/// </summary>
		public ExportPayload Receive()
		{
			return _oauthRequest.Execute<ExportPayload>(_melvivexContext.ReceiveUri);
		}

		/// <summary>
		/// Implements an AccountingPackage send request.
		/// Sends a data payload for the designated accounting package.
		/// </summary>
		/// <param name="payload">The payload of data to send.</param>
		public void Send(ImportPayload payload)
		{
			payload.RequireNotNull("payload");

			var status = _oauthRequest.Execute<TransportSyncSessionStatusResult>(_melvivexContext.SendUri, payload);

			// The server may finish the session within the send call; polling starts only when it
			// has not.
			if (!status.IsComplete)
			{
				status = PollForStatus(status.BulkSyncSessionId);
			}
			// Errors accumulate across sends; a clean send never clears an earlier error.
			_syncAgentContext.HasErrors = _syncAgentContext.HasErrors || status.HasErrors;

			// If polling gave up while the session was unfinished, this flag tells later code the
			// sync is still pending.
			_syncAgentContext.IsSyncPendingCompletion = !status.IsComplete;
		}

		/// <summary>
		/// Retrieves the company's default ledger accounts from Melvivex, for sync.
		/// </summary>
		/// <returns>The <see cref="TransportDefaultPaymentLedgers"/>.</returns>
		public TransportDefaultPaymentLedgers GetDefaultPaymentLedgers()
		{
			return _oauthRequest.Execute<TransportDefaultPaymentLedgers>(_melvivexContext.GetDefaultPaymentLedgersUri);
		}

		/// <summary>
		/// Sends the company's default ledger accounts to Melvivex, for storage.
		/// </summary>
		/// <param name="defaultPaymentLedgers">The <see cref="TransportDefaultPaymentLedgers"/>.</param>
		public void SetDefaultPaymentLedgers(TransportDefaultPaymentLedgers defaultPaymentLedgers)
		{
			_oauthRequest.Execute<string>(_melvivexContext.SetDefaultPaymentLedgersUri, defaultPaymentLedgers);
		}

		private TransportSyncSessionStatusResult PollForStatus(Guid bulkSyncSessionId)
		{
			var retry = 1;
			TransportSyncSessionStatusResult status = null;
			while (retry <= MaxRetries)
			{
				status = _oauthRequest.Execute<TransportSyncSessionStatusResult>(_melvivexContext.StatusUri, new TransportSyncSessionStatusRequest { BulkSyncSessionId = bulkSyncSessionId });
				if (status.IsComplete)
				{
					return status;
				}
				// This is always true inside the loop, so the agent sleeps even after the last
				// poll before returning the unfinished status.
				if (retry <= MaxRetries)
				{
					// The wait grows linearly: retry 1 waits 1500 ms and retry 4 waits 6000 ms.
					Thread.Sleep(retry * SleepDuration);
				}
				retry++;
			}
			// The last status is returned even when incomplete; the caller checks IsComplete.
			return status;
		}
	}
}
