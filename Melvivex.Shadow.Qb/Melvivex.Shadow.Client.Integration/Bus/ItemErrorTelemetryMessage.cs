/*
 * Extends the error telemetry message with the one telemeterizable item involved; Item is marked
 * JsonIgnore, so Json.NET serialization of the message leaves it out.
 */
using System;
using Melvivex.Shadow.Domain.Sync;
using Newtonsoft.Json;

namespace Melvivex.Shadow.Client.Integration.Bus
{
    public class ItemErrorTelemetryMessage<T, TItem> : ErrorTelemetryMessage<T> where T:Exception where TItem:ITelemeterizable
    {
        public ItemErrorTelemetryMessage(T exception, TItem item) : base(exception)
        {
            Item = item;
        }

        [JsonIgnore]
        public TItem Item { get; set; }
    }
}
