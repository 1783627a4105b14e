namespace Melvivex.Shadow.ViewModels
{
    /// <summary>
    /// The ERP log-on screen; it sends CompletionMessage&lt;IErpLogOnViewModel&gt; once the user is logged on.
    /// </summary>
    public interface IErpLogOnViewModel : IViewModel
    {
    }
}
