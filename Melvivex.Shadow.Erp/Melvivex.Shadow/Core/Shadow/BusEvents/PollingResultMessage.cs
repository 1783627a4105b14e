using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Core.Shadow.BusEvents
{
    /// <summary>
    /// The counts of records waiting to sync, by record type.
    /// </summary>
    public class PollingResultMessage
    {
        public PollingResultMessage(IDictionary<Type, int> results)
        {
            Results = results;
        }

        public IDictionary<Type, int> Results { get; private set; }
    }
}
