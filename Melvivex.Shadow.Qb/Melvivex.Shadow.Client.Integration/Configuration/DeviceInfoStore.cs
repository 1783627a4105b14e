/*
 * Exposes a device id and a device token kept in the user settings, and saves the settings
 * whenever either one changes. Reading the id when it is null or empty first creates and saves a
 * new GUID, so a caller gets a generated id rather than an empty one. The token is returned as
 * stored, possibly null.
 */
using System;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.Client.Integration.Configuration
{
	public class DeviceInfoStore : IDeviceInfoStore
	{
		private readonly IUserSettings _userSettings;

		public DeviceInfoStore(IUserSettings userSettings)
		{
			_userSettings = userSettings;
		}

		public string DeviceId
		{
			get
			{
				if (string.IsNullOrEmpty(this._userSettings.DeviceId))
				{
					this._userSettings.DeviceId = Guid.NewGuid().ToString();
					this._userSettings.SaveAttempt();
				}
				return this._userSettings.DeviceId;
			}
			set
			{
				// Comparing first skips a save when the same value is assigned again.
				if (this._userSettings.DeviceId != value)
				{
					this._userSettings.DeviceId = value;
					this._userSettings.SaveAttempt();
				}
			}
		}

		public string DeviceToken
		{
			get
			{
				return this._userSettings.DeviceToken;
			}
			set
			{
				if (this._userSettings.DeviceToken != value)
				{
					this._userSettings.DeviceToken = value;
					this._userSettings.SaveAttempt();
				}
			}
		}
	}
}
