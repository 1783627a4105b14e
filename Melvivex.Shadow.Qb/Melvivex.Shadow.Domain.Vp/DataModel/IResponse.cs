namespace Melvivex.Shadow.Domain.Vp.DataModel
{
    /// <summary>
    /// Marks a response body of the web service.
    /// </summary>
    public interface IResponse
    {
    }
}
