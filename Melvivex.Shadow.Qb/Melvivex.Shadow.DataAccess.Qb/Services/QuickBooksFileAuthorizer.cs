/*
 * Opens and closes a QuickBooks session for a company file on a background task. Meanwhile a
 * second task keeps trying to bring either of two QuickBooks certificate windows to the
 * foreground. The _authInProgress flag links the two tasks: it is set before either starts and
 * cleared when the connect task ends, which also stops the polling. After connecting, whether it
 * succeeds or fails, the application's main window is brought back to the front on the scheduler
 * captured at construction.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Melvivex.Shadow.Client.Common.Wpf;
using Melvivex.Shadow.Core.Diagnostics;
using Melvivex.Shadow.DataAccess.Qb.Core;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksFileAuthorizer
    {
        private readonly ILogManager _logManager;

        public QuickBooksFileAuthorizer(ILogManager logManager)
        {
            _logManager = logManager;
            // This captures the constructing thread's synchronization context and throws when
            // there is none, so the object must be built on the UI thread. ShowApplicationAsync
            // relies on it to reach Application.Current.
            _scheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }

        const string QuickBooksAuthorizationWindowNoCertificateTitle = "QuickBooks - Application with No Certificate";
        const string QuickBooksAuthorizationWindowTitle = "QuickBooks - Application Certificate";

        private readonly TaskScheduler _scheduler;
        private bool _authInProgress;

        /// <summary>
        /// The returned task is the connect task itself. Callers therefore see its completion and
        /// fault, not those of the window tasks.
        /// </summary>
        public Task AuthorizeAsync(string filePath)
        {
            _authInProgress = true;

            ShowQuickbooksAsync()
                .ContinueWith(x => Telemetry.Error(x.Exception), TaskContinuationOptions.OnlyOnFaulted);

            var authorizeAsync = Task.Factory.StartNew(() =>
            {
                using (var session = new QbSession("Melvivex Sync", filePath, _logManager))
                {
                    session.Connect();
                }
            });

            authorizeAsync.ContinueWith(tsk =>
            {
                _authInProgress = false;
                ShowApplicationAsync().ContinueWith(showAppTasks =>
                {
                    tsk.Exception.Handle(ex => true);
                }, TaskContinuationOptions.OnlyOnFaulted);
            });

            return authorizeAsync;
        }

        private Task ShowQuickbooksAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                while (_authInProgress)
                {
                    var windowFound = WindowHelper.SetForeground(QuickBooksAuthorizationWindowTitle);
                    if (!windowFound) windowFound = WindowHelper.SetForeground(QuickBooksAuthorizationWindowNoCertificateTitle);

                    if (windowFound) break;

                    Thread.Sleep(10); //tiny bit of time to re-check
                }
            });
        }

        private Task ShowApplicationAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                WindowHelper.SetForeground(Application.Current.MainWindow.Title);
            }, CancellationToken.None, TaskCreationOptions.None, _scheduler);
        }
    }
}
