/*
 * Registers the Dynamics GP adapter's services in the Castle Windsor container, and registers
 * nothing when the running package is not GP. Lifestyles are chosen per registration: polling and
 * preview services, settings, connection context, version tools and telemetry are shared
 * instances, while most request, response and data-access services are per resolve. Whole families
 * such as parsers, validators, importers, processors and interceptors are found by scanning this
 * assembly, so a new implementation is picked up without editing this list. Several components
 * answer more than one interface, so a shared instance is seen the same way through each of them.
 */
using System;
using Castle.Core;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using FluentValidation;
using DORSANO.Sync.Contracts;
using Melvivex.ContextData;
using Melvivex.Services;
using RalveVio.Core.Utility.Csv;
using Melvivex.Shadow.Adapter.Shared.Managers;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Adapter.Shared.Services.Polling;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Handlers;
using Melvivex.Shadow.Dynamics.Handlers.RequestGenerators;
using Melvivex.Shadow.Dynamics.Handlers.ResponseHandlers;
using Melvivex.Shadow.Dynamics.Importers;
using Melvivex.Shadow.Dynamics.Interceptors;
using Melvivex.Shadow.Dynamics.Mapper;
using Melvivex.Shadow.Dynamics.Parsers;
using Melvivex.Shadow.Dynamics.PollingService;
using Melvivex.Shadow.Dynamics.Processors;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.SyncAdapters;
using Melvivex.Shadow.Dynamics.Utilities;
using Melvivex.Shadow.Dynamics.Validator;
using Melvivex.Logging;
using Melvivex.Shadow.Core.Shadow;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Repository;
using Melvivex.Shadow.Core.Shadow.Resources;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Shadow.Services.Polling;
using Melvivex.Shadow.Core.Shadow.Services.ImportEmails;
using Melvivex.Shadow.ViewModels;
using ISyncRequestFinder = Melvivex.Shadow.Dynamics.SyncAdapters.ISyncRequestFinder;
using ISyncRequestProvider = Melvivex.Shadow.Dynamics.SyncAdapters.ISyncRequestProvider;
using ISyncRunner = Melvivex.Shadow.Dynamics.SyncAdapters.ISyncRunner;
using SyncRequestFinder = Melvivex.Shadow.Dynamics.SyncAdapters.SyncRequestFinder;
using SyncRequestProvider = Melvivex.Shadow.Dynamics.SyncAdapters.SyncRequestProvider;
using SyncRunner = Melvivex.Shadow.Dynamics.SyncAdapters.SyncRunner;
using Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess;

