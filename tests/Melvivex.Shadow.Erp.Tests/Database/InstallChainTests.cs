using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Castle.DynamicProxy;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.ContextData;
using Melvivex.GPResources;
using Melvivex.Services;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Managers;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Adapter.Shared.SharedResources;
using Melvivex.Shadow.Adapter.Shared.SqlService;
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Logging.Factories;
using Melvivex.Shadow.Core.Shadow.Repository;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Dynamics;
using Melvivex.Shadow.Dynamics.VpGPSyncDbUpdate;
using Melvivex.Shadow.ViewModels;
using Xunit;

namespace Melvivex.Shadow.Erp.Tests.Database
{
    /// <summary>
    /// The install and upgrade of the MELVIVEX objects, composed as the program composes them, with
    /// a recording repository at the SQL boundary (IVPSqlRepository) and the test playing the
    /// user on the view models and prompts the chain shows.
    /// </summary>
    public class InstallChainTests
    {
        private readonly List<string> _log = new List<string>();
        private readonly Messenger _messenger = new Messenger();
        private readonly GPConnectionContextData _context = new GPConnectionContextData { User = "gpuser" };
        private readonly SharedSqlQueryProvider _shared;
        private readonly GPSqlQueryProvider _scripts;
        private readonly RecordingRepository _repository;
        private readonly GpVpDatabaseService _service;
        private readonly VPDbObjectsCreator _objectsCreator;

        public InstallChainTests()
        {
            _context.SetGpCompanies(new[] { new GpSettingsCompany { CompanyDbName = "TWO", GpCompanyName = "Fabrikam" } });
            _shared = new SharedSqlQueryProvider(new SqlBatchSplitter(), _context);
            _scripts = new GPSqlQueryProvider(_context);
            _repository = new RecordingRepository(_log, _shared, _scripts);
            _service = new GpVpDatabaseService(_repository, _context, _shared, _scripts,
                new SharedTelemetryPublisher(_messenger, Proxy<ITimestampTelemetryFactory>(_ => null), Proxy<IErrorTelemetryFactory>(_ => null),
                                             Proxy<ITelemetryContextProvider>(_ => null), new SharedExceptionInformationProvider()));
            var filterSettings = Proxy<ISyncFilterSettingsService>(m => m.Name == "InsertUpdateSyncFilterSettings" ? (object)0 : null);
            _objectsCreator = new VPDbObjectsCreator(_messenger, SharedViewModels, _service, filterSettings, new SharedStringResources());

            // The user: asked for database owner access, gives it; asked to confirm a backup, ticks the box
            // and creates; asked to update the database objects, answers yes.
            _messenger.Register<InvokeViewModelMessage>(this, m =>
            {
                if (m.ViewModel is IDboAccessRequestViewModel access)
                {
                    _log.Add("owner access asked");
                    access.CompletionSource.SetResult(true);
                }
                if (m.ViewModel is BackupERPDatabaseViewModel backup)
                {
                    _log.Add("backup confirmed");
                    backup.BackupConfirmed = true;
                    backup.CreateCommand.Execute(null);
                }
            });
            _messenger.Register<YesNoWithActionsMessage>(this, m =>
            {
                _log.Add("update confirmed");
                _messenger.Send(new CompletionMessage<YesNoWithActionsMessage, bool>(true), m);
            });
        }

        private ISharedViewModelFactory SharedViewModels => Proxy<ISharedViewModelFactory>(m =>
            m.Name == "get_BackupERPDatabase" ? new BackupERPDatabaseViewModel(new GPStringResources(), Proxy<IApplicationCloser>(_ => null)) : null);

        private VPDbInstallManager InstallChain()
        {
            var access = new DboAccessManager(_messenger, Proxy<IERPViewModelFactory>(m =>
                m.Name == "get_DboAccessRequest" ? new DboAccessRequest() : null));
            var strings = new SharedStringResources();
            var versionHistory = Proxy<ISyncAgentVersionHistoryService>(m => { _log.Add("initialise"); return null; });
            var filterSettings = Proxy<ISyncFilterSettingsService>(m => m.Name == "InsertUpdateSyncFilterSettings" ? (object)0 : null);
            return new VPDbInstallManager(_service,
                new VPDbElevatedCreatorManager(access,
                    new VPDbCreatorManager(_messenger, SharedViewModels,
                        new VPDbCreateSequenceManager(
                            new VPDbSchemaCreator(_messenger, SharedViewModels, _service, strings),
                            new VPDbRoleCreator(_messenger, SharedViewModels, _service, strings),
                            new VPSchemaAccessManager(_service, new VpDbGrantorManager(access, new VPSchemaGrantor(_messenger, SharedViewModels, _service, strings))),
                            _objectsCreator,
                            new VPDbObjectsInitializerManager(_messenger, SharedViewModels,
                                new VPDbObjectsInitializer(Proxy<IFileVersionExtractor>(_ => "3.1.0.0"), versionHistory, filterSettings), strings)))));
        }

