/*
 * Wraps a VpResponseInfo that is set once in the constructor and cannot be replaced from outside.
 */
namespace Melvivex.Shadow.Domain.Vp.DataModel
{
    public class VpResponse
    {
        public VpResponse(VpResponseInfo info)
        {
            Info = info;
        }

        public VpResponseInfo Info { get; private set; }
    }
}
