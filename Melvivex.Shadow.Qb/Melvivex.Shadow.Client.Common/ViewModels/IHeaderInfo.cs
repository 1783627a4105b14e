namespace Melvivex.Shadow.Client.Common.ViewModels
{
    /// <summary>
    /// A region with a header above its content.
    /// </summary>
    public interface IHeaderInfo
    {
        object Header { get; set; }
    }
}
