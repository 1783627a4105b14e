namespace Melvivex.Api
{
    /// <summary>
    /// TwoFactorSettings for a single user
    /// </summary>
    public class TwoFactorSettingsResource : Resource
    {
        /// <summary>
        /// Values are explicit because they are stored; Registering is three even though it is
        /// listed last.
        /// </summary>
        public enum TwoFactorState
        {
            /// <summary>
            /// User has not yet visited the page to enroll in two factor authentication
            /// </summary>
            None = 0,

            /// <summary>
            /// Two factor authentication has been activated for this user
            /// </summary>
            Enabled = 1,

            /// <summary>
            /// User has exceeded the number of permitted guesses for two factor authentication.
            /// </summary>
            Locked = 2,

            /// <summary>
            /// Two factor authentication had been enabled and then disabled.
            /// </summary>
            Registering = 3
        }

        /// <summary>
        /// Non-nullable, so an unset state reads as None.
        /// </summary>
        public TwoFactorState State { get; set; }

        public string PhoneNumber { get; set; }

        public string BackupPhoneNumber { get; set; }

        /// <summary>
        /// The extension is separate from the backup number so the number stays plain digits.
        /// </summary>
        public string BackupPhoneNumberExtension { get; set; }
    }
}
