/*
 * Composes the whole application in a Windsor container and then brings up its main window. Run
 * sets the transport protocol, loads user settings, builds the container through
 * InitializeContainer, registers MainWindow as a singleton, and then resolves and shows that
 * window. InitializeContainer fills the container in stages. It adds a few core components, runs
 * six explicit installers, and registers one long chain of components. It then runs every
 * installer resolvable from the container, adds a short block of separate registrations, and ends
 * with the static module registration methods. The _container field is the only state the members
 * share: InitializeContainer sets it once, Run reads it, and the explicit Dispose path disposes
 * it.
 */
using System;
using System.Windows;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.AppUpdate;
using Melvivex.Shadow.Client.Bills;
using Melvivex.Shadow.Client.GeneralSettings;
using Melvivex.Shadow.Client.GeneralSettings.AutoSyncSelection;
using Melvivex.Shadow.Client.GeneralSettings.Controllers;
using Melvivex.Shadow.Client.GeneralSettings.DateRangeSelection;
using Melvivex.Shadow.Client.GeneralSettings.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.Activities;
using Melvivex.Shadow.Client.Integration.Authorization;
using Melvivex.Shadow.Client.Integration.Configuration;
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Invoices;
using Melvivex.Shadow.Client.Payments;
using Melvivex.Shadow.Client.RestoreLinks;
using Melvivex.Shadow.Client.RestoreLinks.Domain;
using Melvivex.Shadow.Client.QbSettings;
using Melvivex.Shadow.Client.VpAuth;
using Melvivex.Shadow.Configuration;
using Melvivex.Shadow.Core.Diagnostics;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.DataAccess.Qb.Services;
using Melvivex.Shadow.DataAccess.Qb.Services.PaymentsIntoQuickBooks;
using Melvivex.Shadow.DataAccess.Vp;
using Melvivex.Shadow.DataAccess.Vp.Services;
using Melvivex.Shadow.Domain;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Strategies;
using Melvivex.Shadow.Domain.Vp.Services;
using Melvivex.Shadow.Factories;
using Melvivex.Shadow.Service;
using Melvivex.Shadow.ViewModels;
using Melvivex.Shadow.Views;
using Castle.Facilities.TypedFactory;
using Melvivex.Shadow.Client.FilterEntities.Controllers;
using Melvivex.Shadow.Client.FilterEntities.ViewModels;
using Melvivex.ShadowClient.Client.AppUpdate;
using RalveVio.Core;
using RalveVio.Core.Log;
using RalveVio.Core.Telemetry;
using RalveVio.Core.Utility;
using RalveVio.Core.Utility.Csv;
using RalveVio.Core.VpAuth;
using ILogManager = RalveVio.Core.Log.ILogManager;

namespace Melvivex.Shadow.Composition
{
    /// <summary>
    /// Builds the Windsor container for the whole application and shows the main window from it.
    /// One instance owns one container; Dispose disposes that container.
    /// </summary>
    public class ApplicationBootstrapper : IDisposable
    {
        /// <summary>
        /// Set only in the constructor. Its one use in this class is the Info message written when
        /// InitializeContainer is called a second time.
        /// </summary>
        private readonly log4net.ILog _log;
        /// <summary>
        /// Stays null until InitializeContainer runs. The null check there is what stops a second
        /// container from being built.
        /// </summary>
        private IWindsorContainer _container;

        /// <summary>
        /// Construction builds no container and registers nothing. _container stays null until Run
        /// or InitializeContainer is called, so disposing a bootstrapper that never ran has no
        /// container to release.
        /// </summary>
        public ApplicationBootstrapper()
        {
            // This logger comes from its own LogManager instance, not from the ILogManager
            // singleton registered below, because the container does not exist yet.
            _log = new LogManager().GetLogger(this.GetType());
        }

