/*
 * Extends the error telemetry message with a collection of telemeterizable items; unlike the
 * single-item variant, Items carries no JsonIgnore and so is not excluded from Json.NET
 * serialization.
 */
using System;
using Melvivex.Shadow.Domain.Sync;
using System.Collections.Generic;

namespace Melvivex.Shadow.Client.Integration.Bus
{
    public class ItemsErrorTelemetryMessage<T, TItemList> : ErrorTelemetryMessage<T> where T:Exception where TItemList:IEnumerable<ITelemeterizable>
    {
        public ItemsErrorTelemetryMessage(T exception, TItemList items) : base(exception)
        {
            Items = items;
        }
        public TItemList Items { get; set; }
    }
}
