/*
 * Drives the agent's jobs through the container that GpSync composes. Each test works through
 * sync.Gp.Answers, which hands back, per call name, what GP would return from the call's
 * arguments, and through GpSync.Server, which holds the seeded Melvivex data and collects the
 * telemetry posted to it. Each test opens a GpSync in a using block, seeds answers, files or
 * server data, then resolves the job or view model from the container and runs it. It checks the
 * messages, the stored state, the files or the posted reports. Work that finishes off the test
 * thread is awaited with a CountdownEvent, SpinWait or a polling loop, each with a time limit.
 * Temporary files are deleted in finally blocks.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using log4net;
using log4net.Config;
using Melvivex.Shadow.Adapter.Shared.ViewModels.Settings;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Core.Shadow.Services.ImportEmails;
using Melvivex.Shadow.Core.Shadow.Services.Polling;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Erp.Tests.Sync;
using Melvivex.Shadow.OAuth;
using Melvivex.Shadow.SyncExtension;
using Melvivex.Shadow.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Melvivex.Shadow.Erp.Tests.Jobs
{
    /// <summary>
    /// The agent's jobs around the sync: preview polling, settings, e-mail import, update, error report, extensions
    /// and telemetry, from the program's composition on the web service stand-in with <see cref="GpBoundary"/> in
    /// place of the GP database.
    /// </summary>
    public class AgentJobsTests
    {
        /// <param name="payments">The vendor payments settled in Melvivex today (one date chunk); beyond 1, the company is a
        /// busy one of its own, whose user is eve@example.com.</param>
        [Theory]
        [InlineData(1)]
        [InlineData(501)]
        public void Polling_publishes_the_counts_waiting_in_GP_and_the_payments_and_receipts_waiting_in_Melvivex(int payments)
        {
            using (var sync = new GpSync())
            {
                // Only the 501 case seeds eve and her own company: 501 payments of amount 1, sent
                // today, and one receipt. The 1 case signs in as ann and relies on the data GpSync
                // already holds.
                if (payments > 1)
                    GpSync.Server.AddSeed(new JObject
                    {
                        ["users"] = JArray.Parse("[ { userName: 'eve@example.com', password: 'Secret1', companies: [ 'c0a80101-0000-4000-8000-000000000002' ] } ]"),
                        ["companies"] = new JArray(new JObject
                        {
                            ["id"] = "c0a80101-0000-4000-8000-000000000002", ["name"] = "Acme Supplies",
                            ["payments"] = new JArray(Enumerable.Range(1, payments).Select(i => new JObject
                                { ["Id"] = Guid.NewGuid(), ["SettlementId"] = Guid.NewGuid(), ["Amount"] = 1m, ["Status"] = "Sent", ["SentDate"] = DateTime.Today.ToString("yyyy-MM-dd") })),
                            ["receipts"] = JArray.Parse("[ { Id: 'c0a80101-0000-4000-8000-0000000002e1', ReferenceNumber: 'R-502', ReceivedDate: '" + DateTime.Today.ToString("yyyy-MM-dd") + "', PayorRemittanceSummary: { Paid: 40.00 } } ]")
                        })
                    });
                // GP's waiting records by type; any other type asked for gets 0, so the three
                // counts sum to 6.
                var waiting = new Dictionary<Type, int> { [typeof(GPPayable)] = 3, [typeof(GPVendor)] = 1, [typeof(GPReceivable)] = 2 };
                // The answer looks up the record type that GetPreviewInfo is called with, which is
                // its first argument.
                sync.Gp.Answers["GetPreviewInfo"] = i => new SyncPreviewInfo { NoOfRecords = waiting.TryGetValue((Type)i.Arguments[0], out var count) ? count : 0 };
                var messenger = sync.Container.Resolve<IMessenger>();
                // Three signals: the polling result, then the payables completion and the
                // receivables completion. Wait returns false if any is missing after 20 seconds.
                var polled = new CountdownEvent(3);
                IDictionary<Type, int> counts = null;
                int payables = -1, receivables = -1;
                // keepTargetAlive makes the messenger hold the lambdas strongly; they capture
                // locals and have no other owner that would keep them from being collected.
                messenger.Register<PollingResultMessage>(this, x => { counts = x.Results; polled.Signal(); }, keepTargetAlive: true);
                messenger.Register<CompletionMessage<IPayablesSyncPreviewPollingService, int>>(this, x => { payables = x.Context; polled.Signal(); }, keepTargetAlive: true);
                messenger.Register<CompletionMessage<IReceivablesSyncPreviewPollingService, int>>(this, x => { receivables = x.Context; polled.Signal(); }, keepTargetAlive: true);
                // As App and LoadShell do: the UI dispatcher and the shell's view model, whose handlers must outlive a
                // collection. The user has put off the newer agent (the shell offers it in a dialog), and signs in again.
                DispatcherHelper.Initialize();
                // Keeping the shell in a local while forcing a collection shows whether handlers
                // it registered survive once only the messenger refers to them.
                var shell = sync.Container.Resolve<MainViewModel>();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                sync.Container.Resolve<ISyncAgentContext>().SetIsRemindMeLaterSelected(true);
                sync.SignIn(payments > 1 ? "eve@example.com" : "ann@example.com");

                // Runs the sync workflow before the two explicit poll requests below.
                sync.Container.Resolve<ISyncWorkflowManager>().Execute();
                // The payables and receivables menus ask for their previews.
                messenger.Send(new SyncPreviewPollNowMessage(SyncOptionsEnum.AccountsPayable));
                messenger.Send(new SyncPreviewPollNowMessage(SyncOptionsEnum.AccountsReceivable));

                // The handlers fill counts, payables and receivables on other threads, so these
                // are read only after all three signals.
                Assert.True(polled.Wait(TimeSpan.FromSeconds(20)));
                Assert.True(shell.ShowDashboardCommand.CanExecute(null));
                Assert.Equal("Melvivex Sync Agent - Acme Supplies", shell.Title);
                messenger.Send(new SwitchCompanyMessage());
                // Ordered vendor, payables, receivables to match the seeded 1, 3 and 2.
                Assert.Equal(new[] { 1, 3, 2 }, new[] { counts[typeof(GPVendor)], counts[typeof(GPPayable)], counts[typeof(GPReceivable)] });
                Assert.Equal(6, counts.Values.Sum());
                // GP's vendor and payables (1 + 3) and the vendor payments settled in Melvivex.
                Assert.Equal(4 + payments, payables);
                // GP's receivables (2) and the customer's payment received in Melvivex.
                Assert.Equal(3, receivables);
            }
        }

        /// <param name="searchedAway">Before saving, the user searches for the other vendor, so the changed one is hidden.</param>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void A_saved_vendor_filter_is_read_back(bool searchedAway)
        {
            using (var sync = new GpSync())
            {
                // stored stands in for GP's filter table; both answers go through Copy, so edits
                // in the view model reach it only through an upsert.
                var stored = new List<TradingPartnerFilterSetting> { Vendor("V100"), Vendor("V200") };
                sync.Gp.Answers["GetTradingPartnerFilterSettings"] = i => stored.Where(x => x.PartnerType == (PartnerTypeEnum)i.Arguments[0]).Select(Copy).ToList();
                // Each upserted setting replaces the stored one with the same Id and is appended
                // at the end, so the list order can change; the assertion sorts by Id.
                sync.Gp.Answers["UpsertTradingPartnerFilterSettings"] = i =>
                {
                    foreach (var setting in (IEnumerable<TradingPartnerFilterSetting>)i.Arguments[0])
                    {
                        stored.RemoveAll(x => x.Id == setting.Id);
                        stored.Add(Copy(setting));
                    }
                    // The upsert call's answer is null.
                    return null;
                };
                var settings = (SettingsViewModel)sync.Container.Resolve<ISharedViewModelFactory>().Settings(SettingsTabEnum.Payables);
                settings.VendorSettings.LoadedCommand.Execute(null);
                // With searchedAway, the search hides the changed V200 before saving, yet the save
                // must still store it as disabled.
                settings.VendorSettings.EntityList.Single(x => x.Id == "V200").SyncEnabled = false;
                if (searchedAway)
                    settings.VendorSettings.EntitySearchPhrase = "V100";
                settings.VendorSettings.SaveCommand.Execute(null);
                // Refresh reads back through GetTradingPartnerFilterSettings, so the assertion
                // checks what was stored, not the edited list.
                settings.VendorSettings.RefreshCommand.Execute(null);

                Assert.Equal((int)SettingsTabEnum.Payables, settings.TabIndex);
                Assert.Equal(new[] { "V100 True", "V200 False" }, settings.VendorSettings.EntityList.OrderBy(x => x.Id).Select(x => x.Id + " " + x.SyncEnabled));
            }
        }

        [Fact]
        public void Importing_emails_updates_a_new_address_skips_one_GP_holds_and_logs_an_unknown_vendor()
        {
            using (var sync = new GpSync())
            {
                // The addresses GP already holds for each vendor.
                sync.Gp.Answers["QueryExistingEmails"] = i => new[] { new EntityEmails("V100", new[] { "old@paper.com" }), new EntityEmails("V200", new[] { "sales@ink.com" }) }.ToList();
                // As MELVIVEX.UpsertEntityEmail answers: a vendor without a primary address is refused.
                sync.Gp.Answers["UpdateEntityEmail"] = i => (string)i.Arguments[1] == "V999" ? "NOADDRESS: V999 has no primary address." : "Success";
                var csv = Path.GetTempFileName();
                // v100 is in lower case and still matches V100. V200 repeats an address GP holds.
                // V999 is not among the existing vendors.
                File.WriteAllLines(csv, new[] { "Vendor ID,Emails", "v100,ann@paper.com", "V200,sales@ink.com", "V999,bob@nowhere.com" });

                var result = sync.Container.Resolve<IImportEmailsIntoErpService>().ImportEmails(csv, PartnerTypeEnum.Vendor);

                try
                {
                    // Only V100 and V999 are sent: V100 gets the new address ahead of the one GP
                    // held, joined by a semicolon, and V200 is skipped. Arguments 1 and 2 are the
                    // vendor id and the addresses.
                    Assert.Equal(new[] { "V100 ann@paper.com;old@paper.com", "V999 bob@nowhere.com" }, sync.Gp.CallsOf("UpdateEntityEmail").Select(x => x[1] + " " + x[2]));
                    // V100 succeeds and V999 is refused, which gives one success and one failure.
                    Assert.Equal(new[] { 1, 1 }, new[] { result.SuccessCount, result.FailureCount });
                    // The error log holds a header and one row per refused vendor, with GP's
                    // message.
                    Assert.Equal(new[] { "Vendor ID,Email,Message", "V999,bob@nowhere.com,NOADDRESS: V999 has no primary address." }, File.ReadAllLines(result.ErrorLogFilePath));
                }
                finally
                {
                    File.Delete(csv);
                    File.Delete(result.ErrorLogFilePath);
                }
            }
        }

        [Fact]
        public void A_newer_agent_on_the_service_is_offered_and_downloaded()
        {
            using (var sync = new GpSync())
            {
                // The installer file the service offers, with the content the download must
                // produce.
                File.WriteAllText(GpSync.AgentInstaller, "agent 99.0");
                var target = Path.GetTempFileName();
                // A file chosen for overwriting, longer than the new installer.
                File.WriteAllText(target, "an older and longer installer");
                SyncAgentUpdateCustomMessage offer = null;
                // The user is asked (the agent, Shadow.exe, is of version 0.0.0.0).
                sync.OnUpdateOffered = x => offer = x;

                try
                {
                    // The check must report an update and must raise the offer through
                    // OnUpdateOffered.
                    Assert.True(sync.Container.Resolve<ISyncAgentVersionChecker>().ShouldSyncAgentUpdate());
                    Assert.NotNull(offer);

                    // The user takes the download and saves the installer over the older file. (Its end is reported
                    // on the UI dispatcher, which the tests do not run: the file is watched instead.)
                    sync.Container.Resolve<IDownloadAgentRequest>().Execute(new Download(target));

                    // Read returns null while the file is held open, so the spin keeps trying. The
                    // exact match also proves the older, longer content was not left behind as a
                    // tail. On timeout, the message shows the last read.
                    Assert.True(SpinWait.SpinUntil(() => Read(target) == "agent 99.0", TimeSpan.FromSeconds(20)), Read(target));
                }
                finally
                {
                    File.Delete(target);
                    File.Delete(GpSync.AgentInstaller);
                }
            }
        }

        [Fact]
        public void An_error_report_reaches_the_service()
        {
            using (new GpSync())
            {
                // Reports posted before this test are skipped, so Single demands exactly one new
                // report.
                var sent = GpSync.Server.Telemetry.Count;
                var dialog = new SendErrorReportViewModel { Error = new InvalidOperationException("The ledger went away") };

                dialog.ReportCommand.Execute(null);
                dialog.FollowUp = true;
                dialog.CloseCommand.Execute(null);

                var report = GpSync.Server.Telemetry.Skip(sent).Single();
                Assert.Contains("The ledger went away", report);
                Assert.Contains("\"Contact\":\"ann@example.com\"", report);
                Assert.True(dialog.DialogResult);
            }
        }

        [Fact]
        public void An_extension_in_the_extensions_folder_is_listed_for_approval_and_one_without_its_description_is_not()
        {
            using (var sync = new GpSync())
            {
                // The extensions folder under the agent's user folder, which the test creates.
                var folder = Path.Combine(CurrentUserPath.MelvivexAppPath, "extensions");
                Directory.CreateDirectory(folder);
                // Only LedgerExport carries ExtensionDescription; Unnamed implements the same
                // interface without it.
                var files = new[]
                {
                    Compile(Path.Combine(folder, "LedgerExport.dll"), "[ExtensionDescription(Name = \"Ledger export\")] public class LedgerExport"),
                    Compile(Path.Combine(folder, "Unnamed.dll"), "public class Unnamed")
                };
                try
                {
                    // The program's start: the modules, then the shell's ApplicationReady (MainWindow.StartApplication).
                    sync.LoadModules();
                    // Sent on the default messenger, as the shell does once it has started.
                    Messenger.Default.Send(new ApplicationReady());

                    // The approval screen is placed in the main region.
                    var approval = Assert.IsType<SyncExtensionViewModel>(sync.Shown.Last());
                    // Only the described extension is listed, under the Name from its attribute.
                    Assert.Equal(new[] { "Ledger export" }, approval.Items.Select(x => x.Name));
                }
                finally
                {
                    // Only the compiled files are deleted; the folder is left in place.
                    files.ToList().ForEach(File.Delete);
                }
            }
        }

        [Fact]
        public void What_the_agent_reports_reaches_the_service_through_its_telemetry_log()
        {
            using (var sync = new GpSync())
            {
                // As above, only telemetry posted after this point counts.
                var sent = GpSync.Server.Telemetry.Count;
                // As App does: log4net from the program's configuration (Shadow.exe.config).
                XmlConfigurator.Configure(new FileInfo(typeof(ApplicationBootstrapper).Assembly.Location + ".config"));
                try
                {
                    // Loads the modules before publishing, as the program does at start.
                    sync.LoadModules();
                    // As MainViewModel reports the dashboard shown.
                    sync.Container.Resolve<CoreTelemetryPublisher>().PublishSingleValueTelemetryMessage("ShowDashboard");

                    string posted = null;
                    // Checks every 20 ms for up to 10 seconds until a report naming ShowDashboard
                    // arrives.
                    for (var until = DateTime.UtcNow.AddSeconds(10); posted == null && DateTime.UtcNow < until; Thread.Sleep(20))
                        posted = GpSync.Server.Telemetry.Skip(sent).FirstOrDefault(x => x.Contains("ShowDashboard"));
                    Assert.NotNull(posted);
                    // The posted report is JSON whose LogLevel is Info.
                    Assert.Equal("Info", (string)JObject.Parse(posted)["LogLevel"]);
                }
                finally
                {
                    // Clears the log4net configuration so that later tests do not log through its
                    // appenders.
                    LogManager.ResetConfiguration();
                }
            }
        }

        /// <summary>
        /// A vendor setting with both sync and documents enabled, as seeded for V100 and V200.
        /// </summary>
        private static TradingPartnerFilterSetting Vendor(string id) => new TradingPartnerFilterSetting
        {
            Id = id, Name = "Vendor " + id, Company = "Fabrikam", SyncEnabled = true, DocumentsEnabled = true, PartnerType = PartnerTypeEnum.Vendor
        };

        /// <summary>
        /// Copies every field the filter settings carry, so the stored and the shown settings never
        /// share an instance.
        /// </summary>
        private static TradingPartnerFilterSetting Copy(TradingPartnerFilterSetting x) => new TradingPartnerFilterSetting
        {
            Id = x.Id, Name = x.Name, Email = x.Email, Company = x.Company, SyncEnabled = x.SyncEnabled, DocumentsEnabled = x.DocumentsEnabled, PartnerType = x.PartnerType
        };

        private static string Read(string path)
        {
            // Returns null when the file cannot be read yet, as while the download still writes
            // it.
            try { return File.ReadAllText(path); }
            catch (IOException) { return null; }
        }

        private static string Compile(string path, string declaration)
        {
            // The output assembly goes to path and references only System.dll and the assembly
            // that defines ISyncExtension.
            var parameters = new CompilerParameters(new[] { "System.dll", typeof(ISyncExtension).Assembly.Location }, path);
            // Completes the declaration into a class with empty Initialize and Dispose, which is
            // enough to implement ISyncExtension.
            var results = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(parameters,
                "using Melvivex.Shadow.SyncExtension; " + declaration + " : ISyncExtension { public void Initialize() { } public void Dispose() { } }");
            // Compile errors fail the test, with each error listed in the message.
            Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>()));
            return path;
        }

        /// <summary>The download manager's part once the user has chosen where the installer goes.</summary>
        private sealed class Download : IDownloadAgentHandler
        {
            /// <summary>
            /// Gives only the target file; progress and success are ignored because the test
            /// watches the file instead.
            /// </summary>
            public Download(string targetFileName) { TargetFileName = targetFileName; }
            public string TargetFileName { get; }
            public void HandleDownloadProgress(int percentage) { }
            public void HandleDownloadSuccess() { }
        }
    }
}
