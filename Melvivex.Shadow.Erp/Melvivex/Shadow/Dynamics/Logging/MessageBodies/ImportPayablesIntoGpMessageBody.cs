/*
 * Log message body for a payables import, holding a success flag, a data dictionary and a fixed
 * static name.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Logging.MessageBodies
{
    public class ImportPayablesIntoGpMessageBody
    {
        public static string Name { get; } = "Import Payables";

        public bool ImportSuccessful { get; set; }
        public Dictionary<string, object> Data { get; set; }
    }
}
