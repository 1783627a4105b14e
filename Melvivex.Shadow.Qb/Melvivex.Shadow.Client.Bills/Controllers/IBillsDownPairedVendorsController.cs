/*
 * Declares how the bills-down workflow asks for paired vendors: GetPairedVendorsAsync takes no
 * input and returns a task of a WorkflowResult wrapping a Vendor array, so the vendors reach the
 * caller inside a workflow result rather than as a bare array.
 */
using Melvivex.Shadow.Client.Bills.ViewModels;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Authorization;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;
using System.Threading.Tasks;
using AutoMapper;
using Melvivex.Shadow.Client.Bills.Properties;
using Melvivex.Shadow.Domain.Vp.Services;
using Melvivex.Shadow.Domain.Sync.Extensions;
using RalveVio.Core;
using PublicResources = Melvivex.Shadow.Client.StringResources.Properties.PublicResources;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public interface IBillsDownPairedVendorsController
    {
        Task<WorkflowResult<Vendor[]>> GetPairedVendorsAsync();
    }
}
