namespace Melvivex.Shadow.Service
{
    /// <summary>
    /// The main window of ShadowQb.
    /// </summary>
    public interface IShell
    {
    }
}
