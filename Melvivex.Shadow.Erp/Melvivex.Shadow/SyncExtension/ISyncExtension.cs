/*
 * Disposable extension with a single Initialize call.
 */
using System;

namespace Melvivex.Shadow.SyncExtension
{
    public interface ISyncExtension : IDisposable
    {
        void Initialize();
    }
}
