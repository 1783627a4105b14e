/*
 * Talks to the bulk API through an authenticated session: SendPayload posts a payload,
 * RequestStatus polls a status URL until it answers 201 Created, and GetPayload downloads a
 * payload. Each HTTP response becomes an ApiResponse whose Success flag depends on one specific
 * status code per call, and a telemetry message is published for that response. When no usable
 * response arrives, each call returns a fallback ApiResponse with Success false and Message "OK"
 * rather than throwing. Waits between status polls go through the injected sleep action, so
 * whoever constructs the gateway decides how the wait is carried out.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using log4net;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Logging.MessageBodies;
using Melvivex.Shadow.Logging;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.ApiGateway
{
    public class BulkApiGateway : IBulkApiGateway
    {
        /// <summary>
        /// RequestStatus breaks only once its counter exceeds this value, so polling makes 22
        /// requests, counter 0 through 21, with 21 waits between them.
        /// </summary>
        private const int MaxRetries = 20;
        /// <summary>
        /// Milliseconds passed to the sleep action between status polls. 21 waits of 3000 ms add up
        /// to about 63 seconds before RequestStatus gives up.
        /// </summary>
        private const int SleepDuration = 3000;
        private readonly ILog _log;
        private readonly IMelvivexContext _melvivexContext;
        private readonly ISyncLogger _syncLogger;
        private readonly IVpSession _vpSession;

        private readonly CoreTelemetryPublisher _telemetryPublisher;
        private readonly Action<int> _sleepAction;

        public BulkApiGateway(IVpSession vpSession, IMelvivexContext melvivexContext, ISyncLogger syncLogger,
            CoreTelemetryPublisher telemetryPublisher, Action<int> sleepAction)
        {
            vpSession.RequireNotNull(nameof(vpSession));
            melvivexContext.RequireNotNull(nameof(melvivexContext));
            syncLogger.RequireNotNull(nameof(syncLogger));

            _vpSession = vpSession;
            _melvivexContext = melvivexContext;
            _syncLogger = syncLogger;
            _log = LogManager.GetLogger(GetType());
            _telemetryPublisher = telemetryPublisher;
            _sleepAction = sleepAction;
        }
        #region API Gateway
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public IApiResponse GetPayload(Uri payloadUrl)
        {
            payloadUrl.RequireNotNull(nameof(payloadUrl));
            _log.InfoFormat("Getting payload. Url: {0}", payloadUrl);

            // The session response is disposed at the end of this block, so its content must be
            // read into ResponseString before leaving it.
            using (var response = _vpSession.Get(payloadUrl))
            {
                // This is published before the null check, so the telemetry body may carry a null
                // response.
                _telemetryPublisher.PublishSingleValueTelemetryMessage("GetPayloadResponse",
                    new GetPayloadResponseMessageBody
                    {
                        Response = response
                    });

                if (response != null)
                {
                    // Only 200 counts as success, 404 marks the payload as expired and 400 as
                    // malformed. Any other code leaves all three flags false.
                    var apiResponse = new ApiResponse
                    {
                        Message = response.ReasonPhrase,
                        Success = response.StatusCode == HttpStatusCode.OK,
                        Expired = response.StatusCode == HttpStatusCode.NotFound,
                        Malformed = response.StatusCode == HttpStatusCode.BadRequest
                    };

                    if (response.Content != null)
                    {
                        // Blocks on the asynchronous read. This is the only return that yields a
                        // populated response, so a response without content falls through to the
                        // fallback below.
                        apiResponse.ResponseString = response.Content.ReadAsStringAsync().Result;
                        return apiResponse;
                    }
                }
            }
            _log.InfoFormat("failed to get payload for URL {0}", payloadUrl);
            // Fallback for a null response or null content. NextUrl echoes the requested URL, and
            // Message is the fixed text "OK", not a server reason phrase.
            return new ApiResponse
            {
                Success = false,
                Message = "OK",
                NextUrl = payloadUrl.ToString()
            };
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public IApiResponse RequestStatus(Uri statusUrl)
        {
            statusUrl.RequireNotNull(nameof(statusUrl));

            // Holds only the first non-Created response seen, because the null-coalescing
            // assignment leaves it unchanged on later failed polls.
            UnsuccessfulRequestStatusMessageBody unsuccessfulRequestStatusMessageBody = null;
            int i = 0;
            while (true)
            {
                _log.InfoFormat("Requesting status: {0}", statusUrl);

                using (var response = _vpSession.Get(statusUrl))
                {
                    // 201 Created is the only status treated as ready, and its Location header
                    // supplies the next URL.
                    if (response != null && response.StatusCode == HttpStatusCode.Created)
                    {
                        var apiResponse = new ApiResponse();
                        apiResponse.Message = response.ReasonPhrase;
                        apiResponse.NextUrl = response.Headers.Location.ToString();
                        apiResponse.Success = true;

                        // RetryAttemptCount is the number of polls that failed before this one,
                        // for example 3 when the fourth request returns 201.
                        _telemetryPublisher.PublishSingleValueTelemetryMessage("RequestSyncStatusResponse",
                            new SuccessfulRequestStatusMessageBody
                            {
                                Response = response,
                                RetryAttemptCount = i
                            });

                        return apiResponse;
                    }
                    unsuccessfulRequestStatusMessageBody = unsuccessfulRequestStatusMessageBody ??
                                                           new UnsuccessfulRequestStatusMessageBody
                                                           {
                                                               Response = response
                                                           };
                }
                // Checked after each request, so the last attempt runs with i equal to 21 and no
                // sleep follows it.
                if (i > MaxRetries)
                    break;

                _sleepAction(SleepDuration);
                i++;
            }
            // Every failed iteration assigns the body, so after the loop it is set. The error
            // telemetry then reports the first failed response with RetryAttemptCount 21.
            if (unsuccessfulRequestStatusMessageBody != null)
            {
                unsuccessfulRequestStatusMessageBody.RetryAttemptCount = i;
                _telemetryPublisher.PublishSingleValueTelemetryMessage(
                    "SyncAgent.Error",
                    unsuccessfulRequestStatusMessageBody);
            }

            _log.InfoFormat("retried the maximum {0} times to get status", i);

            return new ApiResponse
            {
                Success = false,
                Message = "OK",
                NextUrl = statusUrl.ToString()
            };
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public IApiResponse SendPayload(byte[] requestPayload)
        {
            // Posts to the bulk endpoint taken from the context. Exceptions from the session
            // propagate unchanged, since nothing here catches them.
            var webResponse = _vpSession.Post(_melvivexContext.BulkApiPost, requestPayload);
            return ExecuteSendPayload(webResponse);
        }

        /// <summary> Retries and logs web actions. </summary>
        /// <typeparam name="T">    Generic type parameter. </typeparam>
        /// <param name="func">     The function to run. </param>
        /// <returns>   The function's result. </returns>
        private T Retry<T>(Func<T> func)
        {
            for (var i = 1; i <= MaxRetries; i++)
            {
                try
                {
                    return func();
                }
                catch (WebException ex)
                {
                    if (ex.Status == WebExceptionStatus.ProtocolError)
                    {
                        throw;
                    }

                    if (i == MaxRetries)
                        break;

                    _syncLogger.TelemetryError<BulkApiGateway>(
                        $"Web request attempt #{i} failed with error:\n\n {ex}\n\n Retrying in {SleepDuration} milliseconds...");
                }

                System.Threading.Thread.Sleep(SleepDuration);
            }

            var exceptionMessage = $"Max retry attempts of '{MaxRetries}' exceeded for action {func.Method.Name}.";
            _syncLogger.TelemetryError<BulkApiGateway>(exceptionMessage);

            throw new TimeoutException(exceptionMessage);
        }

        private IApiResponse ExecuteSendPayload(HttpResponseMessage httpWebResponse)
        {
            // Takes ownership of the response and disposes it once the content has been read.
            using (var response = httpWebResponse)
            {
                if (response != null)
                {
                    _telemetryPublisher.PublishSingleValueTelemetryMessage(
                        "SendPayloadResponse",
                        new SendPayloadResponseMessageBody
                        {
                            Response = response
                        });


                    // Only 202 Accepted counts as success, and NextUrl is null when the response
                    // has no Location header.
                    var apiResponse = new ApiResponse
                    {
                        Message = response.ReasonPhrase,
                        NextUrl = response.Headers.Location?.ToString(),
                        Success = response.StatusCode == HttpStatusCode.Accepted
                    };

                    if (response.Content != null)
                    {
                        apiResponse.ResponseString = response.Content.ReadAsStringAsync().Result;
                        return apiResponse;
                    }
                }
            }
            _log.InfoFormat("failed to Send request to URL {0}", _melvivexContext.BulkApiPost);
            // Reached for a null response or null content. Unlike the other fallbacks, NextUrl is
            // left null here.
            return new ApiResponse
            {
                Success = false,
                Message = "OK"
            };
        }
        #endregion
    }
}
