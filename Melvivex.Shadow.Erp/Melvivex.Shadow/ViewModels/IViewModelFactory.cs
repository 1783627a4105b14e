namespace Melvivex.Shadow.ViewModels
{
    /// <summary>
    /// Marks a factory of the view models the shell shows.
    /// </summary>
    public interface IViewModelFactory
    {
    }
}
