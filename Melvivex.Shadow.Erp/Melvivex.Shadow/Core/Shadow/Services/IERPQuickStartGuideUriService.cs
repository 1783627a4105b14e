/*
 * Read-only address and display text for a quick start guide link.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IERPQuickStartGuideUriService
    {
        string QuickStartGuideUriAddress { get; }
        string QuickStartGuideUriText { get; }
    }
}