        /// <summary>
        /// Order matters here. The transport setting and user settings come before any component is
        /// created, and the container must be complete before MainWindow is resolved.
        /// Application.Current must already exist, or the MainWindow lines throw a
        /// NullReferenceException.
        /// </summary>
        public void Run()
        {
            // Runs before user settings load and before the container exists, so whatever it sets
            // is already in place when any component is constructed, including those built while
            // resolving MainWindow.
            TransportProtocolSetter.Set();

            // Settings are loaded before the container is built. Several settings interfaces
            // registered below call UserSettings.Initialize() again each time they are resolved.
            UserSettings.Initialize();
            // Run ignores the return value and reads _container afterwards. This works because
            // InitializeContainer stores the container in that field and returns the same
            // instance.
            InitializeContainer();
            // MainWindow is registered here rather than in InitializeContainer, so a caller that
            // only calls InitializeContainer gets a container without MainWindow. This
            // registration has to come before the Resolve below.
            _container.Register(Component.For<MainWindow>().LifestyleSingleton());

            // MainWindow is registered as a singleton, so this always returns the same window.
            // Resolving it builds its whole dependency graph, so a missing or broken registration
            // fails here at startup.
            var mainWindow = _container.Resolve<MainWindow>();
            // WPF treats Application.MainWindow as the window whose closing ends the app when
            // ShutdownMode is OnMainWindowClose.
            Application.Current.MainWindow = mainWindow;
            // Application.Current.MainWindow now refers to the mainWindow assigned above, so Show
            // acts on the window the container built. Show returns at once and does not wait for
            // the window to close.
            Application.Current.MainWindow.Show();
            // Activate tries to bring the window to the foreground and give it focus. It comes
            // after Show, once the window is on screen.
            Application.Current.MainWindow.Activate();
        }

