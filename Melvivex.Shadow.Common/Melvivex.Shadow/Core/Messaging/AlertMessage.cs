namespace Melvivex.Shadow.Core.Messaging
{
    /// <summary>
    /// An alert message that can be sent and subscribed to by the <see cref="NotificationManager"/>.
    /// </summary>
    public class AlertMessage
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of the <see cref="AlertMessage"/> class with the default awesome button text.
        /// </summary>
        /// <param name="headerText">The header text.</param>
        /// <param name="messageText">The message text.</param>
        public AlertMessage(string headerText, string messageText)
            : this(headerText, messageText, "OK") { }

        /// <summary>
        /// Constructs an instance of the <see cref="AlertMessage"/> class.
        /// </summary>
        /// <param name="headerText">The header text.</param>
        /// <param name="messageText">The message text.</param>
        /// <param name="buttonText">The button text.</param>
        public AlertMessage(string headerText, string messageText, string buttonText)
        {
            // Any text may be null; a null header is what the single-text AlertAsync overload
            // sends.
            HeaderText = headerText;
            MessageText = messageText;
            ButtonText = buttonText;
        }
        #endregion

        #region Message context

        /// <summary>
        /// Gets or sets the header text.
        /// </summary>
        /// <value>The header text.</value>
        public string HeaderText { get; set; }

        /// <summary>
        /// Gets or sets the message text.
        /// </summary>
        /// <value>The message text.</value>
        public string MessageText { get; set; }

        /// <summary>
        /// Gets or sets the button text.
        /// </summary>
        /// <value>The button text.</value>
        public string ButtonText { get; set; }

        #endregion
    }
}
