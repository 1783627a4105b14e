/*
 * Declares a public class with no members, so it carries no state or behavior.
 */
namespace Melvivex.Shadow.Client.Integration.MelvivexConnect
{
    public class MelvivexConnectController
    {
    }
}
