using System.Threading.Tasks;
using Melvivex.Shadow.Core.Properties;

namespace Melvivex.Shadow.Core.Messaging
{
    /// <summary>
    /// Sends and receives notifications for the rest of the application to consume.
    /// </summary>
    public abstract class NotificationManager
    {
		#region private members

        /// <summary>
        /// Fallback used when no UI has registered a manager, so static calls never hit a null
        /// instance.
        /// </summary>
        private static readonly NotificationManager _default = new EmptyNotificationManager();
        private static NotificationManager _current = _default;

		#endregion

        #region Instance

        /// <summary>
        /// The underlying notification manager.
        /// </summary>
        public static NotificationManager Instance
        {
            get
            {
                return _current;
            }
            set
            {
                // Assigning null restores the fallback rather than leaving no manager.
                _current = value ?? _default;
            }
        }
        #endregion

        #region Confirm

        /// <summary>
        /// Sends a confirmation message to the UI requesting confirmation of some action.
        /// </summary>
        /// <param name="message">The <see cref="ConfirmMessage"/> to be displayed to the user.</param>
        /// <returns>An awaitable task that contains <c>true</c> if the confirmation was positive.</returns>
        public static async Task<bool> ConfirmAsync(ConfirmMessage message)
        {
            return await Instance.SendConfirmAsync(message);
        }

        /// <summary>
        /// Sends a confirmation message to the UI requesting confirmation of some action.
        /// </summary>
        /// <param name="message">The <see cref="ConfirmMessage"/> to be displayed to the user.</param>
        /// <returns>An awaitable task that contains <c>true</c> if the confirmation was positive.</returns>
        public abstract Task<bool> SendConfirmAsync(ConfirmMessage message);
        #endregion

        #region Alert

        /// <summary>
        /// Sends an alert message to the UI.
        /// </summary>
        /// <param name="messageText">The message to display to the user.</param>
        /// <returns></returns>
        public static Task AlertAsync(string messageText)
        {
            return AlertAsync(new AlertMessage(null, messageText, Resources.AlertMessageOk));
        }

        /// <summary>
        /// Sends an alert message to the UI.
        /// </summary>
        /// <param name="headerText">The header text.</param>
        /// <param name="messageText">The message to display to the user.</param>
        /// <returns></returns>
        public static Task AlertAsync(string headerText, string messageText)
        {
            return AlertAsync(new AlertMessage(headerText, messageText, Resources.AlertMessageOk));
        }

        /// <summary>
        /// Sends an alert message to the UI.
        /// </summary>
        /// <param name="alertMessage">The alert message.</param>
        /// <returns></returns>
        public static Task AlertAsync(AlertMessage alertMessage)
        {
            return Instance.SendAlertAsync(alertMessage);
        }

        /// <summary>
        /// Sends an alert message to the UI.
        /// </summary>
        /// <param name="alertMessage">The alert message.</param>
        /// <returns></returns>
        public abstract Task SendAlertAsync(AlertMessage alertMessage);

        #endregion

        #region Empty Default Notification Manager
        private class EmptyNotificationManager : NotificationManager
        {
            public override async Task<bool> SendConfirmAsync(ConfirmMessage message)
            {
                // The fallback answers yes to every confirmation, so unattended code proceeds as
                // if confirmed.
                return await Task.Run(() => true);
            }

            public override Task SendAlertAsync(AlertMessage alertMessage)
            {
                // The fallback alert completes without showing anything.
                return Task.Factory.StartNew(() => { });
            }
        }
        #endregion
    }
}
