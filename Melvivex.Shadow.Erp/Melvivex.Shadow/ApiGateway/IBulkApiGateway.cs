/*
 * Bulk exchange with the web service: send a payload as bytes, or get a status or a payload from a
 * URL, each answered as an IApiResponse.
 */
using Melvivex.Shadow.Core.Shadow.Logging.MessageBodies;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Logging;
using RalveVio.Core.VpAuth;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net;
using System;

namespace Melvivex.Shadow.ApiGateway
{
    public interface IBulkApiGateway
    {
        IApiResponse GetPayload(Uri payloadUrl);
        IApiResponse RequestStatus(Uri statusUrl);
        IApiResponse SendPayload(byte[] requestPayload);
    }
}
