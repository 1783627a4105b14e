/*
 * Log payload that pairs a sync option name with a dictionary of string-keyed filter values.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Logging.MessageBodies
{
    public class SyncFilterMessageBody
    {
        public string SyncOption { get; set; }
        public Dictionary<string, object> Data { get; set; }
    }
}
