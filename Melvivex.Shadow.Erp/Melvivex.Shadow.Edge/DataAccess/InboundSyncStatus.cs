/*
 * Lists three sync states, each tagged with a one-letter Description attribute.
 */
namespace Melvivex.Shadow.Edge.DataAccess
{    
    using System.ComponentModel;

    public enum InboundSyncStatus
    {
        [Description("E")]
        Error,

        [Description("W")]
        Waiting,

        [Description("S")]
        Sent
    }
}
