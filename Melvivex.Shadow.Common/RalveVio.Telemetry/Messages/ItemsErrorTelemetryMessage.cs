/*
 * Error telemetry message that also carries the collection of items involved, where each item can
 * supply its own telemetry details.
 */
namespace RalveVio.Telemetry.Messages
{
    using System;
    using System.Collections.Generic;

    public class ItemsErrorTelemetryMessage<T, TItemList> : ErrorTelemetryMessage<T>
        where T : Exception
        where TItemList : IEnumerable<ITelemeterizable>
    {
        public ItemsErrorTelemetryMessage(T exception, TItemList items)
            : base(exception)
        {
            Items = items;
        }

        public TItemList Items { get; set; }
    }
}
