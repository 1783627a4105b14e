/*
 * A bindable title for a workflow header, which raises PropertyChanged only when the text actually
 * changes.
 */
using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public class ConfigureWorkflowHeaderViewModel : ObservableObject
    {
        private string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                // String inequality compares by value, so assigning the same text again does not
                // notify.
                if (_title != value)
                {
                    _title = value;
                    RaisePropertyChanged(() => Title);
                }
            }
        }
    }
}
