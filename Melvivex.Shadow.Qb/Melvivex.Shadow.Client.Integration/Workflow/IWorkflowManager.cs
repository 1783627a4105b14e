/*
 * Runs workflow actions asynchronously under a cancellation token and also serves as a timestamp
 * service. Disposable scopes enter a user session's workflow context or turn cancellation off
 * while they are held.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Melvivex.Shadow.Client.Integration.Workflow
{
    public interface IWorkflowManager : Melvivex.Shadow.Domain.Sync.Services.ITimestampService
    {
        bool AllowCancellation { get; }
        CancellationToken CancellationToken { get; }
        Task RunAsync(Action action);
        Task<T> RunAsync<T>(Func<T> action);
        IDisposable GetCancellationDisabledContext();
        IDisposable EnterWorkflowContext(UserSession userSession);
        void CancelWorkflow();
    }
}
