namespace Melvivex.Shadow.Client.Common.ViewModels
{
    /// <summary>
    /// The result of a view that returns nothing but its status.
    /// </summary>
    public class EmptyWorkflowResult
    {
    }
}
