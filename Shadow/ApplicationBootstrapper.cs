/*
 * Starts the WPF application in a fixed order: Run subscribes to ApplicationLoaded, builds the
 * container, loads user settings, resolves the main window as the shell, initializes the modules
 * and finally starts the shell. ApplicationBootstrapper fills in these steps with Windsor. It
 * wraps the container in a service locator and publishes that locator globally. It then installs
 * the two local installers, followed by every installer they register. The global locator is used
 * later by the base class: when ApplicationLoaded arrives on the default messenger, it resolves
 * SyncAgentWorkflowManager and runs it without a company switch.
 */
using System.Windows;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using CommonServiceLocator;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Service;
using RalveVio.Core.Log;
using RalveVio.Core.Telemetry;
using RalveVio.Core.VpAuth;
using Melvivex.Services;
using Melvivex.Shadow.OAuth;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Adapter.Shared;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders;
using Melvivex.Shadow.Core.Shadow.Resources;
using Melvivex.Shadow.Core.Shadow;
using Melvivex.Shadow.Adapter.Shared.SharedResources;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Adapter.Shared.Managers;
using Melvivex.Shadow.Adapter.Shared.Services.ImportEmails;
using Melvivex.Shadow.Core.Shadow.Services.ImportEmails;
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using Melvivex.Shadow.ViewModels;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Repository;
using Melvivex.Shadow.Adapter.Shared.SqlService;
using Melvivex.Shadow.Views;
using Melvivex.Shadow.Logging;
using ITelemetrySender = Melvivex.Shadow.Core.Shadow.Logging.TelemetrySending.ITelemetrySender;

namespace Melvivex.Shadow
{
    public class ApplicationBootstrapper : BootstrapperBase
    {
        private readonly IWindsorContainer _container;
        private IServiceLocator _sl;

        public ApplicationBootstrapper(IWindsorContainer container)
        {
            _container = container;
        }

        protected override void InitializeSettings()
        {
            UserSettings.Initialize();
        }

        protected override void InitializeContainer()
        {
            _sl = new WindsorServiceLocator(_container);
            // From here on ServiceLocator.Current returns this locator, and the base class's
            // Loaded handler depends on that.
            ServiceLocator.SetLocatorProvider(() => _sl);

            // Registered as an instance so that components taking IServiceLocator as a constructor
            // dependency get this same locator.
            _container.Register(Component.For<IServiceLocator>().Instance(_sl));
            _container.Install(new ShadowWindsorInstaller(), new CoreWindsorInstaller());
            // ShadowWindsorInstaller registers the installers found in the directory's DLLs under
            // IWindsorInstaller, and this second pass installs them. It therefore has to run after
            // the line above.
            _container.Install(_container.ResolveAll<IWindsorInstaller>());
        }

        protected override IShell LoadShell()
        {
            // The static context is assigned before the window is resolved, so any code that reads
            // it while the window is being built finds it set.
            MelvivexContext.Instance = _container.Resolve<IMelvivexContext>();
            var shell = _container.Resolve<MainWindow>();
            Log.Debug("Shell Loaded");

            return shell;
        }

        protected override void LoadModules()
        {
            // The telemetry sender passes what the program publishes on the messenger to the telemetry log; it is
            // started first, so that what the modules report reaches it.
            _container.Resolve<ITelemetrySender>();

            foreach (var module in _sl.GetAllInstances<ISharedModule>())
            {
                Log.DebugFormat("Initializing Module {0}", module.GetType().Name);
                module.Initialize();
            }

            // The ERP adapter module is initialized only after every shared module.
            _container.Resolve<IErpAdapterModule>().Initialize();
        }
    }

    public abstract class BootstrapperBase
    {
        private readonly ILog _log;
        private IShell _shell;

        protected ILog Log
        {
            get { return _log; }
        }

        protected BootstrapperBase()
        {
            // The logger is named after the runtime type, so the subclass's log lines appear under
            // ApplicationBootstrapper rather than the base class.
            _log = log4net.LogManager.GetLogger(GetType());
        }

        public void Run()
        {
            Log.Debug("Running Bootstrapper");
            // Subscribed before any other step, so an ApplicationLoaded sent during container
            // setup, module initialization or shell start is still received.
            Messenger.Default.Register<ApplicationLoaded>(this, Loaded);

            InitializeContainer();
            InitializeSettings();

            _shell = LoadShell();
            // If the shell is not a Window, the cast yields null and
            // Application.Current.MainWindow is left null.
            Application.Current.MainWindow = _shell as Window;

            Log.Debug("Loading Modules");
            LoadModules();

            Log.Debug("Start Shell");
            _shell.StartApplication();
        }


        protected virtual void InitializeContainer()
        {
        }
        protected virtual void InitializeSettings()
        {
        }

        protected abstract IShell LoadShell();

        protected virtual void LoadModules()
        {
        }

        private static void Loaded(ApplicationLoaded obj)
        {
            // Passing false means no company switch, so the workflow goes straight to log-on
            // without resetting the sync agent.
            ServiceLocator.Current.GetInstance<SyncAgentWorkflowManager>().Execute(false);
        }
    }
}
