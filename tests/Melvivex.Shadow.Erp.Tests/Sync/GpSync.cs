using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using DORSANO.Sync.Contracts;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Melvivex.ContextData;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Repository;
using Melvivex.Shadow.Core.Shadow.Services.ImportEmails;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Dynamics;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Enums;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.ViewModels;
using MelvivexServer;
using Newtonsoft.Json.Linq;
using RalveVio.Core.ViewModel.SignIn;
using Xunit;
using Settings = Melvivex.Shadow.Core.Settings;

namespace Melvivex.Shadow.Erp.Tests.Sync
{
    /// <summary>
    /// The agent as the program composes it (Shadow's ApplicationBootstrapper with its installers), signed in to the
    /// web service stand-in through its own VpLogOnManager, with <see cref="GpBoundary"/> in place of the GP
    /// database only (ISqlGPRepository, IDynamicsGPRepository, IGPSessionFactory, IVPSqlRepository). The test
    /// plays the shell (it shows the screens sent to it and answers the alerts) and the user.
    /// </summary>
    internal sealed class GpSync : IDisposable
    {
        public const string Company = "TWO";
        public const string CompanyId = "c0a80101-0000-4000-8000-000000000001";
        /// <summary>The newest agent's installer on the service (its 'agent' entry).</summary>
        public static readonly string AgentInstaller = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "MelvivexSyncAgentSetup.exe");
        public static readonly StubServer Server = StubServer.Start(0, JObject.Parse(@"{
            users: [ { userName: 'ann@example.com', password: 'Secret1', companies: [ '" + CompanyId + @"' ] },
                     { userName: 'cat@example.com', password: 'Secret2', companies: [ '" + CompanyId + @"' ],
                       bulkElements: [ 'import:vendors', 'import:payableInvoices', 'import:paymentCommands', 'import:vendorPayments' ] } ],
            companies: [ { id: '" + CompanyId + @"', name: 'Acme Supplies',
                payments: [ { Id: 'c0a80101-0000-4000-8000-0000000000f1', SettlementId: 'c0a80101-0000-4000-8000-0000000000f2', Vendor: 'Paper Mill Ltd', Amount: 75.25,
                              Status: 'Sent', SentDate: '" + DateTime.Today.ToString("yyyy-MM-dd") + @"' } ],
                receipts: [ { Id: 'c0a80101-0000-4000-8000-0000000000e1', ReferenceNumber: 'R-501', PayorCompanyName: 'Contoso Retail', ReceivedDate: '" + DateTime.Today.ToString("yyyy-MM-dd") + @"',
                              PayorRemittanceSummary: { Paid: 40.00 } } ] } ],
            agent: { version: '99.0', file: '" + AgentInstaller + @"' } }"));

        /// <summary>Checkpoint per sync type, kept as GP keeps it, across the tests (the stand-in holds its exports).</summary>
        private static readonly Dictionary<string, long> Checkpoints = new Dictionary<string, long>();

        private readonly ManualResetEventSlim _signedIn = new ManualResetEventSlim();
        private readonly Bootstrapper _bootstrapper;
        private string _user = "ann@example.com", _password = "Secret1";

        /// <param name="signIn">Whether the user signs in (as ann@example.com) once the agent is composed.</param>
        /// <param name="vpSql">The install scripts' side of the GP database, if not a <see cref="GpBoundary"/> double.</param>
        public GpSync(bool signIn = true, IVPSqlRepository vpSql = null)
        {
            AgentProgram.Prepare();
            // Each agent stands for a new run of the program, whose modules and view models subscribe afresh.
            Messenger.Reset();
            ApplicationContext.Instance.Package = AccountingPackageType.GP;
            Settings.Default["SyncServer"] = Settings.Default["WebApiServer"] = Server.BaseUri;

            Gp.Answers["InsertSyncRequestEntry"] = i => new SyncRequest { Id = 7, SyncOption = ((SyncOption)i.Arguments[1]).CurrentOption };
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
            // The company is set up: its fee vendor, its MELVIVEX objects of the scripts' version, its discount accounts.
            Gp.Answers["GetMelvivexFeeVendor"] = i => "MELVIVEXFEE";
            Gp.Answers["GetGpDiscountSetting"] = i => SetUp(new GpDiscountSetting());
            Gp.Answers["ExecuteScalar"] = i => (string)i.Arguments[0] == Container.Resolve<ISharedSqlQueryProvider>().CurrentSchemaVersionQuery
                ? Container.Resolve<IERPSqlQueryProvider>().CurrentScriptVersion : 1;
            Gp.Answers["GetSyncResultMetadata"] = i => Metadata((int)i.Arguments[0]);
            Gp.Answers["GetSyncResultSummary"] = i => Summary((int)i.Arguments[0]);

            Container.Register(
                Component.For<ISqlGPRepository, IERPRepository, IAccountingPackagePollingService, IEntityEmailService>()
                    .Instance(Gp.Double<ISqlGPRepository>(typeof(IERPRepository), typeof(IAccountingPackagePollingService))),
                Component.For<IDynamicsGPRepository>().Instance(Gp.Double<IDynamicsGPRepository>()),
                Component.For<IGPSessionFactory>().Instance(Gp.Double<IGPSessionFactory>()),
                Component.For<IVPSqlRepository>().Instance(vpSql ?? Gp.Double<IVPSqlRepository>()));
            _bootstrapper = new Bootstrapper(Container);
            _bootstrapper.InitializeContainer();
            // As LoadShell does, before the shell's view model reads it.
            MelvivexContext.Instance = Container.Resolve<IMelvivexContext>();
            PlayTheShell();
            Container.Resolve<IGPConnectionContextData>().SetGpCompanies(new[] { new GpSettingsCompany { CompanyDbName = Company, GpCompanyName = "Fabrikam" } });

            if (signIn)
            {
                SignIn();
                Assert.Equal("ann@example.com", MelvivexContext.Instance.SignedInUser);
                // The company's archive folder, as the first run's setup leaves it: the sync's result files go there.
                Container.Resolve<IGPSettingsContext>().ArchivePath = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(AgentProgram.UserFolder, "archive")).FullName;
            }
        }

