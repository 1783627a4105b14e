namespace Melvivex.Shadow.Core.Shadow.BusEvents
{
    /// <summary>
    /// Message sent when the Main Tab Control is about to switch from one tab to another.
    /// Provides another way for components to do a final refresh or update of data or 
    /// handle unhandled exceptions, etc.
    /// Benefit of MainRegionChangingMessage: when the user actually logs out and you want to do some behind-the-scenes saving before login screen appears
    /// Benefit of TabControlIndexChangingMessage: allows user to save data while remaining logged in; allows for tab switching cancellation based on this event
    /// </summary>
    public class TabControlIndexChangingMessage
    {
        public TabControlIndexChangingMessage()
        {
            // Subscribers can set Cancel to keep the current tab.
            this.Cancel = false;
        }

        public bool Cancel { get; set; }
    }
}
