namespace Melvivex.Shadow.Core.Services
{
    using System;

    /// <summary>
    /// Asks and tells the user through the shell: the shell sets <see cref="Instance"/> to its own
    /// manager, and view models and services call the static members.
    /// </summary>
    public abstract class NotificationManager
    {
        public static NotificationManager Instance { get; set; }

        /// <summary>
        /// Asks a yes/no question and runs the action of the answer.
        /// </summary>
        public static void Confirm(string yesText, string noText, string messageText, Action yesAction, Action noAction)
        {
            if (Instance.SendConfirm(yesText, noText, messageText))
            {
                yesAction();
            }
            else
            {
                noAction();
            }
        }

        public static void Alert(string messageText, string buttonText = "OK")
        {
            Instance.SendAlert(messageText, buttonText);
        }

        public static void AlertWithAction(string messageText, string buttonText)
        {
            Instance.SendAlertWithAction(messageText, buttonText);
        }

        public static void Notify(string messageText)
        {
            Instance.SendNotify(messageText);
        }

        public abstract bool SendConfirm(string yesText, string noText, string messageText);

        public abstract void SendAlert(string messageText, string buttonText = "OK");

        public abstract void SendAlertWithAction(string messageText, string buttonText);

        public abstract void SendNotify(string messageText);
    }
}