        public GpBoundary Gp { get; } = new GpBoundary();
        public WindsorContainer Container { get; } = new WindsorContainer();
        public List<SyncRequestInfo> Requests { get; } = new List<SyncRequestInfo>();
        /// <summary>The rows the importers queued in GP (MELVIVEX.InQueue* tables).</summary>
        public List<object> InQueue { get; } = new List<object>();
        /// <summary>The screens the program sent to the shell to be placed, oldest first.</summary>
        public List<IViewModel> Shown { get; } = new List<IViewModel>();
        /// <summary>The sign-in prompts the program showed, oldest first.</summary>
        public List<object> Prompts { get; } = new List<object>();
        public List<string> Alerts { get; } = new List<string>();
        /// <summary>The user's answer to a question the program asks: yes.</summary>
        public Func<string, bool> Answer { get; set; } = question => true;
        /// <summary>The user's answer to an offer of a newer agent: remind me later.</summary>
        public Action<SyncAgentUpdateCustomMessage> OnUpdateOffered { get; set; } = x => x.NoAction();

        /// <summary>The bootstrapper's modules step (LoadModules), which Run takes after the shell is loaded.</summary>
        public void LoadModules() => _bootstrapper.LoadModules();

        /// <summary>The user signs in with these credentials (and closes a failure notice).</summary>
        public void SignIn(string user = "ann@example.com", string password = "Secret1")
        {
            _user = user;
            _password = password;
            _signedIn.Reset();
            Container.Resolve<IVpLogOnManager>().Execute(false);
            Assert.True(_signedIn.Wait(TimeSpan.FromSeconds(30)), "sign-in did not complete");
        }

        /// <summary>Runs a sync through the agent, as the ready-to-sync screen does.</summary>
        public void Sync(SyncOptionsEnum option)
        {
            var agent = Container.Resolve<ISyncAgent>();
            agent.Initialize();
            agent.Sync(new SyncOption(option));
        }

        public void Dispose()
        {
            Container.Dispose();
            Messenger.Reset();
            // The process-wide UI state a test's shell view model takes over (it is the window's) goes with the agent.
            NotificationManager.Instance = null;
            HelpMenuManager.Instance = null;
            DispatcherHelper.Reset();
        }

        private void PlayTheShell()
        {
            var messenger = Messenger.Default;
            NotificationManager.Instance = new Notifications(this);
            // As MainViewModel does: a screen that does not handle its own showing is placed in the main region.
            // (The shell's handlers are kept alive: the messenger holds a handler's target weakly.)
            messenger.Register<InvokeViewModelMessage>(this, x =>
            {
                if (x.ViewModel != null && x.ViewModel.OnInvoke()) return;
                lock (Shown) Shown.Add(x.ViewModel);
            }, keepTargetAlive: true);
            messenger.Register<SyncAgentUpdateCustomMessage>(this, x => OnUpdateOffered(x), keepTargetAlive: true);
            messenger.Register<YesNoWithActionsMessage>(this, x => messenger.Send(new CompletionMessage<YesNoWithActionsMessage, bool>(
                NotificationManager.Instance.SendConfirm(x.YesString, x.NoString, x.ConfirmPrompt)), x), keepTargetAlive: true);
            messenger.Register<CompletionMessage<IVpLogOnManager>>(this, _ => _signedIn.Set(), keepTargetAlive: true);
            messenger.Register<InvokeSignInViewModelMessage>(this, x =>
            {
                if (x.ViewModel == null) return;
                Prompts.Add(x.ViewModel);
                if (x.ViewModel is ChallengeCredentialsViewModel credentials)
                {
                    credentials.UserName = _user;
                    credentials.Password = _password;
                    credentials.SignInCommand.Execute(null);
                }
                (x.ViewModel as FailedLogOnViewModel)?.CloseCommand.Execute(null);
            }, keepTargetAlive: true);
        }

