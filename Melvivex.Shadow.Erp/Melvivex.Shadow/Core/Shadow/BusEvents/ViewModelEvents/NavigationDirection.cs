/*
 * Two directions with implicit values: Back is 0, Next is 1.
 */
namespace Melvivex.Shadow.Core.Shadow.BusEvents.ViewModelEvents
{
    public enum NavigationDirection
    {
        Back,
        Next
    }
}
