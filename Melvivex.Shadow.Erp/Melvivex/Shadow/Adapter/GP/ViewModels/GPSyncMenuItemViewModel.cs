/*
 * Backs one entry in the sync menu. The entry holds its text and command, and marks itself
 * selected when the application's main region shows one of the view models it is tied to. The
 * constructor stores the identifiers and subscribes to MainRegionChangedMessage. Each such message
 * then sets IsSelected through OnMainRegionChanged, which notifies the view only when the value
 * actually flips.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Castle.Core;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Extensions;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public class GPSyncMenuItemViewModel : ExtendedViewModelBase
    {
        private class Designer
        {
            public const string MenuText = "Sync Menu";
        }

        /// <summary>
        /// Identifiers of main-region view models that count as this entry. An entry may list
        /// several, so one menu item can stay highlighted across related screens.
        /// </summary>
        private readonly string[] _invokedViewModelIdentifier;
        private string _menuText;
        private bool _isSelected;

        /// <summary>
        ///     Used for the WPF Designer
        /// </summary>
        [DoNotSelect]
        public GPSyncMenuItemViewModel()
        {
            InitializeForDesigner();
        }

        public GPSyncMenuItemViewModel(string[] invokedViewModelIdentifier, ICommand command, string menuText, 
            IMessenger messenger)
            : base(messenger)
        {
            invokedViewModelIdentifier.RequireNotNull("invokedViewModelType");
            command.RequireNotNull("command");
            menuText.RequireNotNullOrEmpty("menuText");

            _invokedViewModelIdentifier = invokedViewModelIdentifier;
            _menuText = menuText;
            MenuCommand = command;

            MessengerInstance.Register<MainRegionChangedMessage>(this, OnMainRegionChanged);
        }

        public ICommand MenuCommand { get; set; }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Skips notification when the value is unchanged, since every region change
                // assigns this property again on every item.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                }
            }
        }


        public string MenuText
        {
            get
            {
                return _menuText;
            }
            set
            {
                // Unlike IsSelected, this raises a change even when the same text is assigned.
                _menuText = value;
                RaisePropertyChanged(() => MenuText);
            }
        }

        public void InitializeForDesigner()
        {
            _menuText = Designer.MenuText;
        }

        protected void OnMainRegionChanged(MainRegionChangedMessage message)
        {
            message.RequireNotNull("message");

            IsSelected = _invokedViewModelIdentifier.Contains(message.MainRegionIdentifier);
        }
    }
}
