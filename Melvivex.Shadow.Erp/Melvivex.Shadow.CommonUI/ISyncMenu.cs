namespace Melvivex.Shadow.CommonUI
{
    /// <summary>
    /// The menu of sync commands the shell shows beside the main region.
    /// </summary>
    public interface ISyncMenu
    {
    }
}