namespace Melvivex.Shadow.Dynamics
{
    public class GPWindsorInstaller : ComponentInstaller
    {
        protected override void Execute()
        {
            // Guard on the global application context: for any package other than GP the method
            // returns before a single registration, so GP services never enter a container built
            // for another package.
            if (ApplicationContext.Instance.Package != AccountingPackageType.GP)
                // ReSharper disable once RedundantJumpStatement
                return;

            Transient(typeof(IFileSystemWrapper), typeof(FileSystemWrapper));

            // One SqlGPRepository registration serves four interfaces. All four share the
            // lifestyle given here, which is Windsor's default because none is set.
            Container.Register(
                Component.For(typeof(IERPRepository), typeof(ISqlGPRepository), typeof(IAccountingPackagePollingService), typeof(IEntityEmailService))
                    .ImplementedBy<SqlGPRepository>());
            Transient(typeof(IDynamicsGPRepository), typeof(DynamicsGpRepository));
            // Mappers are scanned from this assembly and exposed under their IMapper<,> base
            // service; with no lifestyle set they get Windsor's default, singleton, so one mapper
            // instance is shared by every resolver.
            Container.Register(Types.FromThisAssembly().BasedOn(typeof(IMapper<,>)).WithServiceBase());
            AllImplementations(typeof(IParser<>));
            // The FluentValidation AbstractValidator subclasses in the Validator namespace
            // implement IValidator<T>, so this scan registers each of them under all its
            // interfaces.
            AllImplementations(typeof(IValidator<>));

            Transient(typeof(ICsvExport), typeof(CsvExport));
            Transient(typeof(IQueryVendorsByBatchService), typeof(QueryVendorsByBatchService));
            Transient(typeof(IQueryPayablesByBatchService), typeof(QueryPayablesByBatchService));
            Transient(typeof(IGPSetupHelper), typeof(GPSetupHelper));
            Transient(typeof(Validator.IValidationContext), typeof(ValidationContext));
            Transient(typeof(IValidatorFactory), typeof(ValidatorFactory));
            Transient(typeof(ISyncRunner), typeof(SyncRunner));
            Transient(typeof(ISyncRequestProvider), typeof(SyncRequestProvider));
            Transient(typeof(ISyncRequestStatusUpdater), typeof(SyncRequestStatusUpdater));
            Transient(typeof(IBulkResponseHandler), typeof(BulkResponseHandler));
            Transient(typeof(ISyncRequestFinder), typeof(SyncRequestFinder));
            Transient(typeof(IBulkResponseParser), typeof(BulkResponseParser));
            Transient(typeof(ISyncAgentRetryChecker), typeof(SyncAgentRetryChecker));
            Transient(typeof(IPaymentClient), typeof(PaymentClient));
            Transient(typeof(IPayablesClient), typeof(PayablesClient));
            Transient(typeof(IPaymentReceiptClient), typeof(PaymentReceiptClient));
            Transient(typeof(IGPSessionFactory), typeof(GPSessionFactory));
            Transient(typeof(ISqlConnectionWorker), typeof(SqlConnectionWorker));
            Transient(typeof(IPaymentBatchViewModelProvider), typeof(PaymentBatchViewModelProvider));

            // These five use the Singleton helper instead of Transient, unlike the services above.
            Singleton<IRecordsToSyncCountPollingService, RecordsToSyncCountPollingService>();
            Singleton<IPaymentsSyncPreviewPollingService, PaymentsSyncPreviewPollingService>();
            Singleton<IReceivablesSyncPreviewPollingService, ReceivablesSyncPreviewPollingService>();
            Singleton<IPayablesSyncPreviewPollingService, PayablesSyncPreviewPollingService>();
            Singleton<IImportPayablesIntoErpService, ImportPayablesIntoGpService>();
          
            // Each scan picks up every class in this assembly based on the given type, so a new
            // importer, processor, request generator or response handler needs no change here.
            AllImplementations(typeof(IPayloadImporter<,>));
            AllImplementations(typeof(IPayloadProcessor<>));
            AllImplementations(typeof(ISyncRequestGenerator));
            AllImplementations(typeof(ISyncResponseHandler));

            // Registering the assembly's interceptors lets the InterceptorReference.ForType
            // entries on the GP sync adapter below resolve to container components.
            AllImplementations(typeof(IInterceptor));
            AllImplementations(typeof(IErpPayableProvider));

            AllImplementations(typeof(IERPViewModelFactory));
            AllImplementations(typeof(IERPQuickStartGuideUriService));

            //Register all implementations of IErpAdapterModule in the adapter. This will cause the gp adapter to autoload the GpAdapterModule.
            AllImplementations(typeof(IErpAdapterModule));
            // The setup, schema, database-object and string-resource types below are scanned the
            // same way and exposed under every interface they implement.
            AllImplementations(typeof(IERPSetupLogOnManager));
            AllImplementations(typeof(IDboAccessValidator));
            AllImplementations(typeof(IVPDbObjectsUpgradeManager));
            AllImplementations(typeof(IVPSchemaGrantor));
            AllImplementations(typeof(IVPSchemaVersionValidator));
            AllImplementations(typeof(IERPStringResources));
            AllImplementations(typeof(IERPSqlQueryProvider));
            AllImplementations(typeof(IVPSqlRepository));
            AllImplementations(typeof(IErpEmailDensityService));

            // One transient component answers three interfaces; each resolve, even through the
            // same interface, creates a new GpVpDatabaseService.
            Container.Register(
                Component.For(typeof(IVPDatabaseService), typeof(IVPDbDetector), typeof(IVPSchemaOwnerValidator))
                    .ImplementedBy<GpVpDatabaseService>().LifestyleTransient());

            // Singleton registered for both the GP-specific and the general connection-context
            // interface, so code holding either one sees the same instance and the same connection
            // settings.
            Container.Register(Component.For(typeof (IGPConnectionContextData), typeof (IERPConnectionContextData))
                                        .ImplementedBy<GPConnectionContextData>().LifestyleSingleton());

            // Named "GP" after the package so it can be resolved by name. The five interceptors
            // form one group that .Last places at the end of the interceptor chain, in the listed
            // order, and SyncInterceptorSelector is asked for each intercepted method which of
            // them run. Transient, so each resolve gives a fresh proxy.
            Container.Register(Component.For<ISyncAdapter>().Named(AccountingPackageType.GP.ToString())
                                        .ImplementedBy<GPSyncAdapter>().Interceptors(
                                                InterceptorReference.ForType<CheckVersionsInSyncDbInterceptor>(),
                                                InterceptorReference.ForType<CheckFeeVendorInterceptor>(),
                                                InterceptorReference.ForType<CheckDiscountAccountsInterceptor>(),
                                                InterceptorReference.ForType<GPPostingStatusInterceptor>(),
                                                InterceptorReference.ForType<CheckSyncTypeChangedInterceptor>()).Last.
                                        LifestyleTransient().SelectInterceptorsWith(new SyncInterceptorSelector()));
                                        

            // The name combines the package type with a suffix, for example
            // "GPProductVersionExtractor". Lookups by name must build the same string.
            Container.Register(Component.For<IProductVersionExtractor>()
                                        .Named(AccountingPackageType.GP + "ProductVersionExtractor")
                                        .ImplementedBy<GPProductVersionExtractor>().LifestyleSingleton());

            // Named "GPVersionChecker" by the same package-plus-suffix pattern; the implementation
            // is the interactive checker, shared as one instance.
            Container.Register(Component.For<ISyncAgentVersionChecker>()
                                        .Named(AccountingPackageType.GP + "VersionChecker")
                                        .ImplementedBy<InteractiveSyncAgentVersionChecker>().LifestyleSingleton());

            //from ERPdomain

            Container.Register(Component.For<IErpDomainBaseRepository>()
                                        .ImplementedBy<ErpDomainBaseRepository>()
                                        .LifestyleTransient());
            // Every WPF Window subclass in this assembly is registered under its own type as
            // transient, so each resolve returns a new window; a closed Window cannot be shown
            // again.
            Container.Register(Types.FromThisAssembly()
                                        .BasedOn<System.Windows.Window>()
                                        .LifestyleTransient());
            // One singleton reachable as IErpSettingsContext, IGPSettingsContext or the concrete
            // GPSettingsContext, so settings changed through one are seen through the others.
            Container.Register(Component.For<IErpSettingsContext, GPSettingsContext, IGPSettingsContext>()
                                        .ImplementedBy<GPSettingsContext>()
                                        .LifestyleSingleton());
            // Exposed as the concrete class, its DbSyncAgentVersionManager base and the interface,
            // so a consumer asking for the base type still gets the GP version, a new one per
            // resolve.
            Container.Register(Component.For<GpDbSyncAgentVersionManager, DbSyncAgentVersionManager, IDbSyncAgentVersionManager>()
                .ImplementedBy<GpDbSyncAgentVersionManager>().LifestyleTransient());
            
            Container.Register(
                       Component.For<ISyncFilterSettingsService>().ImplementedBy<GpSyncFilterSettingsService>()
                           .LifestyleTransient());
           
            Container.Register(
                       Component.For<ISyncAgentVersionHistoryService>().ImplementedBy<GpSyncAgentVersionHistoryService>()
                           .LifestyleTransient());

            Container.Register(
                      Component.For<IEditEmailResultMessageConverter>().ImplementedBy<Adapter.DynamicsGP.Services.GpEditEmailResultMessageConverter>()
                          .LifestyleTransient());

            Container.Register(
                       Component.For<ITradingPartnerFilterSettingsService>().ImplementedBy<TradingPartnerFilterSettingsService>()
                           .LifestyleTransient());
            Container.Register(Component.For<IGpSyncService>()
                                       .ImplementedBy<GpSyncService>()
                                       .LifestyleTransient());
            // Concrete classes registered under their own type only, so consumers must ask for
            // GpTelemetryPublisher and GpExceptionInformationProvider directly; each is one shared
            // instance.
            Container.Register(Component.For<GpTelemetryPublisher>()
                                    .LifestyleSingleton());
            Container.Register(Component.For<GpExceptionInformationProvider>()
                                        .LifestyleSingleton());
        }

        /// <summary>
        /// Takes a plain or open generic type such as IPayloadImporter&lt;,&gt; and registers each
        /// matching class in this assembly as transient under every interface it implements, so one
        /// class can be resolved through several services.
        /// </summary>
        private void AllImplementations(Type type)
        {
            Container.Register(Classes.FromThisAssembly().BasedOn(type).WithServiceAllInterfaces().LifestyleTransient());
        }
    }
}
