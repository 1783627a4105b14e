/*
 * Pairs a deserialized payload with a success flag, as payment pages arrive.
 */
namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public class MelvivexWebResponse<T>
    {
        public bool Success { get; set; }
        public T Response { get; set; }
    }
}
