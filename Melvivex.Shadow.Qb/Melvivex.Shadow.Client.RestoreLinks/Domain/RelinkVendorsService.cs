/*
 * Vendor counterpart of customer relinking. Link takes pairs of an unlinked source vendor and an
 * assigned destination vendor, and first unlinks through the meta service every source vendor
 * whose pair passes WasLinked. It then links each of those vendors to the assigned vendor's
 * ClientReferenceId and writes the outcome to the source vendor's LinkStatus. Both passes run
 * inside the context from GetCancellationDisabledContext, which is disposed when Link returns or
 * throws.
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

    public class RelinkVendorsService : ILinkingService<Vendor>
    {
        private readonly IMetaService _metaService;

        private readonly IWorkflowManager _workflowManager;

        private readonly ILog _log;

        /// <summary>
        /// logManager is the only argument checked, since GetLogger is called on it at once.
        /// </summary>
        public RelinkVendorsService(IMetaService metaService, ILogManager logManager, IWorkflowManager workflowManager)
        {
            logManager.RequireNotNull("logManager");

            this._metaService = metaService;
            this._workflowManager = workflowManager;
            this._log = logManager.GetLogger(this.GetType());
        }

        public Vendor[] Link(IEnumerable<EntityLink<Vendor, Vendor>> links)
        {
            links.RequireNotNull("links");

            // Count() walks the sequence once for this log line, and the array below is built
            // separately.
            _log.Info(string.Format("Linking Vendors: {0}", links.Count()));
            using (_workflowManager.GetCancellationDisabledContext())
            {
                var arrayedVendors = links as EntityLink<Vendor, Vendor>[] ?? links.ToArray();

                // Each unlink is tried separately, and a failure is only logged. The link pass
                // still runs for every pair.
                foreach (var link in arrayedVendors.Where(l => l.WasLinked()))
                {
                    try
                    {
                        this._metaService.UnlinkVendor(link.Unlinked.Id.Value);
                    }
                    catch (Exception ex)
                    {
                         _log.Info("Could not unlink vendors:", ex);
                    }
                }
                // The link pass begins only after every unlink call has finished or failed.
                foreach (var link in arrayedVendors.Where(l => l.WasLinked()))
                {
                    try
                    {
                        this._metaService.LinkVendor(link.Unlinked.Id.Value, link.Assigned.ClientReferenceId);
                        // The status becomes Linked only after LinkVendor returns, and any
                        // exception sets Failed and is logged at Info level.
                        link.Unlinked.LinkStatus = LinkStatus.Linked;
                    }
                    catch (Exception ex)
                    {
                        _log.Info("Could not link vendor", ex);
                        link.Unlinked.LinkStatus = LinkStatus.Failed;
                    }
                }
                // The result has one Assigned vendor per input pair, in order, even for pairs the
                // filter skipped.
                return arrayedVendors.Select(l => l.Assigned).ToArray();
            }
        }
    }
}
