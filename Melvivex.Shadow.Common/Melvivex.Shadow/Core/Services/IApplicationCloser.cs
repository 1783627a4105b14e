namespace Melvivex.Shadow.Core.Services
{
    /// <summary>
    /// Closes the application.
    /// </summary>
    public interface IApplicationCloser
    {
        void Execute();

        void Crash(System.Exception ex);
    }
}
