namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    /// <summary>
    /// An answer of the Melvivex web API with its response status.
    /// </summary>
    public class VpResponse : IResponse
    {
        public VpResponse(VpResponseInfo info)
        {
            Info = info;
        }

        public VpResponseInfo Info { get; private set; }
    }
}
