/*
 * Bus message carrying an MVVM Light view model for sign-in, set once through the constructor.
 */
using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Core.Shadow.BusEvents
{
    public class InvokeSignInViewModelMessage
    {
        public InvokeSignInViewModelMessage(ObservableObject viewModel)
        {
            ViewModel = viewModel;
        }

        public ObservableObject ViewModel { get; private set; }      
    }
}
