/*
 * Empty signal: MainViewModel runs its shutdown path, skipping the CanExit check.
 */
namespace Melvivex.Shadow.Messages
{
    public class ShutdownRequestMessage
    {
    }
}
