using System;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Integration.Linking
{
    /// <summary>
    /// Wraps the linkable entity, collecting common link details for use in the linking UI.
    /// </summary>
    /// <typeparam name="T">Any entity type to be linked</typeparam>
    public class UnlinkedEntity<T> : IUnlinkedEntity where T:class
    {
        /// <summary>
        /// Both selectors run once, here; if the wrapped entity changes later, ClientReferenceId
        /// and DisplayName keep their original values.
        /// </summary>
        public UnlinkedEntity(T entity, Func<T,string> displayNameSelector, Func<T,string> clientReferenceIdSelector)
        {
            entity.RequireNotNull("entity");
            displayNameSelector.RequireNotNull("displayNameSelector");
            clientReferenceIdSelector.RequireNotNull("clientReferenceIdSelector");

            Entity = entity;
            ClientReferenceId = clientReferenceIdSelector(entity);
            DisplayName = displayNameSelector(entity);
        }

        /// <summary>
        /// The label to display in the UI for this entity
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Not set by the constructor, so it remains null until a caller assigns it.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The original source entity
        /// </summary>
        public T Entity { get; private set; }

        /// <summary>
        /// The ClientReferenceId for this entity, used when tracking link status locally
        /// </summary>
        public string ClientReferenceId { get; set; }

        /// <summary>
        /// Used to provide UI feedback as the status changes
        /// </summary>
        public LinkStatus LinkStatus { get; set; }
    }
}
