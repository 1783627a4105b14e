/*
 * Bus message asking for an alert with message text and a button caption, which defaults to "OK";
 * neither can change after construction.
 */
namespace Melvivex.Shadow.Core.Shadow.BusEvents
{
    public class InvokeAlertNotification
    {
        public string MessageText { get; private set; }
        public string ButtonText { get; private set; }

        public InvokeAlertNotification(string messageText, string buttonText = "OK")
        {
            this.MessageText = messageText;
            this.ButtonText = buttonText;
        }
    }
}
