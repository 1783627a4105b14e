namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// Keeps the id of this device and the token the server issues when the device is remembered
    /// for two-factor sign-in.
    /// </summary>
    public interface IDeviceInfoStore
    {
        string DeviceId { get; }

        string DeviceToken { get; set; }
    }
}
