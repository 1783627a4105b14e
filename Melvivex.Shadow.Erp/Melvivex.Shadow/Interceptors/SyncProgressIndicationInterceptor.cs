/*
 * Wraps an intercepted call so the sync context reports a sync in progress while it runs, and
 * records a cancellation in that context.
 */
namespace Melvivex.Shadow.Interceptors
{
    using System;
    using Castle.DynamicProxy;
    using RalveVio.Core.CodeContracts;

    public class SyncProgressIndicationInterceptor : IInterceptor
    {
        private readonly ISyncAgentContext _context;

        public SyncProgressIndicationInterceptor(ISyncAgentContext context)
        {
            context.RequireNotNull("context");
            this._context = context;
        }

        /// <summary>
        /// The progress flag is cleared in finally on every outcome. Cancellation is recorded and
        /// swallowed; other exceptions propagate.
        /// </summary>
        public void Intercept(IInvocation invocation)
        {
            invocation.RequireNotNull("invocation");
            try
            {
                // The flag is set inside the try, so the finally block clears it even if this call
                // or the sync throws.
                this._context.SetIsSyncInProgress(true);
                invocation.Proceed();
            }
            catch (OperationCanceledException)
            {
                // The caller sees a normal return, so only this flag shows that the sync stopped
                // early.
                this._context.SetIsSyncCanceled(true);
            }
            finally
            {
                this._context.SetIsSyncInProgress(false);
            }
        }
    }
}