        /// <summary>
        /// Builds the container without resolving MainWindow, and returns it.
        /// </summary>
        public IWindsorContainer InitializeContainer()
        {
            // Makes a repeated call a no-op. A second pass would register every component again,
            // and Windsor throws on a duplicate component name.
            if (this._container != null)
            {
                // The early return leaves every earlier registration untouched, including a
                // MainWindow registration made by a previous Run.
                _log.Info("Skipping Container initialization because it has already been initialized");
                // Every call returns the same instance, so Run and any other caller that goes
                // through this method work against one container.
                return _container;
            }

            // The field is assigned before anything is registered, so it is already non-null if a
            // registration below throws. A later call then skips building and returns this partly
            // filled container.
            this._container = new WindsorContainer();

            // Lets components take IWindsorContainer as a dependency. The factory always hands
            // back this same container.
            _container.Register(Component.For<IWindsorContainer>().UsingFactoryMethod(() => _container).LifestyleSingleton());
            // Singleton: Windsor creates one MainWindowRegions on first resolve and gives it to
            // every component that asks for IMainWindowRegions until the container is disposed.
            _container.Register(Component.For<IMainWindowRegions>().ImplementedBy<MainWindowRegions>().LifestyleSingleton());
            // Wraps the static Messenger.Default. Code that uses Messenger.Default directly and
            // code that takes IMessenger therefore share one message bus.
            _container.Register(Component.For<IMessenger>().UsingFactoryMethod(() => Messenger.Default).LifestyleSingleton());
            // Transient: every resolve of MainViewModel builds a new instance with its own freshly
            // resolved dependencies.
            _container.Register(Component.For<MainViewModel>().LifestyleTransient());
            // Registered as a concrete class with no separate service interface. Its constructor
            // takes IWindsorContainer, which the factory registration above supplies, so every
            // locator wraps this same container. Because the lifestyle is transient, each resolve
            // creates a new locator object.
            _container.Register(Component.For<WindsorServiceLocator>().LifestyleTransient());

            // Installers run before the large block below. Windsor makes the first registration of
            // a service its default, so anything these installers register wins over a later
            // registration of the same service.
            _container.Install(new KernelInstaller());
            // Each Install call runs that installer's registrations immediately, in the order
            // written. The first-wins rule therefore also holds among these six: a service
            // registered by KernelInstaller stays the default over the same service registered by
            // a later installer.
            _container.Install(new InfrastructureInstaller());
            _container.Install(new VpClientWindsorInstaller());
            _container.Install(new ModuleInstaller());
            _container.Install(new DiagnosticsInstaller());
            _container.Install(new AutomapperInstaller());

            // Registration order here does not have to follow dependency order. Windsor wires a
            // component's dependencies when it is resolved, so a component may be registered
            // before the services it needs. Order matters only when the same service is registered
            // more than once.
            _container.Register(Component.For<IMelvivexPaymentHistoryPersister>().ImplementedBy<MelvivexPaymentHistoryPersister>().LifestyleTransient());
            // Register returns the container, so each chained call adds to the same container in
            // written order. IUserSettings has no lifestyle call, so it gets Windsor's default
            // singleton and its UserSettings.Initialize factory runs only on first resolve. The
            // five settings interfaces marked transient call it on every resolve. A component
            // listing two services, such as IWorkflowManager with ITimestampService, answers both
            // from one registration. UserSession, IQbDataContext and IQbSession read
            // ApplicationManager.CurrentUserSession when resolved, and one instance is shared per
            // nearest HubController in the graph.
            _container.Register(Component.For<SyncActivityViewModelFactory>().LifestyleTransient())
                .Register(Component.For<BillPaymentFinder>().LifestyleTransient())
                .Register(Component.For<IAutoSyncResultsViewModelFactory>().ImplementedBy<AutoSyncResultsViewModelFactory>().LifestyleTransient())
                .Register(Component.For<IAutoSyncResultsViewModel>().ImplementedBy<AutoSyncResultsViewModel>().LifestyleTransient())
                .Register(Component.For<CheckPaymentFinder>().LifestyleTransient())
                .Register(Component.For<IFilterController, FilterController>().ImplementedBy<FilterController>().LifestyleTransient())
                .Register(Component.For<ITradingPartnerExclusionService>().ImplementedBy<TradingPartnerExclusionService>().LifestyleTransient())
                .Register(Component.For<IDocumentExclusionService>().ImplementedBy<DocumentExclusionService>().LifestyleTransient())
                .Register(Component.For<ICustomerSelectionViewModelFactory>().ImplementedBy<CustomerSelectionViewModelFactory>().LifestyleTransient())
                .Register(Component.For<IVendorSelectionViewModelFactory>().ImplementedBy<VendorSelectionViewModelFactory>().LifestyleTransient())
                .Register(Component.For<IMelvivexPaymentSender>().ImplementedBy<MelvivexPaymentSender>().LifestyleTransient())
                .Register(Component.For<IQuickBooksInvoiceProvider>().ImplementedBy<QuickBooksInvoiceProvider>().LifestyleTransient())
                .Register(Component.For<ISavedSelectionService>().ImplementedBy<SavedSelectionService>().LifestyleTransient())
                .Register(Component.For<IPermissionValidator>().ImplementedBy<WorkflowPermissionValidator>().LifestyleTransient())
                .Register(Component.For<IQuickBooksPaymentReceiptPersister>().ImplementedBy<PaymentReceiptPersister>().LifestyleTransient())
                .Register(Component.For<IReceivedPaymentRepository>().ImplementedBy<ReceivedPaymentRepository>().LifestyleTransient()).Register(Component.For<IPaymentReceiptService>().ImplementedBy<PaymentReceiptClient>().LifestyleTransient())
                .Register(Component.For<IQuickBooksPaymentReceiptProvider>().ImplementedBy<QuickBooksPaymentReceiptProvider>().LifestyleTransient())
                .Register(Component.For<IMelvivexPaymentReceiptProvider>().ImplementedBy<MelvivexPaymentReceiptProvider>().LifestyleTransient())
                .Register(Component.For<IQuickBooksCreditMemoProvider>().ImplementedBy<QuickBooksCreditMemoProvider>().LifestyleTransient())
                .Register(Component.For<IQuickBooksCustomerPersister>().ImplementedBy<QuickBooksCustomerPersister>().LifestyleTransient())
                .Register(Component.For<IMelvivexCustomerLinkingService>().ImplementedBy<CustomerLinkingService>().LifestyleTransient())
                .Register(Component.For<IQuickBooksCustomerProvider>().ImplementedBy<DataAccess.Qb.Services.QuickBooksCustomerProvider>().LifestyleTransient())
                .Register(Component.For<IMelvivexCustomerProvider>().ImplementedBy<MelvivexCustomerProvider>().LifestyleTransient())
                .Register(Component.For<ICheckRepository>().ImplementedBy<CheckRepository>().LifestyleTransient())
                .Register(Component.For<IBillCheckPaymentPersister>().ImplementedBy<BillCheckPaymentPersister>().LifestyleTransient())
                .Register(Component.For<ICheckPaymentPersister>().ImplementedBy<CheckPaymentPersister>().LifestyleTransient())
                .Register(Component.For<IDefaultDiscountAccountProvider>().ImplementedBy<DefaultDiscountAccountProvider>().LifestyleTransient())
                .Register(Component.For<IBillExistsService>().ImplementedBy<BillExistsService>().LifestyleTransient())
                .Register(Component.For<IPaymentsService>().ImplementedBy<PaymentClient>().LifestyleTransient())
                .Register(Component.For<IQuickBooksPaymentPersister>().ImplementedBy<QuickBooksPaymentPersister>().LifestyleTransient())
                .Register(Component.For<IBillPaymentCheckRepository>().ImplementedBy<BillPaymentCheckRepository>().LifestyleTransient())
                .Register(Component.For<IBillPaymentCreditCardRepository>().ImplementedBy<BillPaymentCreditCardRepository>().LifestyleTransient())
                .Register(Component.For<IMelvivexBankAccountLinkingService>().ImplementedBy<MelvivexBankAccountLinkingService>().LifestyleTransient())
                .Register(Component.For<IMelvivexBillProvider>().ImplementedBy<OpenBillsProvider>().LifestyleTransient())
                .Register(Component.For<IQuickBooksPaymentProvider>().ImplementedBy<QuickBooksPaymentProvider>().LifestyleTransient())
                .Register(Component.For<IMelvivexPaymentProvider>().ImplementedBy<MelvivexPaymentProvider>().LifestyleTransient())
                .Register(Component.For<IQuickBooksBankAccountProvider, IAccountRepository>().ImplementedBy<AccountRepository>().LifestyleTransient())
                .Register(Component.For<IMelvivexBankAccountProvider>().ImplementedBy<MelvivexBankAccountProvider>().LifestyleTransient())
                .Register(Component.For<IOpenInvoiceProvider>().ImplementedBy<OpenInvoiceProvider>().LifestyleTransient())
                .Register(Component.For<ICustomerExclusionService>().ImplementedBy<CustomerExclusionService>().LifestyleTransient())
                .Register(Component.For<IVendorExclusionService>().ImplementedBy<VendorExclusionService>().LifestyleTransient())
                .Register(Component.For<IInvoiceRepository>().ImplementedBy<InvoiceRepository>().LifestyleTransient())
                .Register(Component.For<ITaxRepository>().ImplementedBy<TaxRepository>().LifestyleTransient())
                .Register(Component.For<ITaxRateProvider>().ImplementedBy<TaxRateProvider>().LifestyleTransient())
                .Register(Component.For<ICustomerRepository>().ImplementedBy<CustomerRepository>().LifestyleTransient())
                .Register(Component.For<IVendorRepository>().ImplementedBy<VendorRepository>().LifestyleTransient())
                .Register(Component.For<IWorkflowRenderer>().ImplementedBy<WorkflowRenderer>().LifestyleSingleton())
                .Register(Component.For<IWorkflowManager, ITimestampService>().ImplementedBy<WorkflowManager>().LifestyleSingleton())
                .Register(Component.For<IInvoiceService>().ImplementedBy<InvoiceClient>().LifestyleTransient())
                .Register(Component.For<IMelvivexVendorProvider>().ImplementedBy<MelvivexVendorProvider>().LifestyleTransient())
                .Register(Component.For<IQuickBooksVendorProvider>().ImplementedBy<QuickBooksVendorProvider>().LifestyleTransient())
                .Register(Component.For<IQuickBooksVendorPersister>().ImplementedBy<QuickBooksVendorPersister>().LifestyleTransient())
                .Register(Component.For<IGlAccountSelectionStrategy>().ImplementedBy<GlAccountSelectionService>().LifestyleTransient())
                .Register(Component.For<IQuickBooksBillsPersister>().ImplementedBy<QuickBooksBillsPersister>().LifestyleTransient())
                .Register(Component.For<ITermsMatchingStrategy>().ImplementedBy<DefaultTermsMatchingStrategy>().LifestyleSingleton())
                .Register(Component.For<IMelvivexVendorDownLinkingService>().ImplementedBy<VendorLinkingService>().LifestyleTransient())
                .Register(Component.For<IMelvivexVendorUpLinkingService>().ImplementedBy<VendorUpLinkingService>().LifestyleTransient())
                .Register(Component.For<IAccountingPackageBillsProvider>().ImplementedBy<QuickBooksBillsProvider>().LifestyleTransient())
                .Register(Component.For<IBillRepository>().ImplementedBy<BillRepository>().LifestyleTransient())
                .Register(Component.For<IVendorCreditRepository>().ImplementedBy<VendorCreditRepository>().LifestyleTransient())
                .Register(Component.For<IPaymentTermsProvider>().ImplementedBy<PaymentTermsProvider>().LifestyleTransient())
                .Register(Component.For<IDefaultDebitAccountProvider>().ImplementedBy<DefaultDebitAccountProvider>().LifestyleTransient())
                .Register(Component.For<IHistoricalGlAccountProvider>().ImplementedBy<HistoricalGlAccountProvider>().LifestyleTransient())
                .Register(Component.For<IHistoricalBillsProvider>().ImplementedBy<HistoricalBillsProvider>().LifestyleTransient())
                .Register(Component.For<IDefaultExpenseAccountUpdater>().ImplementedBy<DefaultExpenseAccountUpdater>().LifestyleTransient())
                .Register(Component.For<ICustomerEmailUpdateService>().ImplementedBy<CustomerEmailUpdateService>().LifestyleTransient())
                .Register(Component.For<IDefaultApAccountProvider>().ImplementedBy<DefaultApAccountProvider>().LifestyleTransient())
                .Register(Component.For<Client.RestoreLinks.Domain.QuickBooksCustomerProvider>().LifestyleTransient())
                .Register(Component.For<ILogManager>().ImplementedBy<LogManager>().LifestyleSingleton())
                .Register(Component.For<IQuickBooksOpenBillsProvider>().ImplementedBy<QuickBooksOpenBillsProvider>().LifestyleTransient())
                .Register(Component.For<IMelvivexVendorPersister>().ImplementedBy<MelvivexVendorPersister>().LifestyleTransient())
                .Register(Component.For<PairEntitiesControllerFactory>().LifestyleTransient())
                .Register(Component.For<IMelvivexCustomerPersister>().ImplementedBy<MelvivexCustomerPersister>().LifestyleTransient())
                .Register(Component.For<IMelvivexCustomerUpLinkingService>().ImplementedBy<MelvivexCustomerUpLinkingService>().LifestyleTransient())
                .Register(Component.For<IQuickBooksInvoicePersister>().ImplementedBy<QuickBooksInvoicePersister>().LifestyleTransient())
                .Register(Component.For<IHistoricalInvoicesProvider>().ImplementedBy<HistoricalInvoicesProvider>().LifestyleTransient())
                .Register(Component.For<IItemService, IItemsRepository>().ImplementedBy<ItemsRepository>().LifestyleTransient())
                .Register(Component.For<IDefaultArAccountProvider>().ImplementedBy<DefaultArAccountProvider>().LifestyleTransient())
                .Register(Component.For<IMelvivexInvoiceProvider, IUniqueMelvivexInvoiceProvider>().ImplementedBy<MelvivexInvoiceProvider>().LifestyleTransient())
                .Register(Component.For<ITaxCodeProvider>().ImplementedBy<TaxCodeProvider>().LifestyleTransient())
                .Register(Component.For<ITaxCodePreferencesProvider>().ImplementedBy<PreferencesRepository>().LifestyleTransient())
                .Register(Component.For<IDefaultParentAccountProvider>().ImplementedBy<DefaultParentAccountProvider>().LifestyleTransient())
                .Register(Component.For<IQuickBooksVendorCreditProvider>().ImplementedBy<QuickBooksVendorCreditProvider>().LifestyleTransient())
                .Register(Component.For<IMelvivexPaymentReceiptPersister>().ImplementedBy<MelvivexPaymentReceiptPersister>().LifestyleTransient())
                .Register(Component.For<PayableResponsibility>().Named("PayableResponsibility").LifestyleTransient())
                .Register(Component.For<ReceivableResponsibility>().Named("ReceivableResponsibility").LifestyleTransient())
                .Register(Component.For<IGlAccountProvider>().ImplementedBy<GlAccountProvider>().LifestyleTransient())
                .Register(Component.For<IPackageClassProvider>().ImplementedBy<QuickBooksClassProvider>().LifestyleTransient())
                .Register(Component.For<ISyncActivityFactory>().ImplementedBy<SyncActivityFactory>().LifestyleTransient())
                .Register(Component.For<IUpdateController>().ImplementedBy<UpdateController>().LifestyleTransient())
                .Register(Component.For<IUpdateControllerFactory>().AsFactory())
                .Register(Component.For<ICurrentTaskSynchronizationContext>().ImplementedBy<CurrentTaskSynchronizationContext>().LifestyleTransient())
                .Register(Component.For<IVersionManager>().ImplementedBy<VersionManager>().LifestyleTransient())
                .Register(Component.For<IDeviceInfoStore>().ImplementedBy<DeviceInfoStore>().LifestyleSingleton())
                .Register(Component.For<ITelemetryLogManager>().ImplementedBy<TelemetryLogManager>().LifestyleSingleton())
                .Register(Component.For<IClientIdentifyingInfo>().ImplementedBy<ApplicationIdentifyingInfo>().LifestyleSingleton())
                .Register(Component.For<IProfileManager>().ImplementedBy<ProfileManager>().LifestyleSingleton())
                .Register(Component.For<ApplicationInitializer>().LifestyleSingleton())
                .Register(Component.For<ApplicationManager>().LifestyleSingleton())
                .Register(Component.For<HubController>().LifestyleTransient())
                .Register(Component.For<IHubControllerFactory>().AsFactory())
                .Register(Component.For<IVpSession>().ImplementedBy<VpUserSignInController>().LifestyleSingleton())
                .Register(Component.For<UserSession>().UsingFactoryMethod(() => ApplicationManager.CurrentUserSession).LifestyleBoundToNearest<HubController>())
                .Register(Component.For<ICompanyInfoService>().ImplementedBy<CompanyInfoProxy>().LifestyleTransient())
                .Register(Component.For<IQbDataContext>().UsingFactoryMethod(() => ApplicationManager.CurrentUserSession.QbClientContext).LifestyleBoundToNearest<HubController>())
                .Register(Component.For<IGenericStorageService>().ImplementedBy<GenericStorageService>().LifestyleTransient())
                .Register(Component.For<IQbSession>().UsingFactoryMethod(() => ApplicationManager.CurrentUserSession.QbClientContext.Session).LifestyleBoundToNearest<HubController>())
                .Register(Component.For<IMetaService>().ImplementedBy<MetaService>().LifestyleTransient())
                .Register(Component.For<IUserSettings>().UsingFactoryMethod(() => UserSettings.Initialize()))
                .Register(Component.For<SettingsActivityCollectionFactory>().LifestyleTransient()).Register(Component.For<GeneralSettingsActivity>().LifestyleTransient())
                .Register(Component.For<ICustomerCreditRepository>().ImplementedBy<CustomerCreditRepository>().LifestyleTransient())
                .Register(Component.For<IBillCreditCardPaymentPersister>().ImplementedBy<BillCreditCardPaymentPersister>().LifestyleTransient())
                .Register(Component.For<IPaymentDownRemittanceHandler>().ImplementedBy<PaymentDownRemittanceHandler>().LifestyleTransient())
                .Register(Component.For<ICreditMemoDistributor>().ImplementedBy<CreditMemoDistributor>().LifestyleTransient())
                .Register(Component.For<GeneralSettingsController>().LifestyleTransient())
                .Register(Component.For<ISelectDateRangesController>().ImplementedBy<SelectDateRangesController>().LifestyleTransient())
                .Register(Component.For<ISelectAutoSyncSettingsController>().ImplementedBy<SelectAutoSyncSettingsController>().LifestyleTransient())
                .Register(Component.For<IDateRangeSettings>().UsingFactoryMethod(() => UserSettings.Initialize()).LifestyleTransient())
                .Register(Component.For<IAutoSyncSettings>().UsingFactoryMethod(() => UserSettings.Initialize()).LifestyleTransient())
                .Register(Component.For<IResponsibilitySettings>().UsingFactoryMethod(() => UserSettings.Initialize()).LifestyleTransient())
                .Register(Component.For<ISyncTimestampSettings>().UsingFactoryMethod(() => UserSettings.Initialize()).LifestyleTransient())
                .Register(Component.For<IEnabledAutoSyncSettings>().UsingFactoryMethod(() => UserSettings.Initialize()).LifestyleTransient())
                .Register(Component.For<ISettingsLandingViewModelFactory>().ImplementedBy<SettingsLandingViewModelFactory>().LifestyleTransient())
                .Register(Component.For<ILinkFailureHandler>().ImplementedBy<LinkFailureHandler>().LifestyleTransient())
                .Register(Component.For(typeof(IAddEntitiesToAccountingPackageServiceFactory<,>)).ImplementedBy(typeof(AddTradingPartnersToAccountingPackageServiceFactory<,>)).LifestyleTransient())
                .Register(Component.For<IDefaultDiscountAccountUpdater>().ImplementedBy<DefaultDiscountAccountUpdater>().LifestyleTransient())
                .Register(Component.For<IRecentUserNamesStore>().ImplementedBy<RecentUserNamesStore>().LifestyleSingleton())
                .Register(Component.For<ISyncService>().ImplementedBy<SyncService>().LifestyleTransient())
                .Register(Component.For<IRecentSyncTimesService>().ImplementedBy<RecentSyncTimesService>().LifestyleTransient())
                .Register(Component.For<IResultExporter>().ImplementedBy<ResultExporter>().LifestyleTransient())
                .Register(Component.For<ICsvExport>().ImplementedBy<CsvExport>().LifestyleTransient())
                .Register(Component.For<IFailedAuthorizationViewModelFactory>().ImplementedBy<FailedAuthorizationViewModelFactory>().LifestyleTransient());

            // Runs installers that were registered as components above or by the earlier
            // installers. It has to come after those registrations. An installer registered after
            // this line is never run, and running one that was already installed would register
            // its components twice.
            _container.Install(_container.ResolveAll<IWindsorInstaller>());

            // Shares one invoker across everything resolved under the same HubController, like the
            // session components.
            _container.Register(Component.For<AutoSyncWorkflowInvoker>().LifestyleBoundToNearest<HubController>());

            // The non-generic typeof form registers the same way as Component.For<T>().
            _container.Register(Component.For(typeof(AutoSyncWorkflowRenderer)).LifestyleTransient());
            // Registers the concrete class as its own service, so the factory is resolved by its
            // class type. Transient means each resolve returns a new factory.
            _container.Register(Component.For(typeof(PaymentReceiptsUpAutoSyncFactory)).LifestyleTransient());
            // Registered the same way as the receipts factory above. None of these five separate
            // registrations repeats another's service, so their order among themselves does not
            // change which component is the default.
            _container.Register(Component.For(typeof(PaymentsDownAutoSyncFactory)).LifestyleTransient());
            // Resolving the interface yields the implementation. This line does not register
            // ReceivablesWorkflowActivityViewModelFactory as a service under its own class type.
            _container.Register(Component.For(typeof(IReceivablesWorkflowActivityViewModelFactory)).ImplementedBy(typeof(ReceivablesWorkflowActivityViewModelFactory)).LifestyleTransient());
            // The payables counterpart of the receivables factory above, registered the same way
            // with a transient lifestyle.
            _container.Register(Component.For(typeof(IPayablesWorkflowActivityViewModelFactory)).ImplementedBy(typeof(PayablesWorkflowActivityViewModelFactory)).LifestyleTransient());
            // Transient, so each component that depends on IRetryBufferSetter receives its own
            // RetryBufferSetter.
            _container.Register(Component.For(typeof(IRetryBufferSetter)).ImplementedBy(typeof(RetryBufferSetter)).LifestyleTransient());

            // Module registrations come last. Any service already registered above keeps its
            // earlier registration as the default.
            ValidatorWindsorInstaller.RegisterValidatorsForWindsor(this._container);
            // Each module method receives the container and registers on it directly rather than
            // through Install. They run in the written order: validators, restore links, bills,
            // invoices, payments. If two modules register the same service, the earlier module's
            // registration is the default.
            RestoreLinksWindsorInstaller.RegisterRestoreLinksModuleForWindsor(this._container);
            BillsModuleWindsorInstaller.RegisterBillsModuleForWindsor(this._container);
            Windsor.InvoicesModuleWindsorInstaller.RegisterInvoicesModuleForWindsor(this._container);
            // The payments module comes last of all, so any of its services already registered
            // earlier in this method or by an earlier module keeps that earlier default.
            Windsor.PaymentsModuleWindsorInstaller.RegisterPaymentsModuleForWindsor(this._container);
            // At this point the container holds everything except MainWindow, which only Run adds.
            return _container;
        }

        /// <summary>
        /// The finalizer passes false, so it never touches the container. Only an explicit Dispose
        /// releases it.
        /// </summary>
        ~ApplicationBootstrapper()
        {
            // Runs on the finalizer thread only when Dispose was never called. With false this
            // class does nothing, but a subclass override of Dispose(bool) still receives the
            // call.
            Dispose(false);
        }

        /// <summary>
        /// Follows the standard dispose pattern: the public method funnels into the virtual
        /// Dispose(bool), so a subclass puts its own cleanup in that override rather than here.
        /// </summary>
        public void Dispose()
        {
            // Nothing records that disposal has already happened, so a second call passes true
            // again and reaches the container again.
            Dispose(true);
            // Dispose has already done the cleanup, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Virtual so a subclass can release its own resources. An override that skips the base
        /// call also skips disposing the container.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            // The container is disposed only on the explicit path and only if Run built it.
            // Disposing it releases the components it tracks, including singletons.
            if (isDisposing && this._container != null)
            {
                // The field is not cleared afterwards. A later InitializeContainer call therefore
                // sees it as non-null and returns the disposed container instead of building a new
                // one.
                this._container.Dispose();
            }
        }
    }
}
