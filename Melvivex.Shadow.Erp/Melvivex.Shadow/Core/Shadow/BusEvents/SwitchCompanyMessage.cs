/*
 * Message type with no data, used only as a signal to switch company.
 */
namespace Melvivex.Shadow.Core.Shadow.BusEvents
{
    public class SwitchCompanyMessage
    {
    }
}
