using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Interop.QBFC11;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Service;
using Melvivex.Shadow.ViewModels;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;
using Xunit;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// A signed-in user with a QuickBooks company file open and the home view shown.
    /// </summary>
    internal sealed class Job : IDisposable
    {
        private readonly Start _start = new Start();
        private readonly string _path;

        /// <param name="user">The user who signs in (password Secret1), to the first company offered.</param>
        /// <param name="path">The company file of an earlier run, to open again; a new one by default.</param>
        public Job(string user = "ann@example.com", string path = null)
        {
            _path = path ?? ShadowQb.Tests.Start.NewCompanyFile();
            // A new run of the program starts with an empty process-wide cache (accounts and
            // preferences of the last company file are kept there).
            foreach (var entry in System.Runtime.Caching.MemoryCache.Default.ToList())
                System.Runtime.Caching.MemoryCache.Default.Remove(entry.Key);
            // The client's version is read from ShadowApp.Instance: a ShadowApp stands as the
            // current application, as App does.
            var shadowApp = typeof(VpUserSignInControllerBase).Assembly.GetType("Melvivex.Shadow.Core.ShadowApp");
            var tb = System.Reflection.Emit.AssemblyBuilder.DefineDynamicAssembly(new System.Reflection.AssemblyName("ShadowQb.Tests.App"), System.Reflection.Emit.AssemblyBuilderAccess.Run).DefineDynamicModule("m").DefineType("ShadowQb.Tests.App", System.Reflection.TypeAttributes.Public, shadowApp);
            tb.DefineDefaultConstructor(System.Reflection.MethodAttributes.Public);
            shadowApp.BaseType.GetProperty("Current").SetValue(null, Activator.CreateInstance(tb.CreateType()));
            ShadowQb.Tests.Start.Ui.Invoke(() => WorkflowRenderer.InitializeScheduler());
            _start.Container.Resolve<ApplicationInitializer>().Initialize();
            ShadowQb.Tests.Start.Ui.Invoke(() => _start.Container.Resolve<MainViewModel>());
            Vp = _start.Container.Resolve<IVpSession>();
            var signedIn = Task.Run(() => Vp.SignIn());
            var credentials = _start.Shown<RalveVio.Core.ViewModel.SignIn.ChallengeCredentialsViewModel>(r => r.AuthRegion);
            credentials.UserName = user;
            credentials.Password = "Secret1";
            ShadowQb.Tests.Start.Ui.Invoke(() => credentials.SignInCommand.Execute(null));
            for (var until = DateTime.UtcNow.AddSeconds(30); !signedIn.IsCompleted && DateTime.UtcNow < until; System.Threading.Thread.Sleep(20))
            {
                if (_start.Regions.AuthRegion is RalveVio.Core.ViewModel.SignIn.SelectMelvivexCompanyViewModel companies)
                {
                    companies.SelectedCompany = companies.Companies[0];
                    ShadowQb.Tests.Start.Ui.Invoke(() => companies.SelectCommand.Execute(null));
                }
            }
            signedIn.Wait();
            Assert.True(Vp.IsConnected, "signed in; the auth region shows " + _start.Regions.AuthRegion);

            // What the QuickBooks connect leaves: a session on the company file, the current
            // user session, and the home view with all the sync tiles (advanced mode).
            Qb = new QbSession("Melvivex Sync", _path, new LogManager());
            Qb.Connect();
            var settings = _start.Container.Resolve<IResponsibilitySettings>();
            settings.AdvancedModeEnabled = true;
            settings.Save();
            typeof(ApplicationManager).GetMethod("StartAutoSyncTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(_start.Container.Resolve<ApplicationManager>(), null);
            ApplicationManager.CurrentUserSession = new UserSession(Vp, new QbDataContext(Qb, _start.Container.Resolve<IUserSettings>(), Messenger.Default));
        }

        public IVpSession Vp { get; }

        public IUserSettings Settings => _start.Container.Resolve<IUserSettings>();

        public QbSession Qb { get; }

        public T Resolve<T>() => _start.Container.Resolve<T>();

        public string Path => _path;

        public Castle.Windsor.IWindsorContainer Container => _start.Container;

        /// <summary>Shows the home view and starts the settings menu entry with the given title, as a click does.</summary>
        public Task SettingsMenu(string title)
        {
            // The hub hands its main view model, with the settings menu, to the window through the messenger.
            MainViewModel main = null;
            Messenger.Default.Register<MainViewModel>(this, m => main = m);
            var hub = _start.Container.Resolve<IHubControllerFactory>().Resolve();
            ShadowQb.Tests.Start.Ui.Invoke(() => hub.Run());
            var entry = main.SettingsActivities.Single(a => a.Title == title);
            return ShadowQb.Tests.Start.Ui.Invoke(() => entry.OnStartActivityAsync());
        }

        /// <summary>Executes a command of a shown view model on the UI thread, as a click does.</summary>
        public void Click(System.Windows.Input.ICommand command) => ShadowQb.Tests.Start.Ui.Invoke(() => command.Execute(null));

        /// <summary>Sends one qbXML request to the company file and returns the ListID it answers with.</summary>
        public string QbXml(string request)
        {
            return System.Text.RegularExpressions.Regex.Match(QbXmlResponse(request), "<ListID>([^<]*)</ListID>").Groups[1].Value;
        }

        /// <summary>Sends one qbXML request to the company file and returns the response.</summary>
        public string QbXmlResponse(string request)
        {
            var manager = new QBSessionManager();
            manager.OpenConnection("", "Tests");
            manager.BeginSession(_path, ENOpenMode.omDontCare);
            var response = manager.DoRequests(manager.ToMsgSetRequest("<?xml version=\"1.0\"?><?qbxml version=\"11.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\">" + request + "</QBXMLMsgsRq></QBXML>")).ToXMLString();
            manager.EndSession();
            manager.CloseConnection();
            return response;
        }

        /// <summary>Shows the home view and starts the tile of the given job, as a click does.</summary>
        public Task Run(SyncType syncType)
        {
            var hub = _start.Container.Resolve<IHubControllerFactory>().Resolve();
            ShadowQb.Tests.Start.Ui.Invoke(() => hub.Run());
            var home = (HomeViewModel)_start.Regions.MainRegion;
            var tile = home.Responsibilities.SelectMany(r => r.WorkflowActivities).Single(a => a.SyncType == syncType);
            return ShadowQb.Tests.Start.Ui.Invoke(() => tile.OnStartActivityAsync());
        }

        /// <summary>Leaves no application standing for the other tests.</summary>
        public void Dispose()
        {
            typeof(VpUserSignInControllerBase).Assembly.GetType("Melvivex.Shadow.Core.ShadowApp").BaseType.GetProperty("Current").SetValue(null, null);
        }

        /// <summary>Waits until the workflow shows a view model of type T (other than the given one).</summary>
        public T Shown<T>(T other = null) where T : class
        {
            try
            {
                return _start.Shown<T>(r => (r.MainRegion as WorkflowViewModel)?.ActionState is T shown && shown != other ? shown as GalaSoft.MvvmLight.ObservableObject : null);
            }
            catch (TimeoutException)
            {
                var shown = (_start.Regions.MainRegion as WorkflowViewModel)?.ActionState;
                throw new TimeoutException(typeof(T).Name + " was not shown; the workflow shows " + ((shown as UnhandledExceptionViewModel)?.Exception ?? shown));
            }
        }
    }
}
