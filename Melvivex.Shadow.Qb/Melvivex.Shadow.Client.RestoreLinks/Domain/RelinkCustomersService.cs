/*
 * Re-creates customer links through the meta service for pairs of an unlinked source customer and
 * an assigned destination customer. Link makes two passes over the pairs for which WasLinked
 * returns true. The first pass unlinks each such source customer, and the second links it to the
 * assigned customer's ClientReferenceId and records the outcome in the source's LinkStatus. Both
 * passes run inside the context from GetCancellationDisabledContext, which is disposed when Link
 * returns or throws.
 */
namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using log4net;

    using Melvivex.Shadow.Client.Integration.Linking;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Vp.Services;
    using RalveVio.Core;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    public class RelinkCustomersService : ILinkingService<Customer>
    {
        private readonly IMetaService _metaService;

        private readonly IWorkflowManager _workflowManager;

        private readonly ILog _log;

        public RelinkCustomersService(IMetaService metaService, ILogManager logManager, IWorkflowManager workflowManager)
        {
            logManager.RequireNotNull("logManager");

            this._metaService = metaService;
            this._workflowManager = workflowManager;
            this._log = logManager.GetLogger(GetType());
        }

        public Customer[] Link(IEnumerable<EntityLink<Customer, Customer>> links)
        {
            links.RequireNotNull("links");

            this._log.Info(string.Format("Linking Customers: {0}", links.Count()));
            using (this._workflowManager.GetCancellationDisabledContext())
            {
                // An array argument is used as is, and any other sequence is copied once, so both
                // passes and the result read the same items.
                var arrayedlinks = links as EntityLink<Customer, Customer>[] ?? links.ToArray();
                // Each unlink is tried separately, and a failure is only logged. Relinking still
                // goes ahead.
                foreach (var link in arrayedlinks.Where(l => l.WasLinked()))
                {
                    try
                    {
                        this._metaService.UnlinkCustomer(link.Unlinked.Id.Value);
                    }
                    catch (Exception ex)
                    {
                        this._log.Info("Could not unlink customers: ", ex);
                    }
                }

                // This pass starts only after every unlink has been tried, so no pair is linked
                // while another pair's unlink is still pending.
                foreach (var link in arrayedlinks.Where(l => l.WasLinked()))
                {
                    try
                    {
                        this._metaService.LinkCustomer(link.Unlinked.Id.Value, link.Assigned.ClientReferenceId);
                        // A failure sets LinkStatus.Failed instead of throwing, so one bad pair
                        // does not stop the rest.
                        link.Unlinked.LinkStatus = LinkStatus.Linked;
                    }
                    catch (Exception ex)
                    {
                        this._log.Info("Could not link customer", ex);
                        link.Unlinked.LinkStatus = LinkStatus.Failed;
                    }
                }

                // The Assigned customer of every pair is returned in input order, including pairs
                // the WasLinked filter skipped. For example, three pairs with two passing the
                // filter give two unlink calls, two link calls and a three-item result.
                return arrayedlinks.Select(l => l.Assigned).ToArray();
            }
        }
    }
}
