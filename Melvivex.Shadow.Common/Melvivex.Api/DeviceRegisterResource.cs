/*
 * Carries a device token change as the old and new token strings.
 */
namespace Melvivex.Api
{
    public class DeviceRegisterResource : Resource
    {
        public string OldToken { get; set; }

        public string NewToken { get; set; }
    }
}
