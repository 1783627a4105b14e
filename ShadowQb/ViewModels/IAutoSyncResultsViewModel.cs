namespace Melvivex.Shadow.ViewModels
{
    /// <summary>
    /// The summary shown after an auto sync; the invoker publishes it as the view model it also is.
    /// </summary>
    public interface IAutoSyncResultsViewModel
    {
    }
}
