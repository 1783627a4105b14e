/*
 * Resolves an IUpdateController for an IVpSession, and Release hands each resolved instance back.
 */
using Melvivex.ShadowClient.Client.AppUpdate;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.Service
{
    public interface IUpdateControllerFactory
    {
        IUpdateController Resolve(IVpSession vpSession);
        void Release(IUpdateController instance);
    }
}
