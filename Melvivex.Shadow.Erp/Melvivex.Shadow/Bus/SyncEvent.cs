/*
 * Keeps subscriber actions under fresh Guid tokens and runs them when the event executes; a
 * subscription can be removed either by its token or by the action itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvivex.Shadow.Bus
{
    /// <summary>
    /// Abstraction of a sync event.
    /// </summary>
    public abstract class SyncEvent : ISyncEvent
    {
        private readonly IDictionary<Guid, Action> _subscriptions = new Dictionary<Guid, Action>();

        void ISyncEvent.Execute()
        {
            // ToList copies the handlers first, so a handler that subscribes or unsubscribes while
            // it runs does not disturb the enumeration.
            _subscriptions.Values.ToList().ForEach(x => x.Invoke());
        }

        Guid ISyncEvent.Subscribe(Action subscription)
        {
            var id = Guid.NewGuid();

            _subscriptions.Add(id, subscription);

            return id;
        }

        void ISyncEvent.Unsubscribe(Action subscription)
        {
            _subscriptions.Where(x => x.Value == subscription).Select(x => x.Key).ToList().ForEach(x => _subscriptions.Remove(x));
        }

        void ISyncEvent.Unsubscribe(Guid token)
        {
            if (_subscriptions.ContainsKey(token))
            {
                _subscriptions.Remove(token);
            }
        }
    }
}
