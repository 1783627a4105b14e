using System;
using System.Diagnostics;
using GalaSoft.MvvmLight.CommandWpf;

namespace RalveVio.Core.ViewModel.SignIn
{
    /// <summary>
    /// Tells the user the terms and conditions have changed; true when the user accepts them.
    /// </summary>
    public class TermsAndConditionsChangedViewModel : SignInViewModelBase<bool>
    {
        private readonly Uri _syncServer;

        public TermsAndConditionsChangedViewModel(Uri syncServer)
        {
            _syncServer = syncServer;
            AcceptCommand = new RelayCommand(() => Complete(true));
            CancelCommand = new RelayCommand(() => Complete(false));
            // Opens the web site, where the terms can be read, in the default browser.
            ViewTermsCommand = new RelayCommand(() => Process.Start(_syncServer.ToString()));
        }

        public RelayCommand AcceptCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        public RelayCommand ViewTermsCommand { get; private set; }
    }
}
