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

        /// <summary>
        /// Rethrows the error on the UI thread, where the unhandled-error report closes the program.
        /// </summary>
        public void Crash(System.Exception ex)
        {
            System.Action action = () => { throw ex; };
            Application.Current.Dispatcher.BeginInvoke(action);
        }
    }
}
