using System;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Integration.Workflow
{
    /// <summary>
    /// Defines a scope/context for a particular piece of code. Once the instance of this class is disposed
    /// the specified disposal action is run.  This can be used to do book keeping, resets, etc. on operations.
    /// </summary>
    public sealed class ScopedContext : IDisposable
    {
        private readonly Action<ScopedContext> _onDisposal;

        public ScopedContext(Action<ScopedContext> onDisposal)
        {
            _onDisposal = onDisposal;
            _onDisposal.RequireNotNull("onDisposal");
        }

        ~ScopedContext()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool isDisposing)
        {
            // The action runs only on an explicit Dispose, once per call with no guard; the
            // finalizer path skips it, as objects it touches may already be finalized.
            if(isDisposing)
            {
                _onDisposal(this);
            }
        }
    }
}
