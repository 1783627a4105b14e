/*
 * Runs one installer session and returns its integer status code.
 */
namespace Melvivex.ShadowCastQb.Controllers
{
    public interface IApplicationController
    {
        int Run();
    }
}
