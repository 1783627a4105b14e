/*
 * Holds the title and the home-navigation command for the page header. Navigation starts enabled.
 * It is switched by DisableNavigation, by EnableNavigation, or by a
 * WorkflowCancellationAllowMessage from the messenger, whose IsAllowed flag is copied into
 * CanNavigate. The home command can execute only while CanNavigate is true.
 */
namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    using System;
    using System.Windows.Input;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;

    using Melvivex.Shadow.Client.Integration.Workflow;

    public class HeaderViewModel : ObservableObject
    {
        private readonly Action _navigateHome;
        private readonly IMessenger _messenger;

        private bool _canNavigate;

        public HeaderViewModel(Action navigateHome, IMessenger messenger)
        {
            RalveVio.Core.CodeContracts.CodeContractExtensions.RequireNotNull(messenger, nameof(messenger));

            _navigateHome = navigateHome;
            _messenger = messenger;

            _canNavigate = true;

            _messenger.Register<WorkflowCancellationAllowMessage>(this, x => CanNavigate = x.IsAllowed);
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    RaisePropertyChanged(() => Title);
                }
            }
        }

        public bool CanNavigate
        {
            get { return _canNavigate; }
            set
            {
                // Returning early on an unchanged value avoids raising PropertyChanged when a
                // message repeats the current state.
                if (_canNavigate == value)
                {
                    return;
                }

                _canNavigate = value;
                RaisePropertyChanged(() => CanNavigate);
            }
        }

        public void DisableNavigation()
        {
            CanNavigate = false;
        }

        public void EnableNavigation()
        {
            CanNavigate = true;
        }

        public ICommand NavigateHome
        {
            // Each read builds a new RelayCommand. Its can-execute check reads CanNavigate
            // whenever it is asked, so it reflects the latest value rather than the value at
            // creation.
            get { return new RelayCommand(_navigateHome, () => CanNavigate); }
        }
    }
}
