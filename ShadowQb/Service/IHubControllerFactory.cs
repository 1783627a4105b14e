/*
 * Pairs Resolve with Release so each resolved HubController can be handed back.
 */
namespace Melvivex.Shadow.Service
{
    public interface IHubControllerFactory
    {
        HubController Resolve();
        void Release(HubController instance);
    }
}
