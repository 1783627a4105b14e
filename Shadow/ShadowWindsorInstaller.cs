/*
 * Registers the application's components in the Windsor container, combining convention scans over
 * the assemblies in the "." directory with explicit registrations. Property injection is switched
 * off first, so components receive dependencies only through their constructors. The typed factory
 * facility is added before the AsFactory registrations that need it. Registrations that name no
 * lifestyle take Windsor's default, singleton, while the managers and import-email services are
 * transient. Installers found in other DLLs are only registered here, not run; the bootstrapper
 * resolves and installs them afterwards.
 */
using System.Linq;
using System.Windows;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.ModelBuilder.Inspectors;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using Melvivex.Services;
using Melvivex.Shadow.Adapter.Shared;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Managers;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Adapter.Shared.Services.ImportEmails;
using Melvivex.Shadow.Adapter.Shared.SharedResources;
using Melvivex.Shadow.Adapter.Shared.SqlService;
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Repository;
using Melvivex.Shadow.Core.Shadow.Resources;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Shadow.Services.ImportEmails;
using Melvivex.Shadow.Logging;
using Melvivex.Shadow.OAuth;
using Melvivex.Shadow.Service;
using Melvivex.Shadow.SyncExtension;
using Melvivex.Shadow.ViewModels;
using Melvivex.Shadow.Views;
using RalveVio.Core.Log;
using RalveVio.Core.Telemetry;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow
{
    public class ShadowWindsorInstaller : ComponentInstaller
    {
        protected override void Execute()
        {
            var container = Container;
            var kernel = container.Kernel;

            // SingleOrDefault throws if more than one properties inspector is present; if there is
            // none, the removal is skipped.
            var propertiesContributor = kernel.ComponentModelBuilder.Contributors.OfType<PropertiesDependenciesModelInspector>().SingleOrDefault();

            if (propertiesContributor != null)
            {
                kernel.ComponentModelBuilder.RemoveContributor(propertiesContributor);
            }

            // This must come before the AsFactory registrations below, which depend on the
            // facility.
            kernel.AddFacility<TypedFactoryFacility>();

            Singleton<IPaymentBatchSelectionContext, PaymentBatchSelectionContext>();
            
            // Windsor generates the factory implementation, and NameSelector picks the component
            // name for each call. NameSelector is itself registered as a singleton further down,
            // and the next two factories work the same way with their own selectors.
            container.Register(Component.For<ISyncAdapterFactory>().AsFactory(x => x.SelectedWith<NameSelector>()).LifestyleSingleton());
            container.Register(Component.For<ISyncAgentVersionCheckerFactory>().AsFactory(x => x.SelectedWith<VersionCheckerNameSelector>()).LifestyleSingleton());
            container.Register(Component.For<IProductVersionExtractorFactory>().AsFactory(x => x.SelectedWith<ProductVersionExtractorNameSelector>()).LifestyleSingleton());

            // No file mask is given here, unlike the DLL-only filter used later for installers.
            var assemblyFilter = Classes.FromAssemblyInDirectory(new AssemblyFilter("."));

            // Default interfaces are those whose names match the class name; for example, a class
            // ApplicationCloser is served as IApplicationCloser.
            container.Register(Classes.FromThisAssembly().InSameNamespaceAs<ApplicationCloser>().WithServiceDefaultInterfaces());
            // Windows are transient, so each Resolve<MainWindow> creates a new window.
            container.Register(Types.FromThisAssembly().BasedOn<Window>().LifestyleTransient());
            // Every view model is a singleton resolvable by interface and by its own type; the two
            // excluded types are transient, so each request waits on a new answer of the user's.
            container.Register(assemblyFilter.BasedOn<IViewModel>().Unless(x => typeof(IDboAccessRequestViewModel).IsAssignableFrom(x)).Unless(x => typeof(IBackupERPDbViewModel).IsAssignableFrom(x)).WithServiceDefaultInterfaces().WithServiceSelf().LifestyleSingleton());
            // This filter is the exact complement of the one above, so each view model type falls
            // into exactly one of the two registrations.
            container.Register(assemblyFilter.BasedOn<IViewModel>().If(x => typeof(IDboAccessRequestViewModel).IsAssignableFrom(x) || typeof(IBackupERPDbViewModel).IsAssignableFrom(x)).WithServiceDefaultInterfaces().WithServiceSelf().LifestyleTransient());

            // This typed factory uses Windsor's default component selection, with no custom
            // selector.
            container.Register(Component.For<IAgentDownloaderFactory>().AsFactory());
            // SqlVPDatabaseService is left out of this namespace scan, and FileReader, registered transient below.
            container.Register(assemblyFilter.InSameNamespaceAs<ILogOnResponseCodeQueryExecuter>().Unless(x => x == typeof(SqlVPDatabaseService) || x == typeof(FileReader)).WithServiceDefaultInterfaces());

            // The static default messenger is served for IMessenger, so constructor-injected
            // messengers and code calling Messenger.Default exchange messages on the same
            // instance.
            container.Register(Component.For<IMessenger>().Instance(Messenger.Default).LifestyleSingleton());

            Singleton<NameSelector, NameSelector>();
            Singleton<VersionCheckerNameSelector, VersionCheckerNameSelector>();
            Singleton<ProductVersionExtractorNameSelector, ProductVersionExtractorNameSelector>();

            Singleton<ISharedStringResources, SharedStringResources>();

            // Only *.dll files are scanned for installers.
            var sharedAssemblyFilter = Classes.FromAssemblyInDirectory(new AssemblyFilter(".", "*.dll"));

            // The two installers the bootstrapper installs directly are excluded, because the
            // second install pass would otherwise run them again and register their components
            // twice. WithServiceBase exposes each remaining installer as IWindsorInstaller, which
            // is what ResolveAll<IWindsorInstaller> looks up.
            container.Register(sharedAssemblyFilter.BasedOn<IWindsorInstaller>().Unless(x => x == typeof(ShadowWindsorInstaller) || x == typeof(CoreWindsorInstaller)).WithServiceBase());

            // Transient means each resolution yields a new manager; for example,
            // SyncAgentWorkflowManager gets a fresh IVPDbManager after each log-on.
            Transient<IDboAccessManager, DboAccessManager>();
            Transient<IVPDbObjectsUpgradeManager, VPDbObjectsUpgradeManager>();
            Transient<IVPDbElevatedCreatorManager, VPDbElevatedCreatorManager>();
            Transient<IVPDbCreatorManager, VPDbCreatorManager>();
            Transient<IVPDbCreateSequenceManager, VPDbCreateSequenceManager>();

            Transient<IVPSchemaVersionValidator, VPSchemaVersionValidator>();
            Transient<ILogOnManager, LogOnManager>();
            Transient<IErpLogOnManager, ErpLogOnManager>();
            Transient<IVersionManager, VersionManager>();

            Transient<IVPSchemaAccessManager, VPSchemaAccessManager>();
            Transient<IVPDbObjectsInitializerManager, VPDbObjectsInitializerManager>();
            Transient<IVPDbObjectsVersionManager, VPDbObjectsVersionManager>();

            Transient<IImportEmailsIntoErpService, ImportEmailsIntoErp>();
            Transient<IImportEmailCsvParser, CsvParser>();
            Transient<IEmailDeduplicator, EmailDeduplicator>();
            Transient<IEmailResultLogger, EmailResultLogger>();
            // FileReader is excluded from the namespace scan above, so this transient registration
            // is its only one.
            Transient<IFileReader, FileReader>();

            Transient<IVPSchemaGrantorManager, VpDbGrantorManager>();
            Transient<IVPDbInstallManager, VPDbInstallManager>();
            Transient<IVPDbManager, VPDbManager>();

            // From here to the SQL batch splitter no lifestyle is given, so these components take
            // Windsor's default singleton. As a result, SyncAgentWorkflowManager is created once
            // and sets up its messenger subscriptions only once.
            container.Register(Component.For<ISharedViewModelFactory>().ImplementedBy<SharedViewModelFactory>());
            container.Register(Component.For<IERPStartupManager>().ImplementedBy<ERPStartupManager>());
            container.Register(Component.For<IERPInitializationManager>().ImplementedBy<ERPInitializationManager>());
            container.Register(Component.For<ISyncWorkflowManager>().ImplementedBy<SyncWorkflowManager>());
            // Registered by concrete type because the bootstrapper resolves it by that type
            // through the service locator.
            container.Register(Component.For<SyncAgentWorkflowManager>().ImplementedBy<SyncAgentWorkflowManager>());

            container.Register(Component.For<ISharedSqlQueryProvider>().ImplementedBy<SharedSqlQueryProvider>());

            container.Register(Component.For<ISqlBatchSplitter>().ImplementedBy<SqlBatchSplitter>());

            container.Register(Component.For<ILogManager>().ImplementedBy<LogManager>().LifestyleSingleton());
            container.Register(Component.For<ITelemetryLogManager>().ImplementedBy<TelemetryLogManager>().LifestyleSingleton());
            container.Register(Component.For<IClientIdentifyingInfo>().ImplementedBy<ApplicationIdentifyingInfo>().LifestyleSingleton());
            // A single VpLogOnManager instance answers for both IVpLogOnManager and IVpSession.
            container.Register(Component.For<IVpLogOnManager, IVpSession>().ImplementedBy<VpLogOnManager>().LifestyleSingleton());

            // These are registered by concrete type only, so they must be requested by class
            // rather than by interface.
            container.Register(Component.For<CoreTelemetryPublisher>().LifestyleSingleton());
            container.Register(Component.For<SharedTelemetryPublisher>().LifestyleSingleton());

            container.Register(Component.For<CoreExceptionInformationProvider>().LifestyleSingleton());
            container.Register(Component.For<SharedExceptionInformationProvider>().LifestyleSingleton());

            container.Register(Component.For<ITelemetryContextProvider>().ImplementedBy<TelemetryContextProvider>().LifestyleSingleton());
        }
    }
}
