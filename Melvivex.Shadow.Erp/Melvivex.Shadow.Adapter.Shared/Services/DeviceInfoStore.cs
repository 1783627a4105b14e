/*
 * Gives the adapter a device identity and a device token, both kept in the user settings. The
 * identifier is created and saved on its first read and reused afterwards. A token is written back
 * only when it changes.
 */
using System;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class DeviceInfoStore : IDeviceInfoStore
    {
        private readonly UserSettings _userSettings = UserSettings.Initialize();

        public string DeviceId
        {
            get
            {
                // An empty or missing stored id is replaced by a new GUID and saved at once, so
                // later reads return that same value.
                if (string.IsNullOrEmpty(_userSettings.DeviceId))
                {
                    _userSettings.DeviceId = Guid.NewGuid().ToString();
                    _userSettings.Save();
                }
                return _userSettings.DeviceId;
            }
        }

        public string DeviceToken
        {
            get { return _userSettings.DeviceToken; }
            set
            {
                // Saving only on a real change avoids rewriting the settings when the same token
                // is assigned again.
                if (value != _userSettings.DeviceToken)
                {
                    _userSettings.DeviceToken = value;
                    _userSettings.Save();
                }
            }
        }
    }
}
