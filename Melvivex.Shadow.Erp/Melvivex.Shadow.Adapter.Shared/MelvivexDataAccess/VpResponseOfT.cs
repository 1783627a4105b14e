/*
 * Adds a typed payload to VpResponse's status info. Both are fixed at construction.
 */
namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public class VpResponse<T> : VpResponse
    {
        public VpResponse(VpResponseInfo info, T item) : base(info)
        {
            Item = item;
        }

        public T Item { get; private set; }
    }
}
