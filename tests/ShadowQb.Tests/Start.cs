using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using Castle.Windsor;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Composition;
using Melvivex.Shadow.Domain.Sync;
using MelvivexServer;
using Newtonsoft.Json.Linq;
using RalveVio.Core.ViewModel.SignIn;
using Xunit;

namespace ShadowQb.Tests
{
    /// <summary>
    /// The program's start as App does it, on a thread standing in for the UI thread, with the
    /// settings pointed at the web service stand-in and the user settings in a fresh folder.
    /// </summary>
    internal sealed class Start
    {
        public const string FirstCompany = "c0a80101-0000-4000-8000-000000000001";
        public const string SecondCompany = "c0a80101-0000-4000-8000-000000000002";

        public static readonly StubServer Server = StubServer.Start(0, JObject.Parse(@"{
            users: [ { userName: 'ann@example.com', password: 'Secret1', companies: [ '" + FirstCompany + "', '" + SecondCompany + @"' ] } ],
            companies: [ { id: '" + FirstCompany + "', name: 'Acme Supplies' }, { id: '" + SecondCompany + @"', name: 'Acme Trading' } ] }"));

        static Start()
        {
            var programFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ShadowQb.Tests." + Guid.NewGuid().ToString("N"))).FullName;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(programFolder, "config"));
            // The log file of the program's app.config lies under %APPDATA%, which Linux leaves unset.
            Environment.SetEnvironmentVariable("APPDATA", programFolder);
            PointAtServer("Melvivex.Shadow.DataAccess.Vp.Properties.Settings", "BulkServer", "SyncServer");
            PointAtServer("Melvivex.Shadow.Domain.Vp.Properties.CommonSettings", "SyncServer", "ApiServer");
        }

        public Start()
        {
            // Each start stands for a new run of the program, which maps and messages afresh.
            Messenger.Reset();
            AutoMapper.Mapper.Reset();
            // The application, current as in WPF: the program reads its version from it.
            Ui.Invoke(() => Melvivex.Shadow.Core.ShadowApp.Instance ?? new TestApp());
            Container = Ui.Invoke(() => new ApplicationBootstrapper().InitializeContainer());
            Regions = Container.Resolve<IMainWindowRegions>();
        }

        public static UiThread Ui { get; } = new UiThread();

        public IWindsorContainer Container { get; }

        public IMainWindowRegions Regions { get; }

        /// <summary>What MainWindow does once built: loads its view model.</summary>
        public void Load()
        {
            Ui.Invoke(() => Container.Resolve<Melvivex.Shadow.ViewModels.MainViewModel>().Load());
        }

        /// <summary>The user answers the sign-in screens: credentials, then the company to work in.</summary>
        public void SignIn(string password, int company, string user = "ann@example.com")
        {
            var credentials = Shown<ChallengeCredentialsViewModel>(r => r.AuthRegion);
            credentials.UserName = user;
            credentials.Password = password;
            Ui.Invoke(() => credentials.SignInCommand.Execute(null));
            if (company < 0)
                return;
            var companies = Shown<SelectMelvivexCompanyViewModel>(r => r.AuthRegion);
            companies.SelectedCompany = companies.Companies[company];
            Ui.Invoke(() => companies.SelectCommand.Execute(null));
        }

        /// <summary>Stores the company's QuickBooks file, as a finished setup does, in place of an earlier one.</summary>
        public void StoreProfile(string company, string path)
        {
            var profiles = Container.Resolve<Melvivex.Shadow.Client.Integration.IProfileManager>();
            foreach (var stored in profiles.Profiles.Where(p => p.Id == company).ToArray())
                profiles.RemoveProfile(stored);
            profiles.AddProfile(new Melvivex.Shadow.Client.Integration.UserProfile(company, path));
        }

        /// <summary>A QuickBooks company file on disk, for the stand-in to open.</summary>
        public static string NewCompanyFile()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".qbw");
            File.WriteAllText(path, string.Empty);
            return path;
        }

        /// <summary>Waits until the region shows a view model of type T, and returns it.</summary>
        public T Shown<T>(Func<IMainWindowRegions, ObservableObject> region) where T : class
        {
            for (var until = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < until; Thread.Sleep(20))
            {
                if (region(Regions) is T shown)
                    return shown;
            }

            throw new TimeoutException(typeof(T).Name + " was not shown; the region shows " + region(Regions));
        }

        private static void PointAtServer(string settingsType, params string[] names)
        {
            var settings = (ApplicationSettingsBase)typeof(Melvivex.Shadow.DataAccess.Vp.InvoiceClient).Assembly.GetType(settingsType).GetProperty("Default").GetValue(null);
            foreach (var name in names)
                settings[name] = Server.BaseUri;
        }
    }

    /// <summary>
    /// A thread that runs posted work one item at a time, as the WPF dispatcher does; MvvmLight's
    /// DispatcherHelper is bound to it.
    /// </summary>
    internal sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();

        public UiThread()
        {
            var ready = new ManualResetEventSlim();
            new Thread(() =>
            {
                SetSynchronizationContext(this);
                // The application, current as in WPF; the program reads its version from it.
                GalaSoft.MvvmLight.Threading.DispatcherHelper.Initialize();
                _current = this;
                ready.Set();
                foreach (var work in _work.GetConsumingEnumerable())
                    work();
            }) { IsBackground = true, Name = "UI" }.Start();
            ready.Wait();
        }

        public override void Post(SendOrPostCallback d, object state) => _work.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });

        /// <summary>
        /// Mono's WindowsBase leaves Dispatcher.BeginInvoke(Delegate, object[]) unimplemented; MvvmLight's
        /// DispatcherHelper calls it from worker threads. It is given the WPF behaviour: the delegate is
        /// queued to the dispatcher's thread, here the UI thread's queue.
        /// </summary>
        static UiThread()
        {
            var beginInvoke = typeof(System.Windows.Threading.Dispatcher).GetMethod("BeginInvoke", new[] { typeof(Delegate), typeof(object[]) });
            new HarmonyLib.Harmony("ShadowQb.Tests").Patch(beginInvoke, prefix: new HarmonyLib.HarmonyMethod(typeof(UiThread), nameof(BeginInvoke)));
        }

        private static bool BeginInvoke(Delegate method, object[] args)
        {
            _current.Post(_ => method.DynamicInvoke(args), null);
            return false;
        }

        private static UiThread _current;

        public void Invoke(Action action) => Invoke(() => { action(); return 0; });

        public T Invoke<T>(Func<T> func)
        {
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                _work.Add(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                // A fault on the UI thread fails the test instead of hanging the run.
                if (!done.Wait(TimeSpan.FromSeconds(60)))
                    throw new TimeoutException("The UI thread did not run the work within a minute.");
            }

            if (error != null)
                throw new AggregateException(error);
            return result;
        }
    }

    internal sealed class TestApp : Melvivex.Shadow.Core.ShadowApp
    {
    }

    [CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection
    {
    }
}
