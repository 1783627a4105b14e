using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Client.Common.ViewModels
{
    /// <summary>
    /// A view that shows what the program is busy with.
    /// </summary>
    public class ProgressStatusViewModel : ObservableObject
    {
        private string _status;

        public string Status
        {
            get { return _status; }
            set
            {
                if (_status == value) return;
                _status = value;
                RaisePropertyChanged(() => Status);
            }
        }
    }
}
