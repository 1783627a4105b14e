using System.Windows;
using GalaSoft.MvvmLight.Threading;

namespace Melvivex.Shadow.Core.Services
{
    public class ApplicationCloser : IApplicationCloser
    {
        public void Execute()
        {
            // Shutdown must run on the UI thread; this calls it directly when already there,
            // otherwise queues it.
            DispatcherHelper.CheckBeginInvokeOnUI(() => Application.Current.Shutdown());
        }
    }
}