        [Fact]
        public void A_company_database_without_the_schema_gets_schema_role_access_objects_and_initialisation_in_order()
        {
            InstallChain().Execute();

            Assert.Equal(new[]
            {
                "owner access asked", "backup confirmed", "schema", "role", "owner access asked", "access",
                "objects of version 1", "history 1", "objects of version 2", "history 2", "initialise"
            }, _log);
        }

        [Fact]
        public void A_company_database_with_the_schema_is_left_as_it_is()
        {
            _repository.SchemaInstalled = true;
            _repository.Version = 2;

            InstallChain().Execute();

            Assert.Empty(_log);
        }

        [Fact]
        public void A_newer_script_version_runs_only_the_newer_scripts_after_the_user_confirms()
        {
            _repository.SchemaInstalled = true;
            _repository.Version = 1;
            var closer = Proxy<IApplicationCloser>(m => { _log.Add("closed"); return null; });

            new VPDbObjectsVersionManager(new VPSchemaVersionValidator(_service, _scripts),
                new VPDbObjectsUpgradeManager(_messenger, new SharedStringResources(), _objectsCreator, closer)).Execute();

            Assert.Equal(new[] { "update confirmed", "objects of version 2", "history 2" }, _log);
        }

        private static T Proxy<T>(Func<System.Reflection.MethodInfo, object> answer) where T : class =>
            new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new Answer(answer));

        private class Answer : IInterceptor
        {
            private readonly Func<System.Reflection.MethodInfo, object> _answer;
            public Answer(Func<System.Reflection.MethodInfo, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation)
            {
                var type = invocation.Method.ReturnType;
                invocation.ReturnValue = _answer(invocation.Method) ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
            }
        }

        /// <summary>The owner access request as the DboAccessManager waits on it.</summary>
        private class DboAccessRequest : IDboAccessRequestViewModel
        {
            public System.Threading.Tasks.TaskCompletionSource<bool> CompletionSource { get; } = new System.Threading.Tasks.TaskCompletionSource<bool>();
            public bool OnInvoke() => true;
            public Action<Action> InvokeOnUI => a => a();
            public string ConfirmExitMessage => string.Empty;
            public string ViewModelIdentifier => "DboAccessRequest";
        }

        /// <summary>Answers the detection queries from its state and names each batch list it runs.</summary>
        private class RecordingRepository : IVPSqlRepository
        {
            private readonly List<string> _log;
            private readonly SharedSqlQueryProvider _shared;
            private readonly GPSqlQueryProvider _scripts;

            public RecordingRepository(List<string> log, SharedSqlQueryProvider shared, GPSqlQueryProvider scripts)
            {
                _log = log;
                _shared = shared;
                _scripts = scripts;
            }

            public bool SchemaInstalled { get; set; }
            public bool RoleInstalled { get; set; }
            public bool Owner { get; set; }
            public int Version { get; set; }

            public void ExecuteQueries(List<string> queries)
            {
                if (queries.SequenceEqual(_shared.CreateVPSchemaQueries)) { _log.Add("schema"); return; }
                if (queries.SequenceEqual(_shared.CreateVPRoleQueries)) { _log.Add("role"); RoleInstalled = true; return; }
                if (queries.SequenceEqual(_scripts.GrantVPSchemaQueries)) { _log.Add("access"); Owner = true; return; }
                var history = Regex.Match(queries.Count == 1 ? queries[0] : string.Empty, @"\[SchemaHistory\].*?,\s*(\d+)\s*,", RegexOptions.Singleline);
                if (history.Success)
                {
                    Version = int.Parse(history.Groups[1].Value);
                    _log.Add("history " + Version);
                    return;
                }
                var version = Enumerable.Range(1, _scripts.CurrentScriptVersion)
                    .Single(v => queries.SequenceEqual(_scripts.CreateVPDatabaseObjects(_scripts.GetDatabaseScriptFileNames(v))));
                _log.Add("objects of version " + version);
            }

            public object ExecuteScalar(string query)
            {
                if (query == _shared.MelvivexSchemaExistQuery) return SchemaInstalled ? 1 : 0;
                if (query == _shared.MelvivexRoleExistQuery) return SchemaInstalled || RoleInstalled ? 1 : 0;
                if (query == _shared.ValidateSchemaOwnershipQuery) return SchemaInstalled || Owner ? 1 : 0;
                if (query == _shared.CurrentSchemaVersionQuery) return Version;
                throw new InvalidOperationException("Unexpected query: " + query);
            }
        }
    }
}