        /// <summary>Every flag of a GP setting record set.</summary>
        private static T SetUp<T>(T setting)
        {
            foreach (var flag in typeof(T).GetProperties().Where(x => x.PropertyType == typeof(bool)))
                flag.SetValue(setting, true);
            return setting;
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

        /// <summary>MELVIVEX.GetSyncSummaryMetadata: the sync request, completed when all its chunks are.</summary>
        private SyncResultMetadata Metadata(int syncRequestId)
        {
            var chunks = Requests.Where(x => x.SyncRequestId == syncRequestId).ToList();
            var request = Gp.Calls.Where(x => x.Method == "InsertSyncRequestEntry").Select(x => (SyncRequest)x.Result).LastOrDefault(x => x.Id == syncRequestId);
            return request == null ? null : new SyncResultMetadata
            {
                Id = syncRequestId, SyncOption = request.SyncOption, SyncBegin = DateTime.UtcNow, IsCompleted = chunks.All(x => x.IsCompleted), Status = chunks.Select(x => x.Status).LastOrDefault() ?? string.Empty
            };
        }

        /// <summary>
        /// MELVIVEX.GetSyncSummaryStatistics over what the sync wrote: per artifact saved (sync type and direction),
        /// the result rows of its type, those the response handlers insert over the queue ids the service imported
        /// and those they and the processors insert one by one (InsertSyncResult).
        /// </summary>
        private List<GPSyncResult> Summary(int syncRequestId)
        {
            var results = Gp.Calls.Where(x => x.Method == "ExecuteUpdate").Select(x => Gp.ParametersOf(x.Target))
                .Select(p => new
                {
                    Type = p.TryGetValue("SyncTypeCode", out var type) ? (string)type : null,
                    Rows = p.TryGetValue("Ids", out var ids) ? ((Array)ids).Length : p.ContainsKey("QueueID") ? 1 : 0,
                    Success = !p.TryGetValue("Result", out var result) || (bool)result
                }).ToList();
            return Gp.CallsOf("SaveSyncRequestArtifacts").Where(x => (int)x[0] == syncRequestId)
                .Select(x => new { Type = (string)x[3], Direction = x.Length == 8 ? (SyncDirection)x[4] : SyncDirection.ToMelvivex })
                .Distinct()
                .Select(a => new GPSyncResult
                {
                    SyncRequestId = syncRequestId, CompanyDB = Company, SyncType = a.Type, Direction = a.Direction,
                    Total = results.Where(r => r.Type == a.Type).Sum(r => r.Rows),
                    Success = results.Where(r => r.Type == a.Type && r.Success).Sum(r => r.Rows),
                    Failed = results.Where(r => r.Type == a.Type && !r.Success).Sum(r => r.Rows)
                }).ToList();
        }

        /// <summary>ApplicationBootstrapper's steps that need no WPF: the container, and the modules once the shell is loaded.</summary>
        private sealed class Bootstrapper : ApplicationBootstrapper
        {
            public Bootstrapper(IWindsorContainer container) : base(container)
            {
            }

            public new void InitializeContainer() => base.InitializeContainer();

            public new void LoadModules() => base.LoadModules();
        }

        /// <summary>The shell's notifications (MainViewModel's): alerts are noted, questions go to the user (<see cref="Answer"/>).</summary>
        private sealed class Notifications : NotificationManager
        {
            private readonly GpSync _sync;
            public Notifications(GpSync sync) { _sync = sync; }
            public override bool SendConfirm(string yesText, string noText, string messageText) => _sync.Answer(messageText);
            public override void SendAlert(string messageText, string buttonText = "OK") { lock (_sync.Alerts) _sync.Alerts.Add(messageText); }
            public override void SendAlertWithAction(string messageText, string buttonText) => SendAlert(messageText);
            public override void SendNotify(string messageText) => SendAlert(messageText);
        }
    }
}
