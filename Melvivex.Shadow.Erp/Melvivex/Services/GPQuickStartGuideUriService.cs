/*
 * Supplies a fixed link address and display text for the GP quick start guide, with no lookup
 * involved.
 */
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Services
{
    public class GPQuickStartGuideUriService : IERPQuickStartGuideUriService
    {
        public string QuickStartGuideUriAddress =>
            "https://support.example/hc/en-us/articles/205120838-Getting-started-with-Microsoft-Dynamics-GP";

        public string QuickStartGuideUriText => "GP Sync Agent Technical Installation Guide";
    }
}
