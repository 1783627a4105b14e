/*
 * Hosts the main shell window and routes app-wide notifications to MahApps message dialogs. The
 * constructor binds the supplied view model and installs a DelegateNotificationManager whose
 * confirm and alert delegates show dialogs over this window. It also registers on the messenger so
 * that any broadcast MainViewModel replaces the bound one, sizes the window from the primary
 * screen and loads the model. Closing is always cancelled and turned into a
 * ShutdownRequestMessage, so the handler of that message decides how shutdown happens.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls.Dialogs;
using Melvivex.Shadow.Core.Messaging;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Messages;
using Melvivex.Shadow.Service;
using Melvivex.Shadow.ViewModels;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : IShell
    {
        readonly IMessenger _messengerInstance;

        public MainWindow(MainViewModel model, IMessenger messengerInstance)
        {
            _messengerInstance = messengerInstance;

            model.RequireNotNull("model");

            InitializeComponent();

            messengerInstance.RequireNotNull("messengerInstance");

            ViewModel = model;
            DataContext = model;
            // Replaces the global notification manager, so confirm and alert calls made through
            // NotificationManager.Instance show their dialogs on this window.
            NotificationManager.Instance = new DelegateNotificationManager(Confirm, Alert);

            messengerInstance.Register<MainViewModel>(this, UpdateMainViewModel);

            // Height is 66 percent of the primary screen height and width is half the screen
            // width, for example 712.8 by 960 on a 1920 by 1080 screen.
            Height = (SystemParameters.PrimaryScreenHeight) * .66;
            Width = (SystemParameters.PrimaryScreenWidth) * .50;
            model.Load();
        }

        public MainViewModel ViewModel { get; private set; }

        
        void UpdateMainViewModel(MainViewModel mainViewModel)
        {
            ViewModel = mainViewModel;
            // Resetting DataContext rebinds the whole window to the newly broadcast model.
            DataContext = ViewModel;
        }

        Task<bool> Confirm(ConfirmMessage message)
        {
            var taskDialogSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = message.YesText,
                NegativeButtonText = message.NoText
            };

            var dialog = DialogManager.ShowMessageAsync(this,
                                                        message.HeaderText,
                                                        message.MessageText,
                                                        MessageDialogStyle.AffirmativeAndNegative,
                                                        taskDialogSettings);
            // Gives true only for the affirmative button and false for any other result; if the
            // dialog task faults, reading Result throws and the returned task faults too.
            return dialog.ContinueWith(tsk => tsk.Result == MessageDialogResult.Affirmative);
        }

        Task Alert(AlertMessage arg)
        {
            var taskDialogSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = arg.ButtonText
            };

            var dialog = DialogManager.ShowMessageAsync(this,
                                                        arg.HeaderText,
                                                        arg.MessageText,
                                                        MessageDialogStyle.Affirmative,
                                                        taskDialogSettings);
            // The empty continuation drops the dialog result, so callers get a plain Task that
            // completes when the dialog closes.
            return dialog.ContinueWith(tsk => { });
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            e.RequireNotNull("e");

            // Cancelling keeps the window open; closing is left to whoever handles the shutdown
            // message.
            e.Cancel = true;

            _messengerInstance.Send(new ShutdownRequestMessage());
        }

        /// <summary>
        /// Adapts the base notification manager to the two delegates supplied by MainWindow, so the
        /// base type needs no reference to the window.
        /// </summary>
        class DelegateNotificationManager : NotificationManager
        {
            readonly Func<ConfirmMessage, Task<bool>> _confirm;
            readonly Func<AlertMessage, Task> _alert;

            public DelegateNotificationManager(Func<ConfirmMessage, Task<bool>> confirm, Func<AlertMessage, Task> alert)
            {
                _confirm = confirm;
                _alert = alert;
            }

            public override async Task<bool> SendConfirmAsync(ConfirmMessage message)
            {
                return await _confirm(message);
            }

            public override Task SendAlertAsync(AlertMessage alertMessage)
            {
                return _alert(alertMessage);
            }
        }
    }
}
