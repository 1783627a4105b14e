/*
 * Runs the install and upgrade chain for the database objects while recording everything in one
 * ordered log. A RecordingRepository answers the detection queries from its own flags and names
 * each batch list it is given. The GP doubles pass every credential check and record the
 * initialisation. A Messenger handler plays the user on the owner access and backup screens. Tests
 * set the repository's starting state, run the install manager or the version manager, and compare
 * the log with the expected sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.ContextData;
using Melvivex.Shadow.Adapter.GP.ViewModels;
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Repository;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Erp.Tests.Sync;
using Xunit;

namespace Melvivex.Shadow.Erp.Tests.Database
{
    /// <summary>
    /// The install and upgrade of the MELVIVEX objects, resolved from the program's container, with a recording
    /// repository at the scripts' SQL boundary (IVPSqlRepository) and the agent's GP database doubles (the owner
    /// access check and the initialisation go through ISqlGPRepository); the test plays the user on the screens
    /// and questions the chain shows.
    /// </summary>
    public class InstallChainTests
    {
        /// <summary>
        /// The repository, the GP answers and the screen handler all append here, so one list keeps
        /// their true interleaving.
        /// </summary>
        private readonly List<string> _log = new List<string>();
        /// <summary>
        /// Built in the constructor so a test can set SchemaInstalled and Version before Agent
        /// wires it into the container.
        /// </summary>
        private readonly RecordingRepository _repository;

        public InstallChainTests()
        {
            _repository = new RecordingRepository(_log);
        }

        /// <summary>
        /// The user: asked for database owner access, gives it (or, at the given ask, goes back); asked to confirm
        /// a backup, ticks the box and creates; asked to update the database objects, answers yes.
        /// </summary>
        private GpSync Agent(int ownerAccessRefusedAt = 0)
        {
            var agent = new GpSync(signIn: false, vpSql: _repository);
            // The repository recognises batches by comparing them with these providers' lists, so
            // both must be set before any install step runs.
            _repository.Shared = agent.Container.Resolve<ISharedSqlQueryProvider>();
            _repository.Scripts = agent.Container.Resolve<IERPSqlQueryProvider>();
            agent.Container.Resolve<IGPConnectionContextData>().User = "gpuser";
            // Every credential check passes, so only the user going back on the owner access
            // screen can stop the install.
            agent.Gp.Answers["VerifySysAdminCredentials"] = i => AdminCredentialsValidationResult.HasAccess;
            // Records the initialisation's first argument, which the first test expects to be
            // 0.0.0.0.
            agent.Gp.Answers["UpdateSyncAgentVersionHistory"] = i => { _log.Add("initialise " + i.Arguments[0]); return null; };
            agent.Answer = question => { _log.Add("update confirmed"); return true; };
            // Messenger.Default delivers on Send, so the user's answers happen inside the chain's
            // own call. The strong reference keeps this handler from being collected.
            Messenger.Default.Register<InvokeViewModelMessage>(this, m =>
            {
                if (m.ViewModel is GPDboAccessRequestViewModel access)
                {
                    _log.Add("owner access asked");
                    // The count includes the ask just logged, so ownerAccessRefusedAt 2 refuses
                    // the second ask. The default 0 never matches, and every ask is granted.
                    if (_log.Count(x => x == "owner access asked") == ownerAccessRefusedAt)
                    {
                        access.PreviousCommand.Execute(null);
                        return;
                    }
                    access.AdminUserId = "sa";
                    access.AdminPassword = "Secret3";
                    access.NextCommand.Execute(null);
                }
                if (m.ViewModel is BackupERPDatabaseViewModel backup)
                {
                    _log.Add("backup confirmed");
                    backup.BackupConfirmed = true;
                    backup.CreateCommand.Execute(null);
                }
            }, keepTargetAlive: true);
            return agent;
        }

        [Fact]
        public void A_company_database_without_the_schema_gets_schema_role_access_objects_and_initialisation_in_order()
        {
            using (var agent = Agent())
            {
                agent.Container.Resolve<IVPDbInstallManager>().Execute();

                // Owner access is asked twice: before the backup, and again after the role, right
                // before access is granted. The objects of each version are followed by that
                // version's history row.
                Assert.Equal(new[]
                {
                    "owner access asked", "backup confirmed", "schema", "role", "owner access asked", "access",
                    "objects of version 1", "history 1", "objects of version 2", "history 2", "initialise 0.0.0.0"
                }, _log);
                // The owner's credentials were those the user gave.
                Assert.Equal("sa", agent.Container.Resolve<IGPConnectionContextData>().AdminUser);
            }
        }

        [Fact]
        public void Owner_access_refused_when_asked_again_stops_the_install_before_the_access_is_granted()
        {
            using (var agent = Agent(ownerAccessRefusedAt: 2))
            {
                Assert.Throws<OperationCanceledException>(() => agent.Container.Resolve<IVPDbInstallManager>().Execute());
            }

            // The refusal at the second ask ends the chain with OperationCanceledException, so
            // nothing after that ask is logged.
            Assert.Equal(new[] { "owner access asked", "backup confirmed", "schema", "role", "owner access asked" }, _log);
        }

        [Fact]
        public void A_company_database_with_the_schema_is_left_as_it_is()
        {
            // With the schema present, the repository also reports the role and ownership as
            // present. Version 2 is the last version the first test runs, so no screen, batch or
            // initialisation occurs.
            _repository.SchemaInstalled = true;
            _repository.Version = 2;

            using (var agent = Agent())
            {
                agent.Container.Resolve<IVPDbInstallManager>().Execute();
            }

            Assert.Empty(_log);
        }

        [Fact]
        public void A_newer_script_version_runs_only_the_newer_scripts_after_the_user_confirms()
        {
            _repository.SchemaInstalled = true;
            // Version 1 is recorded, so only version 2's objects and history may run, and only
            // after the update question is answered.
            _repository.Version = 1;

            using (var agent = Agent())
            {
                // The objects version manager runs on its own here, so no schema, role or access
                // step is logged.
                agent.Container.Resolve<IVPDbObjectsVersionManager>().Execute();
            }

            Assert.Equal(new[] { "update confirmed", "objects of version 2", "history 2" }, _log);
        }

        /// <summary>Answers the detection queries from its state and names each batch list it runs.</summary>
        private class RecordingRepository : IVPSqlRepository
        {
            private readonly List<string> _log;

            public RecordingRepository(List<string> log)
            {
                _log = log;
            }

            public ISharedSqlQueryProvider Shared { get; set; }
            public IERPSqlQueryProvider Scripts { get; set; }
            public bool SchemaInstalled { get; set; }
            public bool RoleInstalled { get; set; }
            public bool Owner { get; set; }
            public int Version { get; set; }

            /// <summary>
            /// Identifies the batch list by exact sequence equality with the provider lists, in
            /// this order: schema, role, access, a history insert, then one version's objects.
            /// </summary>
            public void ExecuteQueries(List<string> queries)
            {
                if (queries.SequenceEqual(Shared.CreateVPSchemaQueries)) { _log.Add("schema"); return; }
                // Creating the role and granting access flip the flags that ExecuteScalar reports,
                // so later detection queries see the change.
                if (queries.SequenceEqual(Shared.CreateVPRoleQueries)) { _log.Add("role"); RoleInstalled = true; return; }
                if (queries.SequenceEqual(Scripts.GrantVPSchemaQueries)) { _log.Add("access"); Owner = true; return; }
                // Only a single-query batch is tested. The number between the first commas after
                // [SchemaHistory] becomes Version; for example, text with ", 2," after
                // [SchemaHistory] sets Version to 2 and logs "history 2".
                var history = Regex.Match(queries.Count == 1 ? queries[0] : string.Empty, @"\[SchemaHistory\].*?,\s*(\d+)\s*,", RegexOptions.Singleline);
                if (history.Success)
                {
                    Version = int.Parse(history.Groups[1].Value);
                    _log.Add("history " + Version);
                    return;
                }
                // Anything else must equal exactly one version's object batches; Single throws for
                // an unknown list and fails the test.
                var version = Enumerable.Range(1, Scripts.CurrentScriptVersion)
                    .Single(v => queries.SequenceEqual(Scripts.CreateVPDatabaseObjects(Scripts.GetDatabaseScriptFileNames(v))));
                _log.Add("objects of version " + version);
            }

            public object ExecuteScalar(string query)
            {
                if (query == Shared.MelvivexSchemaExistQuery) return SchemaInstalled ? 1 : 0;
                // An installed schema implies the role and ownership, so a test needs only
                // SchemaInstalled to skip those steps.
                if (query == Shared.MelvivexRoleExistQuery) return SchemaInstalled || RoleInstalled ? 1 : 0;
                if (query == Shared.ValidateSchemaOwnershipQuery) return SchemaInstalled || Owner ? 1 : 0;
                if (query == Shared.CurrentSchemaVersionQuery) return Version;
                // Any other query fails the test, so a new detection query in the chain surfaces
                // here.
                throw new InvalidOperationException("Unexpected query: " + query);
            }
        }
    }
}
