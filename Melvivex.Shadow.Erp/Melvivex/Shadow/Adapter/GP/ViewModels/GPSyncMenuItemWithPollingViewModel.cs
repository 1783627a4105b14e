/*
 * Extends a sync menu entry with a pending-count badge. On each PollingResultMessage it sums the
 * result values whose keys belong to this entry's sync option and shows that sum as PollString.
 * HandlePollingResult caps and blanks the badge text, and PollStringVisibility follows from that
 * text.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Dynamics.Repositories;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public class GPSyncMenuItemWithPollingViewModel : GPSyncMenuItemViewModel
    {

        /// <summary>
        /// Selects the group in SyncOptions.PollOptionGroupingDictionary whose result keys this
        /// entry counts.
        /// </summary>
        private readonly SyncOptionsEnum _syncOption;
        
        private string _pollString;
        
        public GPSyncMenuItemWithPollingViewModel(string[] invokedViewModelIdentifier, SyncOptionsEnum syncOption,
            ICommand command, string menuText,
            IMessenger messenger)
            : base(invokedViewModelIdentifier, command, menuText, messenger)
        {
            _syncOption = syncOption;
            MessengerInstance.Register<PollingResultMessage>(this, HandlePollingResult);
        }

        public string PollString
        {
            get
            {
                return _pollString;
            }
            set
            {
                if (_pollString != value)
                {
                    _pollString = value;
                    RaisePropertyChanged(() => PollString);
                    // Visibility is derived from the text, so the view is told to read it again as
                    // well.
                    RaisePropertyChanged(() => PollStringVisibility);
                }
            }
        }


        public Visibility PollStringVisibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_pollString))
                {
                    return Visibility.Visible;
                }
                else
                {
                    // Hidden rather than Collapsed, so the badge keeps its layout space when it is
                    // empty.
                    return Visibility.Hidden;
                }
            }
            
        }

        private void HandlePollingResult(PollingResultMessage obj)
        {
            var total = obj.Results.Where(x => SyncOptions.PollOptionGroupingDictionary[_syncOption].Contains(x.Key)).Select
                (x => x.Value).Sum();
            

            // For example, a total of 0 gives an empty, hidden badge, 42 shows "42", and 1500
            // shows "999+".
            if (total == 0)
            {
                PollString = string.Empty;
            }
            else if(total < 1000)
            {
                PollString = total.ToString();
            }
            else
            {
                PollString = "999+";
            }
        }
    }
}
