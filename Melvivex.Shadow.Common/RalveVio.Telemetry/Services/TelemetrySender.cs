/*
 * Posts one serialized telemetry message over HTTP to a fixed endpoint and returns the response
 * body as text. The target URI and content type are set once in the constructor. Each call builds
 * a fresh request, writes the body, then blocks while it reads the reply.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace RalveVio.Telemetry.Services
{
    public class TelemetrySender : ITelemetrySender
    {
        private readonly string _requestContentType;
        private readonly Uri _telemetryUri;

        public TelemetrySender(Uri telemetryUri, string requestContentType)
        {
            _telemetryUri = telemetryUri;
            _requestContentType = requestContentType;
        }

        public string AddTelemetryMessage(string serializedMessage)
        {
            var request = (HttpWebRequest) WebRequest.Create(_telemetryUri);
            request.Method = "POST";
            request.ContentType = _requestContentType;
            request.Headers.Add("X-VP-Source", "SyncAgent");

            //Tell Telemetry we'll accept JSON or text
            request.Accept = "application/json;text/plain";

            var requestBody = Encoding.ASCII.GetBytes(serializedMessage);
            // ContentLength is the encoded byte count, and it has to be set before the request
            // stream is opened.
            request.ContentLength = requestBody.Length;

            using (var requestStream = request.GetRequestStream())
            {
                requestStream.Write(requestBody, 0, requestBody.Length);
            }

            // GetResponse throws a WebException for error status codes, so such failures reach the
            // caller instead of a returned body.
            var response = (HttpWebResponse) request.GetResponse();

            var responseBody = string.Empty;

            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                responseBody = reader.ReadToEnd();
            }

            return responseBody;
        }
    }
}
