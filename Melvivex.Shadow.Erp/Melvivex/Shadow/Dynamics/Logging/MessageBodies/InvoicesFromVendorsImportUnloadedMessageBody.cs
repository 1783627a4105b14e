/*
 * Log message body holding a data dictionary, a flag for discarding changes and a source string,
 * with no behaviour of its own.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Logging.MessageBodies
{
    public class InvoicesFromVendorsImportUnloadedMessageBody
    {
        public Dictionary<string, object> Data { get; set; }
        public bool DiscardChanges { get; set; }
        public string Source { get; set; }
    }
}
