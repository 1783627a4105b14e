using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using FluentValidation;
using Melvivex.Logging;
using Melvivex.Shadow.ApiGateway;
using Melvivex.Shadow.Dynamics.Handlers.RequestGenerators;
using Melvivex.Shadow.Dynamics.Handlers.ResponseHandlers;
using Melvivex.Shadow.Dynamics.Importers;
using Melvivex.Shadow.Dynamics.Mapper;
using Melvivex.Shadow.Dynamics.Parsers;
using Melvivex.Shadow.Dynamics.Processors;
using Melvivex.Shadow.Dynamics.SyncAdapters;
using Melvivex.Shadow.Dynamics.Validator;
using Melvivex.Shadow.Core.Shadow;
using Melvivex.Shadow.Core.Shadow.Logging;
using TelemetryLogManager = Melvivex.Shadow.Core.Diagnostics.TelemetryLogManager;
using RalveVio.Core.Utility.Csv;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using GalaSoft.MvvmLight.Messaging;
using DORSANO.Sync.Contracts;
using Melvivex.ContextData;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Core;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.Repository;
using Melvivex.Shadow.Core.Diagnostics;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Dynamics;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using MelvivexServer;
using Newtonsoft.Json.Linq;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;
using RalveVio.Core;
using Melvivex.Api;
using RalveVio.Core.Telemetry;

