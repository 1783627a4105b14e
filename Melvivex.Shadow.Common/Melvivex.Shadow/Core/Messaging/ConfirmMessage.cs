namespace Melvivex.Shadow.Core.Messaging
{
    /// <summary>
    /// A confirmation message that can be sent and subscribed to by the <see cref="NotificationManager"/>.
    /// </summary>
    public class ConfirmMessage
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of the <see cref="ConfirmMessage"/> class.
        /// </summary>
        /// <param name="headerText">The header text.</param>
        /// <param name="messageText">The message text.</param>
        public ConfirmMessage(string headerText, string messageText)
            : this(headerText, messageText, "Yes", "No") { }

        /// <summary>
        /// Constructs an instance of the <see cref="ConfirmMessage"/> class.
        /// </summary>
        /// <param name="headerText">The header text.</param>
        /// <param name="messageText">The message text.</param>
        /// <param name="yesText">The yes button text.</param>
        /// <param name="noText">The no button text.</param>
        public ConfirmMessage(string headerText, string messageText, string yesText, string noText)
        {
            // Plain data holder; the receiving UI decides how the yes and no texts map to the
            // awaited result.
            YesText = yesText;
            NoText = noText;
            HeaderText = headerText;
            MessageText = messageText;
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
        /// Gets or sets the yes button text.
        /// </summary>
        /// <value>The yes button text.</value>
        public string YesText { get; set; }

        /// <summary>
        /// Gets or sets the no button text.
        /// </summary>
        /// <value>The no button text.</value>
        public string NoText { get; set; }

        #endregion
    }
}
