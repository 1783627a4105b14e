/*
 * Same Initialize-plus-Dispose shape as ISyncExtension, though it does not derive from it.
 */
using System;

namespace Melvivex.Shadow.SyncExtension
{
    public interface ISyncExtensionManager : IDisposable
    {
        void Initialize();
    }
}
