/*
 * Declares the bills-up authorization contract: AuthorizeAsync takes an asynchronous continuation
 * that yields a WorkflowStatus, and itself returns a WorkflowStatus task.
 */
using System;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Bills.Properties;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Authorization;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;

namespace Melvivex.Shadow.Client.Bills.Authorizers
{
    public interface IBillsUpAuthorizer
    {
        Task<WorkflowStatus> AuthorizeAsync(Func<Task<WorkflowStatus>> continuationAsync);
    }
}
