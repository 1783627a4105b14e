using System;
using System.ComponentModel;
using System.Windows;
using Castle.Core;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Adapter.Shared.Properties;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    /// <summary>
    /// SyncInProgress Dialog box
    /// </summary>
    public class SyncInProgressViewModel : WindowViewModelBase
    {
        /// <summary>
        /// Modal dialog that runs the exit callback under a sync session lock and cannot close
        /// until it finishes.
        /// </summary>
        readonly string _title;
        Action _callback;

        /// <summary>
        /// Create a new <see cref="SyncInProgressViewModel"/>.   Used by Castle proxies.
        /// </summary>
        /// <remarks>This is not marked obsolete since it needed by Castle</remarks>
        [DoNotSelect]
        public SyncInProgressViewModel()
            : base(null)
        {
            this._title = Resources.ExitingAlmostDone;
        }

        /// <summary>
        /// Create a new <see cref="SyncInProgressViewModel"/>
        /// </summary>
        /// <param name="messenger"></param>
        public SyncInProgressViewModel(IMessenger messenger)
            : base(messenger)
        {
            this._title = Resources.ExitingAlmostDone;
        }

        public string Title { get { return _title; } }

        /// <summary>
        /// The callback must be set before the dialog loads, or the worker runs nothing.
        /// </summary>
        public void SetCallback(Action callback)
        {
            callback.RequireNotNull("callback");

            this._callback = callback;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            e.RequireNotNull("e");

            // no reason to exit without completion
            if (!this.DialogResult.HasValue)
            {
                e.Cancel = true;
            }
        }

        protected override void OnLoaded()
        {
            // The callback runs on a background thread so the dialog stays responsive.
            var bg = new BackgroundWorker();
            bg.DoWork += (s, e) =>
                {
                    // The lock is released even if the callback throws.
                    using (new SyncSessionLocker())
                    {
                        if (_callback != null)
                            _callback();
                    }
                };

            bg.RunWorkerCompleted += (s, e) =>
                {
                    // hide!!
                    this.DialogResult = true;
                    bg.Dispose();
                };

            bg.RunWorkerAsync();
        }
    }
}