namespace Melvivex.Shadow.Erp.Tests.Sync
{
    /// <summary>
    /// The agent as the program composes it (001's CoreWindsorInstaller, 007's GPWindsorInstaller), signed in to
    /// the web service stand-in, with <see cref="GpBoundary"/> in place of the GP database.
    /// </summary>
    internal sealed class GpSync : IDisposable
    {
        public const string Company = "TWO";
        /// <summary>The newest agent's installer on the service (its 'agent' entry).</summary>
        public static readonly string AgentInstaller = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "MelvivexSyncAgentSetup.exe");
        public static readonly StubServer Server = StubServer.Start(0, JObject.Parse(@"{
            users: [ { userName: 'ann@example.com', password: 'Secret1', companies: [ 'c0a80101-0000-4000-8000-000000000001' ] } ],
            companies: [ { id: 'c0a80101-0000-4000-8000-000000000001', name: 'Acme Supplies',
                payments: [ { Id: 'c0a80101-0000-4000-8000-0000000000f1', SettlementId: 'c0a80101-0000-4000-8000-0000000000f2', Vendor: 'Paper Mill Ltd', Amount: 75.25,
                              Status: 'Sent', SentDate: '" + DateTime.Today.ToString("yyyy-MM-dd") + @"' } ] } ],
            agent: { version: '99.0', file: '" + AgentInstaller + @"' } }"));

        public GpBoundary Gp { get; } = new GpBoundary();
        public WindsorContainer Container { get; } = new WindsorContainer();
        public List<SyncRequestInfo> Requests { get; } = new List<SyncRequestInfo>();
        /// <summary>The rows the importers queued in GP (MELVIVEX.InQueue* tables).</summary>
        public List<object> InQueue { get; } = new List<object>();
        /// <summary>Checkpoint per sync type, kept as GP keeps it, across the tests (the stand-in holds its exports).</summary>
        private static readonly Dictionary<string, long> Checkpoints = new Dictionary<string, long>();

        public GpSync()
        {
            ApplicationContext.Instance.Package = AccountingPackageType.GP;
            Settings.Default["SyncServer"] = Settings.Default["WebApiServer"] = Server.BaseUri;
            var session = new SignedInSession(Server.BaseUri);
            session.SignIn();

            Gp.Answers["InsertSyncRequestEntry"] = i => new SyncRequest { Id = 7 };
            Gp.Answers["OpenSyncSession"] = i => new SyncSession { SyncSessionId = 3 };
            Gp.Answers["QuerySyncFilterSetting"] = i => ((FilterSettingType[])Enum.GetValues(typeof(FilterSettingType)))
                .Select(x => new FilterSetting { SettingType = x, SettingValue = true }).ToList();
            Gp.Answers["UpdateSyncRequestStatus"] = i => Record((int)i.Arguments[0], (int)i.Arguments[1], (RestApiCode)i.Arguments[3], (Uri)i.Arguments[4], (string)i.Arguments[5]);
            Gp.Answers["GetCheckpointToken"] = i => Checkpoints.TryGetValue((string)i.Arguments[3], out var token) ? token : 0L;
            Gp.Answers["UpdateSyncCheckpointToken"] = i => Checkpoints[(string)i.Arguments[0]] = (long)i.Arguments[2];
            Gp.Answers["InsertImportedQueueEntry"] = i => { InQueue.AddRange(((System.Collections.IEnumerable)i.Arguments[0]).Cast<object>()); return null; };
            Gp.Answers["QueryVerifiedPaymentHistoryQueue"] = i => InQueue.OfType<GPPayableCheck>().Where(x => x.SyncRequestId == (int)i.Arguments[0]).ToList();
            // NHibernate's QueryOver(...).List() over the queue (its filter is not applied).
            Gp.Answers["List"] = i => Typed(i.Method.ReturnType.GetGenericArguments()[0], InQueue);
            Gp.Answers["FindSyncRequests"] = i => Requests.Where(x => x.RestApiCode == (RestApiCode)i.Arguments[0]).ToList();

            // The registrations of CoreWindsorInstaller and GPWindsorInstaller that the sync takes (their assembly
            // scans do not run under Mono: they load WPF-bound types), the GP side doubled.
            var engine = Loadable(typeof(GPWindsorInstaller).Assembly).Where(x => x.Namespace != null && x.Namespace.StartsWith("Melvivex.Shadow.Dynamics") && !x.Namespace.Contains("ViewModels")).ToList();
            Container.Kernel.Resolver.AddSubResolver(new CollectionResolver(Container.Kernel, true));
            Container.Kernel.Resolver.AddSubResolver(new ListResolver(Container.Kernel, true));
            Container.AddFacility<TypedFactoryFacility>();
            Container.Register(
                Component.For<ISqlGPRepository, IERPRepository, IAccountingPackagePollingService, Melvivex.Shadow.Core.Shadow.Services.ImportEmails.IEntityEmailService>().Instance(Gp.Double<ISqlGPRepository>(typeof(IERPRepository), typeof(IAccountingPackagePollingService))),
                Component.For<IDynamicsGPRepository>().Instance(Gp.Double<IDynamicsGPRepository>()),
                Component.For<IGPSessionFactory>().Instance(Gp.Double<IGPSessionFactory>()),
                Component.For<IVpSession, IVpLogOnManager>().Instance(session),
                Component.For<IMessenger>().Instance(new Messenger()),
                Component.For<ISyncAdapterFactory>().AsFactory(x => x.SelectedWith<NameSelector>()),
                Component.For<NameSelector>(),
                Component.For<ISyncAgent>().ImplementedBy<SyncAgent>(),
                Component.For<ISyncAgentContext>().ImplementedBy<SyncAgentContext>(),
                Component.For<IMelvivexContext>().ImplementedBy<MelvivexContext>(),
                Component.For<Melvivex.Shadow.Logging.ISyncLogger>().ImplementedBy<SyncLogger>(),
                Component.For<ITimeProvider>().ImplementedBy<TimeProvider>(),
                Component.For<ILogManager>().ImplementedBy<LogManager>(),
                Component.For<ITelemetryLogManager>().ImplementedBy<TelemetryLogManager>(),
                Component.For<CoreTelemetryPublisher>(), Component.For<GpTelemetryPublisher>(), Component.For<SharedTelemetryPublisher>(),
                Component.For<Melvivex.Shadow.Adapter.Shared.Logging.SharedExceptionInformationProvider>(),
                Component.For<Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders.CoreExceptionInformationProvider>(), Component.For<GpExceptionInformationProvider>(),
                Component.For<Melvivex.Shadow.Core.Shadow.Logging.Factories.ITimestampTelemetryFactory>().ImplementedBy<Melvivex.Shadow.Core.Shadow.Logging.Factories.TimestampTelemetryFactory>(),
                Component.For<Melvivex.Shadow.Core.Shadow.Logging.Factories.IErrorTelemetryFactory>().ImplementedBy<Melvivex.Shadow.Core.Shadow.Logging.Factories.ErrorTelemetryFactory>(),
                Component.For<ITelemetryContextProvider>().ImplementedBy<TelemetryContextProvider>(),
                Component.For<IFileVersionExtractor>().Instance(Gp.Double<IFileVersionExtractor>()), // reads the entry assembly: the test host has none,
                Component.For<ProductVersionExtractorNameSelector>(),
                Component.For<IProductVersionExtractorFactory>().AsFactory(x => x.SelectedWith<ProductVersionExtractorNameSelector>()),
                Component.For<IProductVersionExtractor>().Named(AccountingPackageType.GP + "ProductVersionExtractor").ImplementedBy<GPProductVersionExtractor>(),
                Component.For<ICsvExport>().ImplementedBy<CsvExport>(),
                Component.For<IQueryPayablesByBatchService>().ImplementedBy<QueryPayablesByBatchService>(),
                Component.For<IQueryVendorsByBatchService>().ImplementedBy<QueryVendorsByBatchService>(),
                Component.For<IErpDomainBaseRepository>().ImplementedBy<ErpDomainBaseRepository>(),
                Component.For<Melvivex.Shadow.Core.Shadow.ContextData.IPaymentBatchSelectionContext>().ImplementedBy<PaymentBatchSelectionContext>(),
                Component.For<Melvivex.Shadow.Core.Shadow.Resources.IERPStringResources>().ImplementedBy<Melvivex.GPResources.GPStringResources>(),
                Component.For<IGenericStorageService>().ImplementedBy<GenericStorageService>(),
                Component.For<IImportedPaymentTimestampService>().ImplementedBy<ImportedPaymentTimestampService>(),
                Component.For<IBulkApiGateway>().ImplementedBy<BulkApiGateway>().DependsOn(Dependency.OnValue("sleepAction", (Action<int>)(i => { }))),
                Component.For<IGPConnectionContextData>().ImplementedBy<GPConnectionContextData>(),
                Component.For<GPSettingsContext, IGPSettingsContext, Melvivex.Shadow.Core.Shadow.ContextData.IErpSettingsContext>().ImplementedBy<GPSettingsContext>(),
                Component.For<IImportPayablesIntoErpService>().ImplementedBy<Melvivex.Services.ImportPayablesIntoGpService>(),
                Component.For<Melvivex.Shadow.Adapter.GP.ViewModels.SyncInboundPayableViewModel>().LifestyleTransient(),
                Component.For<ISyncAdapter>().Named(AccountingPackageType.GP.ToString()).ImplementedBy<GPSyncAdapter>().LifestyleTransient(),
                Classes.From(engine).Where(x => x.Namespace.EndsWith(".SyncAdapters") || x.Namespace.EndsWith(".Utilities") || x == typeof(ValidatorFactory) || x == typeof(ValidationContext))
                    .WithServiceDefaultInterfaces().LifestyleTransient(),
                Classes.From(engine).BasedOn(typeof(IMapper<,>)).WithServiceBase().LifestyleTransient(),
                Classes.From(engine).BasedOn(typeof(IParser<>)).WithServiceAllInterfaces().LifestyleTransient(),
                Classes.From(engine).BasedOn(typeof(IValidator<>)).WithServiceAllInterfaces().LifestyleTransient(),
                Classes.From(engine).BasedOn(typeof(IPayloadImporter<,>)).WithServiceAllInterfaces().LifestyleTransient(),
                Classes.From(engine).BasedOn(typeof(IPayloadProcessor<>)).WithServiceAllInterfaces().LifestyleTransient(),
                Classes.From(engine).BasedOn<ISyncRequestGenerator>().WithServiceAllInterfaces().LifestyleTransient(),
                Classes.From(engine).BasedOn<ISyncResponseHandler>().WithServiceAllInterfaces().LifestyleTransient());
            var locator = new Locator(Container);
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => locator);
            MelvivexContext.Instance = Container.Resolve<IMelvivexContext>();
            MelvivexContext.Instance.SetSignedInContext(session.UserId, session.UserName, session.CompanyId, session.CompanyName);
            var connection = Container.Resolve<IGPConnectionContextData>();
            connection.SetGpCompanies(new[] { new GpSettingsCompany { CompanyDbName = Company, GpCompanyName = "Fabrikam" } });
        }

