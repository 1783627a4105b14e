/*
 * Publishes a supplied list of available extensions as an AvailableSyncExtensionsChangedEvent on
 * the messenger, without the approval callback the manager attaches.
 */
namespace Melvivex.Shadow.SyncExtension
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using BusEvents;
    using RalveVio.Core.CodeContracts;
    using GalaSoft.MvvmLight.Messaging;

    public class SyncExtensionContext : ISyncExtensionContext
    {
        private readonly IMessenger _messenger;

        public SyncExtensionContext(IMessenger messenger)
        {
            messenger.RequireNotNull("messenger");
            this._messenger = messenger;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Melvivex.Shadow.CodeContracts.Check.Requires(System.Boolean,System.String)")]
        public void SetAvailableExtensions(IEnumerable<AvailableSyncExtension> extensions)
        {
            // Null or empty input throws ArgumentException; Any() starts an enumeration, so a lazy
            // sequence is enumerated here and again by anything reading it from the event.
            Check.Requires(extensions != null && extensions.Any(), "Extensions must be provided.");

            var msg = new AvailableSyncExtensionsChangedEvent(extensions);
            this._messenger.Send(msg);
        }
    }
}
