/*
 * Contract for whatever starts the application.
 */
namespace Melvivex.Shadow.Service
{
    public interface IShell
    {
        void StartApplication();
    }
}
