/*
 * Carries the new main region's identifier. The constructor rejects null or empty values, and the
 * property is read-only from outside.
 */
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.BusEvents
{
    public class MainRegionChangedMessage
    {
        public MainRegionChangedMessage(string regionIdentifier)
        {
            regionIdentifier.RequireNotNullOrEmpty("MainRegionIdentifier");

            MainRegionIdentifier = regionIdentifier;
        }

        public string MainRegionIdentifier { get; private set; }
    }
}