        /// <summary>
        /// Runs a sync through the agent. The results screen the adapter opens last (GPSyncResultViewModel) holds
        /// WPF types, which do not load under Mono; everything before it has run when it is reached.
        /// </summary>
        public void Sync(SyncOptionsEnum option)
        {
            var agent = Container.Resolve<ISyncAgent>();
            agent.Initialize();
            try { agent.Sync(new SyncOption(option)); }
            catch (Exception ex) when ((ex.InnerException ?? ex) is TypeLoadException && ex.Message.Contains("GPSyncResultViewModel")) { }
        }

        private static IEnumerable<Type> Loadable(System.Reflection.Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException ex) { return ex.Types.Where(x => x != null); }
        }

        private static object Typed(Type type, IEnumerable<object> items)
        {
            var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            foreach (var item in items.Where(type.IsInstanceOfType)) list.Add(item);
            return list;
        }

        private object Record(int id, int chunk, RestApiCode code, Uri url, string status)
        {
            Requests.RemoveAll(x => x.SyncRequestId == id && x.SyncRequestDetailChunkId == chunk);
            Requests.Add(new SyncRequestInfo { SyncRequestId = id, SyncRequestDetailChunkId = chunk, RestApiCode = code, Url = url?.ToString(), Status = status,
                                               IsCompleted = code == RestApiCode.Complete || status == "Error" });
            return null;
        }

        public void Dispose() => Container.Dispose();

        /// <summary>Answers the sign-in with the seeded user's credentials; no other prompt is expected.</summary>
        private sealed class SignedInSession : VpUserSignInControllerBase, IVpLogOnManager
        {
            public SignedInSession(Uri server) : this(server, new Store()) { }

            private SignedInSession(Uri server, Store store)
                : base(server, server, store, "key", "secret", new LogManager(), new TelemetryLogManager(), store, store, new RetryBufferSetter()) { }

            public bool IsChangingCompanies => false;
            public void Execute(bool switchingMelvivexCompany) => SignIn();

            protected override bool ChallengeUser(string logOnMessage, out UserCredential credentials)
            {
                credentials = new UserCredential("ann@example.com", "Secret1");
                return logOnMessage == null;
            }

            protected override bool ChallengeUser(string logOnMessage, string user, out string password) => throw new NotSupportedException();
            protected override void PromptForSecurityQuestionAnswers(string logOnMessage, List<SecurityQuestionResource> securityQuestions) => throw new NotSupportedException();
            protected override bool GetTwoFactorAuthenticationCode(string logOnMessage, out string authenticationCode) => throw new NotSupportedException();
            protected override Guid ChooseCurrentCompany(MelvivexCompany[] availableMelvivexCompanies) => throw new NotSupportedException();
            protected override bool PromptToKickExistingSession() => throw new NotSupportedException();
            protected override bool PromptToAcceptNewTermsAndConditions() => throw new NotSupportedException();
            protected override bool PromptToResendEmailVerification() => throw new NotSupportedException();
            protected override bool NotifyLogOnFailure(string logOnMessage, bool canRetry) => throw new InvalidOperationException(logOnMessage);
        }

        private sealed class Locator : CommonServiceLocator.ServiceLocatorImplBase
        {
            private readonly IWindsorContainer _container;
            public Locator(IWindsorContainer container) { _container = container; }
            protected override object DoGetInstance(Type serviceType, string key) => key == null ? _container.Resolve(serviceType) : _container.Resolve(key, serviceType);
            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => _container.ResolveAll(serviceType).Cast<object>();
        }

        private sealed class Store : IDeviceInfoStore, IClientIdentifyingInfo, IRecentUserNamesStore
        {
            public string DeviceId => "device";
            public string DeviceToken { get; set; }
            public string Name => "Tests";
            public string Version => "1.0";
            public string[] GetRecentUserNames() => new string[0];
            public void SaveRecentUserNames(string[] userNames) { }
            public void AddRecentUserName(string userName) { }
        }
    }
}
