/*
 * A placeholder unlinked entity whose constructor starts every string as empty and the link status
 * as AddPending, and leaves Id null until it is assigned.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync
{
    public class AddEntityMarker : IUnlinkedEntity
    {
        public AddEntityMarker()
        {
            ClientReferenceId = string.Empty;
            DisplayName = string.Empty;
            LinkStatus = LinkStatus.AddPending;
            Name = string.Empty;
        }

        public string ClientReferenceId { get; set; }
        public string DisplayName { get; set; }
        public string Name { get; set; }
        public LinkStatus LinkStatus { get; set; }
        public Guid? Id { get; set; }
    }
}
