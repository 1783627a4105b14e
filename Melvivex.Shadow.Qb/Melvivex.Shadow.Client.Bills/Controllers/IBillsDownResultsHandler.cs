/*
 * Declares the bills-down step that processes received bills: HandleResultsAsync takes the array
 * of ReceiveBillResult values produced by receiving bills and returns a task yielding a
 * WorkflowStatus for the workflow.
 */
using Melvivex.Shadow.Client.Bills.ViewModels;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;
using System.Threading.Tasks;
using AutoMapper;
using Melvivex.Shadow.Client.Bills.Properties;
using Melvivex.Shadow.Domain.Vp.Services;
using PublicResources = Melvivex.Shadow.Client.StringResources.Properties.PublicResources;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public interface IBillsDownResultsHandler
    {
        Task<WorkflowStatus> HandleResultsAsync(ReceiveBillResult[] receiveBillResult);
    }
}
