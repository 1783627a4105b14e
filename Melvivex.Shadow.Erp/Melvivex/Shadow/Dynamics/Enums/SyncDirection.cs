/*
 * Direction of a sync; each Description names the data's source system.
 */
using System.ComponentModel;

namespace Melvivex.Shadow.Dynamics.Enums
{
    public enum SyncDirection
    {
        [Description("Dynamics GP")]
        ToMelvivex,

        [Description("Melvivex")]
        FromMelvivex
    }
}
