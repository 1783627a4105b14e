/*
 * Log message body that holds a free-form data dictionary alongside a text summary.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Logging.MessageBodies
{
    public class InvoicesFromVendorsImportLoadedMessageBody
    {
        public Dictionary<string, object> Data { get; set; }
        public string Summary { get; set; }
    }
}
