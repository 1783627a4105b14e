/*
 * Marks the authorization step of the connect wizard: creating it logs a telemetry event, and it
 * exposes a PreviousCommand slot for its creator to set.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using Melvivex.Shadow.Core.Diagnostics;

namespace Melvivex.Shadow.Client.QbSettings.QbConnect
{
    public class AuthorizeFileViewModel : ObservableObject
    {
        public AuthorizeFileViewModel()
        {
            Telemetry.Info("SyncAgent.QB.Configure.AuthorizeFile");
        }

        public ICommand PreviousCommand { get; set; }
    }
}
