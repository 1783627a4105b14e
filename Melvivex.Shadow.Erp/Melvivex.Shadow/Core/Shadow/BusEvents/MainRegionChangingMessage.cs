using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Core.Shadow.BusEvents
{
    /// <summary>
    /// Message sent when the Main Region is about to be switched from one ViewModel to another.  This provides
    /// a way for components to do a final refresh or update of data or handle unhandled exceptions, etc. 
    /// </summary>
    public class MainRegionChangingMessage
    {
        public MainRegionChangingMessage(IViewModel oldViewModel, IViewModel newViewModel)
        {
            // Subscribers can set Cancel to stop the switch.
            this.Cancel = false;

            this.OldViewModel = oldViewModel;
            this.NewViewModel = newViewModel;
        }

        public bool Cancel { get; set; }

        public IViewModel OldViewModel { get; private set; }
        public IViewModel NewViewModel { get; private set; }
    }
}
