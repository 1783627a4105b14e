using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Interop.QBFC11;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Service;
using Melvivex.Shadow.ViewModels;
using RalveVio.Core.VpAuth;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// A signed-in user with a QuickBooks company file open and the home view shown.
    /// </summary>
    internal sealed class Job : IDisposable
    {
        private readonly Start _start = new Start();
        private readonly string _path;

        /// <param name="user">The user who signs in (password Secret1).</param>
        /// <param name="company">The user's company to work in, whose QuickBooks file is stored.</param>
        /// <param name="path">The company file of an earlier run, to open again; a new one by default.</param>
        public Job(string user = "ann@example.com", string company = ShadowQb.Tests.Start.FirstCompany, string path = null)
        {
            _path = path ?? ShadowQb.Tests.Start.NewCompanyFile();
            // A new run of the program starts with an empty process-wide cache (accounts and
            // preferences of the last company file are kept there).
            foreach (var entry in System.Runtime.Caching.MemoryCache.Default.ToList())
                System.Runtime.Caching.MemoryCache.Default.Remove(entry.Key);
            // The home view shows all the sync tiles (advanced mode); the company's file is stored.
            var settings = _start.Container.Resolve<IResponsibilitySettings>();
            settings.AdvancedModeEnabled = true;
            settings.Save();
            _start.StoreProfile(company, _path);

            // The program's start: sign-in, update check, QuickBooks connect, home.
            _start.Load();
            _start.SignIn("Secret1", -1, user);
            // A user of more than one company picks the one to work in.
            object picked = null;
            _start.Shown<HomeViewModel>(r =>
            {
                if (r.AuthRegion is RalveVio.Core.ViewModel.SignIn.SelectMelvivexCompanyViewModel companies && companies != picked)
                {
                    picked = companies;
                    companies.SelectedCompany = companies.Companies.Single(c => c.CompanyId.ToString() == company);
                    ShadowQb.Tests.Start.Ui.Invoke(() => companies.SelectCommand.Execute(null));
                }

                return r.MainRegion;
            });
            Vp = _start.Container.Resolve<IVpSession>();
        }

        public IVpSession Vp { get; }

        public IUserSettings Settings => _start.Container.Resolve<IUserSettings>();

        public IQbSession Qb => ApplicationManager.CurrentUserSession.QbClientContext.Session;

        public T Resolve<T>() => _start.Container.Resolve<T>();

        public string Path => _path;

        public Castle.Windsor.IWindsorContainer Container => _start.Container;

        /// <summary>The history files (CSV) the program has written under the user's application data.</summary>
        public static string[] History()
        {
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return System.IO.Directory.Exists(appData) ? System.IO.Directory.GetFiles(appData, "*.csv", System.IO.SearchOption.AllDirectories) : new string[0];
        }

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

        /// <summary>What App's exit does: the container closes the QuickBooks and web sessions.</summary>
        public void Dispose() => _start.Container.Dispose();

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
