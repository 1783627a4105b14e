namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    /// <summary>
    /// Marks an answer of the Melvivex web API.
    /// </summary>
    public interface IResponse
    {
    }
}
