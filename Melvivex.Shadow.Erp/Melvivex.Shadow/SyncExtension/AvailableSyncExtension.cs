/*
 * Describes one discovered extension type, its display name and whether it was approved.
 */
namespace Melvivex.Shadow.SyncExtension
{
    using System;

    public class AvailableSyncExtension
    {
        public bool IsApproved { get; set; }
        public string Name { get; set; }
        public Type ExtensionType { get; set; }
    }
}
