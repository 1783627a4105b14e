/*
 * Links a batch of source entities to destination entities, with subclasses deciding what counts
 * as a match and how a link is applied. First, each source takes the first destination it matches,
 * and matched destinations are dropped from an available list; sources with no match are collected
 * as unlinked. If any are unlinked, every entity from the all-sources provider is checked, and
 * destinations it already matches are dropped too. Destinations still available are offered with
 * the unlinked sources in a view the subclass builds, and the pairs the user leaves Linkable are
 * persisted and applied. With no destinations left, unlinked sources are marked NoLinksAvailable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.Linking
{
    public abstract class LinkEntitiesController<T> : ILinkEntitiesController<T> where T : class, IUnlinkedEntity
    {
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IEntityLinkPersister<T> _linkPersister;
        private readonly IWorkflowManager _workflowManager;
        private readonly IEntitiesProvider<T> _allSourceEntitiesProvider;
        private readonly IMessenger _messenger;
        private readonly log4net.ILog _log;

        /// <summary>
        /// Match test for both automatic passes; in the first pass only the first destination for
        /// which it returns true is used for each source.
        /// </summary>
        protected abstract bool AreEntitiesLinked(T source, T destination);

        /// <summary>
        /// Called for automatic matches and again after each user choice is persisted; automatic
        /// matches never reach the link persister.
        /// </summary>
        protected abstract void LinkEntities(T source, T destination);

        protected LinkEntitiesController(IWorkflowRenderer workflowRenderer, IEntityLinkPersister<T> linkPersister, IWorkflowManager workflowManager, ILogManager logManager, IEntitiesProvider<T> allSourceEntitiesProvider, IMessenger messenger)
        {
            workflowRenderer.RequireNotNull("workflowRenderer");
            linkPersister.RequireNotNull("linkPersister");
            logManager.RequireNotNull("logManager");

            _workflowRenderer = workflowRenderer;
            _linkPersister = linkPersister;
            _workflowManager = workflowManager;
            _allSourceEntitiesProvider = allSourceEntitiesProvider;
            _messenger = messenger;
            // The logger is keyed on the concrete subclass type, so entries name the derived
            // controller.
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> LinkEntitiesAsync(IEnumerable<T> source, IEnumerable<T> destination)
        {
            var unlinked = new List<T>();
            // A copy of destination, so removals below never alter the caller's sequence; the
            // loops still enumerate destination itself, which is why removing inside them is
            // allowed.
            var available = destination.ToList();

            // unlinked and available are filled inside this work and read only after the await
            // completes.
            await _workflowManager.RunAsync(() =>
            {
                foreach (var sourceEntity in source)
                {
                    var linked = false;
                    foreach (var destinationEntity in destination)
                    {
                        if (AreEntitiesLinked(sourceEntity, destinationEntity))
                        {
                            LinkEntities(sourceEntity, destinationEntity);
                            linked = true;

                            sourceEntity.LinkStatus = LinkStatus.Linked;
                            available.Remove(destinationEntity);
                            break;
                        }
                    }

                    if (!linked)
                    {
                        unlinked.Add(sourceEntity);
                    }
                }
            });

            // When every source matched, the provider query and the view are skipped.
            if (!unlinked.Any())
            {
                return WorkflowStatus.Success;
            }

            //Get all external entities and find any available items
            await _workflowManager.RunAsync(() =>
            {
                // Example: sources A and B, destinations X, Y and Z; A matches X, B matches
                // nothing, so unlinked is [B] and available is [Y, Z]; if a provider entity
                // matches Y, only Z is offered for B.
                foreach (var sourceEntity in _allSourceEntitiesProvider.GetEntities())
                {
                    foreach (var destinationEntity in destination)
                    {
                        if (!AreEntitiesLinked(sourceEntity, destinationEntity))
                        {
                            continue;
                        }

                        //The link may already exists, on a entity not loaded in shadow yet.
                        available.Remove(destinationEntity);
                    }
                }
            });

            if (available.Any())
            {
                var lvmResult = await _workflowRenderer.PublishViewAsync(this.GetViewModel(unlinked, available));

                // A non-success status from the view is returned at once, with nothing persisted
                // here.
                if (lvmResult.Status != WorkflowStatus.Success)
                {
                    return lvmResult.Status;
                }

                //Commit the selections
                _workflowRenderer.PublishLoadingView(CommunicatingSystem.None, "Saving selection");
                await _workflowManager.RunAsync(() =>
                {
                    // Only pairs whose source the view left as Linkable are committed; the rest
                    // keep their current status.
                    foreach (var entityLink in lvmResult.Result.Where(entityLink => entityLink.Unlinked.LinkStatus == LinkStatus.Linkable))
                    {
                        try
                        {
                            // Persisting comes first, so LinkEntities and the Linked status are
                            // reached only when it does not throw.
                            _linkPersister.LinkEntity(entityLink.Unlinked, entityLink.Assigned);
                            LinkEntities(entityLink.Unlinked, entityLink.Assigned);
                            entityLink.Unlinked.LinkStatus = LinkStatus.Linked;
                        }
                        catch (Exception ex)
                        {
                            // A failed pair is logged, sent as telemetry with the pair itself, and
                            // marked FailedToLink; the loop then continues with the next pair.
                            _log.Error(ex);
                            _messenger.Send(new SingleValueTelemetryMessage
                            {
                                ContextId = TelemetryContextProvider.ContextId,
                                Name = "QBDLinkingFailed",
                                Session = TelemetryContextProvider.TelemetrySession,
                                Value = new { ExceptionType = ex.GetType().ToString(), ExceptionMessage = ex.Message, EntityLink = entityLink }
                            });
                            entityLink.Unlinked.LinkStatus = LinkStatus.FailedToLink;
                        }
                    }
                });
            }
            else
            {
                // No destination is left to offer, so no view is shown.
                foreach (var entity in unlinked)
                {
                    entity.LinkStatus = LinkStatus.NoLinksAvailable;
                }
            }

            // Success is returned even when some pairs failed; failures are recorded only in each
            // entity's LinkStatus.
            return WorkflowStatus.Success;
        }

        protected abstract AsyncViewModel<IEnumerable<EntityLink<T, T>>> GetViewModel(IEnumerable<T> unlinked, IEnumerable<T> available);
    }
}
