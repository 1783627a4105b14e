/*
 * Declares how the bills-up workflow obtains paired vendors: unlike the bills-down variant,
 * GetPairedVendorsAsync takes the Vendor array to work on and returns a task of a WorkflowResult
 * wrapping a Vendor array.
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
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Vp.Services;
using PublicResources = Melvivex.Shadow.Client.StringResources.Properties.PublicResources;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public interface IBillsUpPairedVendorsController
    {
        Task<WorkflowResult<Vendor[]>> GetPairedVendorsAsync(Vendor[] vendors);
    }
}
