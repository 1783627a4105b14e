using System;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Castle.Windsor;
using DORSANO.Sync.Contracts;
using GalaSoft.MvvmLight.Threading;
using log4net;
using log4net.Config;
using Melvivex.Shadow.Core;
using Melvivex.Shadow.Views;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow
{
    /// <summary>
    /// The sync agent for accounting packages other than QuickBooks. The package is the
    /// "AccountingPackage" application setting (an <see cref="AccountingPackageType"/> name),
    /// Dynamics GP when it is not set.
    /// </summary>
    public sealed partial class App : ShadowApp, IDisposable
    {
        private const string AccountingPackageSetting = "AccountingPackage";

        private Mutex _singleInstanceMutex;
        private IWindsorContainer _container = new WindsorContainer();

        public App()
        {
            XmlConfigurator.Configure();
            DispatcherHelper.Initialize();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The package named by the setting; Dynamics GP when the setting is missing.
        /// </summary>
        public static AccountingPackageType ConfiguredPackage()
        {
            var setting = ConfigurationManager.AppSettings[AccountingPackageSetting];
            return string.IsNullOrEmpty(setting)
                ? AccountingPackageType.GP
                : (AccountingPackageType)Enum.Parse(typeof(AccountingPackageType), setting, true);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            RegisterExceptionHandling();

            Core.Diagnostics.SyncLogger.Info("Application Startup");

            if (OtherInstanceIsRunning())
            {
                Shutdown(1);
                return;
            }

            // The package must be known before the container is built: the adapter's installer
            // registers nothing for another package.
            ApplicationContext.Instance.Package = ConfiguredPackage();

            new ApplicationBootstrapper(_container).Run();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            IsExiting = true;

            e.RequireNotNull(nameof(e));

            base.OnExit(e);

            // Only the instance that acquired the mutex exits with code 0.
            if (e.ApplicationExitCode == 0)
            {
                _singleInstanceMutex.ReleaseMutex();
            }

            Dispose();

            Core.Diagnostics.SyncLogger.Info("Application Exit");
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
            _singleInstanceMutex = new Mutex(false, "Shadow");

            try
            {
                if (_singleInstanceMutex.WaitOne(TimeSpan.FromSeconds(8)))
                    return false;
            }
            catch (AbandonedMutexException)
            {
                // An instance that was killed left the mutex behind; the wait has acquired it.
                return false;
            }

            MessageBox.Show("Another instance of the Melvivex Sync Agent is already running.");
            return true;
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_container != null)
                {
                    _container.Dispose();
                    _container = null;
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
            // Marking it handled stops WPF from ending the process before the report dialog shows.
            args.Handled = true;

            OnUnhandledException(args.Exception);
        }

        private void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs args)
        {
            args.SetObserved();

            OnUnhandledException(args.Exception.Flatten());
        }

        private void OnUnhandledException(Exception e)
        {
            Core.Diagnostics.SyncLogger.Fatal(e);

            // The report dialog restarts the agent itself when the user asks for it.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                  {
                                                      var dialog = new SendErrorReportDialog();
                                                      ((ViewModels.SendErrorReportViewModel)dialog.DataContext).Error = e;
                                                      dialog.ShowDialog();
                                                      Shutdown();
                                                  });
        }
    }
}
