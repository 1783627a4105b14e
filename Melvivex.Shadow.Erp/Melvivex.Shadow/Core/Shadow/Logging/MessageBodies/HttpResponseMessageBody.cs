/*
 * Builds a dynamic telemetry payload from an HTTP response: a nested Results object holds the
 * reason phrase, status code and success flag, and the request URI sits at the top level.
 * Subclasses extend the same object.
 */
using System.Dynamic;
using System.Net.Http;
using System.Net.Http.Headers;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Core.Shadow.Logging.MessageBodies
{
    public abstract class HttpResponseMessageBody : ITelemeterizable
    {
        public HttpResponseMessage Response { get; set; }

        public virtual ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic telemetryInformation = new ExpandoObject();

                telemetryInformation.Results = new ExpandoObject();

                // Every read is null-propagated, so a missing Response yields null entries instead
                // of an exception.
                telemetryInformation.Results.ReasonPhrase = Response?.ReasonPhrase;

                telemetryInformation.Results.StatusCode = Response?.StatusCode;

                telemetryInformation.Results.WasSuccessful = Response?.IsSuccessStatusCode;
                telemetryInformation.RequestUri = Response?.RequestMessage?.RequestUri;
                
                return telemetryInformation;
            }
        }
    }
}
