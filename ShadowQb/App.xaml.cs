/*
 * Sets up logging, the dispatcher helper and the application version at construction, then on
 * startup hooks the crash handlers, forces software rendering, enforces a single running instance
 * through a named mutex, and runs the bootstrapper. On exit it releases the mutex for a zero exit
 * code, then disposes the container, main window and mutex before shutting logging down. Unhandled
 * exceptions from the AppDomain, the dispatcher and unobserved tasks all go to one handler, which
 * logs them, sends a crash report and shows a dialog on the UI thread before shutting down.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Castle.Windsor;
using GalaSoft.MvvmLight.Threading;
using log4net;
using log4net.Config;
using Melvivex.Shadow.Client.Common.Wpf;
using Melvivex.Shadow.Composition;
using Melvivex.Shadow.Core;
using Melvivex.Shadow.Core.Diagnostics;
using Melvivex.Shadow.DataAccess.Vp.Diagnostics;
using Melvivex.Shadow.Views;
using RalveVio.Core.CodeContracts;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

#pragma warning disable 169

namespace Melvivex.Shadow
{
    public sealed partial class App : ShadowApp, IDisposable
    {
        /// <summary>
        /// Created by OtherInstanceIsRunning, and owned by this process once its wait succeeds.
        /// </summary>
        private Mutex _singleInstanceMutex;
        private IWindsorContainer _container = new WindsorContainer();

        public App()
        {
            XmlConfigurator.Configure();
            DispatcherHelper.Initialize();
            // The Version constructor throws if the assembly's file version string cannot be
            // parsed.
            ApplicationVersion = new Version(FileVersionInfo.GetVersionInfo(typeof(App).Assembly.Location).FileVersion);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Set up exception handling now that the app has started
            RegisterExceptionHandling();

            SyncLogger.Info("Application Startup");
            SyncLogger.Info($"Render Tier {RenderCapability.Tier}");
            RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;

            // This check runs before the bootstrapper, so a second instance exits with code 1
            // without building anything.
            if (OtherInstanceIsRunning())
            {
                Shutdown(1);
                return;
            }

            ApplicationBootstrapper bootstrapper = new ApplicationBootstrapper();

            bootstrapper.Run();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            IsExiting = true;

            e.RequireNotNull(nameof(e));

            base.OnExit(e);

            // A second instance shuts down with code 1 and never owned the mutex, so only a zero
            // exit code releases it, since ReleaseMutex throws for a thread that does not own it.
            if (e.ApplicationExitCode == 0)
            {
                _singleInstanceMutex.ReleaseMutex();
            }

            // Disposal comes before LogManager.Shutdown, so the exit message below is still
            // logged.
            Dispose();

            SyncLogger.Info("Application Exit");
            LogManager.Shutdown();
        }

        private void RegisterExceptionHandling()
        {
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;
            DispatcherUnhandledException += OnDispatcherUnhandledException;
            TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
        }

        private bool OtherInstanceIsRunning()
        {
            _singleInstanceMutex = new Mutex(false, "ShadowQb");

            try
            {
                // The eight-second wait gives an instance that is just closing time to let go of
                // the mutex; a true result means this process now owns it.
                if (_singleInstanceMutex.WaitOne(TimeSpan.FromSeconds(8)))
                    return false;
            }
            catch (AbandonedMutexException)
            {
                // An instance that was killed left the mutex behind; the wait has acquired it.
                return false;
            }

            MessageBox.Show("Another instance of RalveVio is already running.");

            // Restore other running instance
            var currentProcess = Process.GetCurrentProcess();

            // Other instances are found by matching process name, with this process skipped, and
            // only the first match is brought to the front.
            foreach (var process in Process.GetProcessesByName(currentProcess.ProcessName))
            {
                if (process.Id != currentProcess.Id)
                {
                    WindowHelper.SetForeground(process.MainWindowHandle);

                    break;
                }
            }

            return true;
        }


        /// <summary>
        /// Each resource is disposed and then set to null, so a repeated Dispose call skips what is
        /// already gone.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_container != null)
                {
                    _container.Dispose();
                    _container = null;
                }

                var window = MainWindow as IDisposable;
                if (window != null)
                {
                    window.Dispose();
                    window = null;
                    MainWindow = null;
                }

                if (_singleInstanceMutex != null)
                {
                    _singleInstanceMutex.Dispose();
                    _singleInstanceMutex = null;
                }
            }
        }

        private void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            OnUnhandledException(e.ExceptionObject as Exception);
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs args)
        {
            // Marking the exception handled stops WPF from ending the process here, leaving the
            // shutdown to OnUnhandledException.
            args.Handled = true;

            OnUnhandledException(args.Exception);
        }

        private void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs args)
        {
            // SetObserved stops the task exception from being escalated, and Flatten merges nested
            // AggregateExceptions into one for the report.
            args.SetObserved();

            OnUnhandledException(args.Exception.Flatten());
        }

        private void OnUnhandledException(Exception e)
        {
            SyncLogger.Fatal(e);
            // The error report: the exception, with who was signed in to which company.
            var session = Service.ApplicationManager.CurrentUserSession?.MelvivexClientContext;
            new CrashReporter().Send(new CrashReport(Convert.ToString(e), Convert.ToString(session?.UserId), session?.UserName,
                Convert.ToString(session?.CompanyId), Convert.ToString(ApplicationId)));

            // CheckBeginInvokeOnUI runs the dialog directly when already on the UI thread and
            // queues it otherwise, since exceptions can arrive from background threads.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                  {
                                                      bool sendReportTask = new SendErrorReportWindow().ShowDialog().GetValueOrDefault();

                                                      if (sendReportTask)
                                                      {
                                                          // A true dialog result starts a new process from the
                                                          // application's own executable before this one shuts
                                                          // down.
                                                          Process.Start(ResourceAssembly.Location);
                                                      }

                                                      Shutdown();
                                                  });
        }
    }
}
