using System;
using System.Collections.Generic;
using System.Threading;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using CommonServiceLocator;
using DORSANO.Sync.Contracts;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.ContextData;
using Melvivex.Logging;
using MelvivexServer;
using Melvivex.Shadow.Adapter.Shared;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Managers;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Logging.Factories;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Resources;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.GPResources;
using Melvivex.Shadow.Logging;
using Melvivex.Shadow.ViewModels;
using RalveVio.Core;
using Newtonsoft.Json.Linq;
using RalveVio.Core.Log;
using RalveVio.Core.Telemetry;
using RalveVio.Core.ViewModel.SignIn;
using RalveVio.Core.VpAuth;
using Xunit;
using Settings = Melvivex.Shadow.Core.Settings;

namespace Melvivex.Shadow.Erp.Tests.Managers
{
    /// <summary>
    /// The agent's sign-in job: 009's VpLogOnManager against the web service stand-in, the test
    /// playing the shell (it runs the please-wait screen the manager shows) and the user (it
    /// answers the sign-in prompts).
    /// </summary>
    public class VpLogOnManagerTests : IDisposable
    {
        private const string CompanyId = "c0a80101-0000-4000-8000-000000000001";

        private readonly StubServer _server = StubServer.Start(0, JObject.Parse(@"{
            companies: [ { id: '" + CompanyId + @"', name: 'Acme Supplies' } ],
            users: [ { userName: 'ann@example.com', password: 'Secret1', companies: [ '" + CompanyId + @"' ],
                bulkElements: [ 'import:vendors', 'import:payableInvoices', 'import:paymentCommands', 'import:vendorPayments' ] } ] }"));

        // The program hands out Messenger.Default, and the manager also sends on it directly.
        private readonly IMessenger _messenger = Messenger.Default;
        private readonly WindsorContainer _container = new WindsorContainer();
        private readonly List<object> _prompts = new List<object>();
        private readonly ManualResetEventSlim _completed = new ManualResetEventSlim();

        public VpLogOnManagerTests()
        {
            ApplicationContext.Instance.Package = AccountingPackageType.GP;
            Settings.Default["SyncServer"] = _server.BaseUri;
            Settings.Default["WebApiServer"] = _server.BaseUri;

            // The components ShadowWindsorInstaller, CoreWindsorInstaller and GPWindsorInstaller give
            // the manager (their assembly scans do not run under Mono: they load WPF-bound types).
            _container.AddFacility<TypedFactoryFacility>();
            _container.Register(
                Component.For<IMessenger>().Instance(_messenger),
                Component.For<IVpLogOnManager, IVpSession>().ImplementedBy<VpLogOnManager>(),
                Component.For<IMelvivexContext>().ImplementedBy<MelvivexContext>(),
                Component.For<IDeviceInfoStore>().ImplementedBy<DeviceInfoStore>(),
                Component.For<ILogManager>().ImplementedBy<LogManager>(),
                Component.For<ITelemetryLogManager>().ImplementedBy<TelemetryLogManager>(),
                Component.For<ISyncLogger>().ImplementedBy<SyncLogger>(),
                Component.For<IERPStringResources>().ImplementedBy<GPStringResources>(),
                Component.For<IClientIdentifyingInfo>().ImplementedBy<ApplicationIdentifyingInfo>(),
                Component.For<IRecentUserNamesStore>().ImplementedBy<RecentUserNamesStore>(),
                Component.For<IRetryBufferSetter>().ImplementedBy<RetryBufferSetter>(),
                Component.For<ISharedViewModelFactory>().ImplementedBy<SharedViewModelFactory>(),
                Component.For<SharedTelemetryPublisher>(),
                Component.For<SharedExceptionInformationProvider>(),
                Component.For<ITimestampTelemetryFactory>().ImplementedBy<TimestampTelemetryFactory>(),
                Component.For<IErrorTelemetryFactory>().ImplementedBy<ErrorTelemetryFactory>(),
                Component.For<ITelemetryContextProvider>().ImplementedBy<TelemetryContextProvider>(),
                Component.For<IFileVersionExtractor>().ImplementedBy<ShadowFileVersion>(),
                Component.For<ProductVersionExtractorNameSelector>(),
                Component.For<IProductVersionExtractorFactory>().AsFactory(x => x.SelectedWith<ProductVersionExtractorNameSelector>()),
                Component.For<IProductVersionExtractor>().Named(AccountingPackageType.GP + "ProductVersionExtractor").ImplementedBy<GPProductVersionExtractor>(),
                Component.For<ISqlGPRepository>().ImplementedBy<SqlGPRepository>(),
                Component.For<IGPSessionFactory>().ImplementedBy<GPSessionFactory>(),
                Component.For<IGPConnectionContextData>().ImplementedBy<GPConnectionContextData>(),
                Component.For<IErpDomainBaseRepository>().ImplementedBy<ErpDomainBaseRepository>(),
                Component.For<GpTelemetryPublisher>(),
                Component.For<GpExceptionInformationProvider>(),
                Component.For(typeof(PleaseWaitViewModel<>)).LifestyleTransient());
            var locator = new WindsorServiceLocator(_container);
            ServiceLocator.SetLocatorProvider(() => locator);
            // As ApplicationBootstrapper.LoadShell does before the workflow starts.
            MelvivexContext.Instance = _container.Resolve<IMelvivexContext>();

            // The shell runs a screen that handles its own showing, as MainViewModel does.
            _messenger.Register<InvokeViewModelMessage>(this, x => x.ViewModel?.OnInvoke());
            _messenger.Register<CompletionMessage<IVpLogOnManager>>(this, _ => _completed.Set());
        }

        public void Dispose()
        {
            _messenger.Unregister(this);
            _container.Dispose();
            _server.Dispose();
        }

        [Fact]
        public void SeededUserSignsInAndContextHoldsUserAndCompany()
        {
            AnswerPrompts("ann@example.com", "Secret1");

            SignIn();

            var context = _container.Resolve<IMelvivexContext>();
            Assert.Equal("ann@example.com", context.SignedInUser);
            Assert.Equal("Acme Supplies", context.CurrentCompany);
            Assert.Equal(new Guid(CompanyId), context.CurrentCompanyId.Value);
            Assert.True(_container.Resolve<IVpLogOnManager>().IsConnected);
            Assert.Empty(context.MissingSyncPaymentPermissions);
            Assert.Equal(new[] { "import:customers", "import:receivableInvoices", "export:paymentsFromCustomers" }, context.MissingSyncReceivablesPermissions);
        }

        [Fact]
        public void WrongPasswordEndsInFailedLogOnPrompt()
        {
            AnswerPrompts("ann@example.com", "wrong");

            SignIn();

            var failed = Assert.IsType<FailedLogOnViewModel>(_prompts[_prompts.Count - 1]);
            Assert.Equal("The user name or password is incorrect.", failed.LogOnMessage);
            Assert.IsType<ChallengeCredentialsViewModel>(Assert.Single(_prompts, x => x is ChallengeCredentialsViewModel));
            Assert.False(_container.Resolve<IVpLogOnManager>().IsConnected);
            Assert.True(string.IsNullOrEmpty(_container.Resolve<IMelvivexContext>().SignedInUser));
        }

        private void SignIn()
        {
            _container.Resolve<IVpLogOnManager>().Execute(false);
            Assert.True(_completed.Wait(TimeSpan.FromSeconds(30)), "sign-in did not complete");
        }

        /// <summary>
        /// The user signs in with the given credentials and closes the failure notice.
        /// </summary>
        private void AnswerPrompts(string userName, string password)
        {
            _messenger.Register<InvokeSignInViewModelMessage>(this, false, x =>
            {
                if (x.ViewModel == null)
                {
                    return;
                }

                _prompts.Add(x.ViewModel);
                var credentials = x.ViewModel as ChallengeCredentialsViewModel;
                if (credentials != null)
                {
                    credentials.UserName = userName;
                    credentials.Password = password;
                    credentials.SignInCommand.Execute(null);
                }

                (x.ViewModel as FailedLogOnViewModel)?.CloseCommand.Execute(null);
            }, keepTargetAlive: true);
        }
    }

    /// <summary>
    /// The agent's version as FileVersionExtractor reads it from the entry assembly, which a
    /// test host does not have.
    /// </summary>
    public class ShadowFileVersion : IFileVersionExtractor
    {
        public string Execute()
        {
            return System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(ApplicationBootstrapper).Assembly.Location).FileVersion;
        }
    }
}
