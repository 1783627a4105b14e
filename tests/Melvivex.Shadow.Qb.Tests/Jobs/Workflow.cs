using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Qb.Tests.DataAccess.Qb;
using RalveVio.Core.Log;
using RalveVio.Core.Utility.Csv;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.Qb.Tests.Jobs
{
    /// <summary>
    /// Until ShadowQb's container can be built from the tests: the program's classes wired by Windsor (the
    /// interactive strategies, one renderer and one workflow manager), signed in to a company of the web service
    /// stand-in and connected to a fresh QuickBooks company file. Views the program's WorkflowRenderer publishes
    /// are taken from its workflow view model, where the main window would show them.
    /// </summary>
    internal sealed class Workflow : IMainWindowRegions, IDisposable
    {
        private readonly BlockingCollection<object> _views = new BlockingCollection<object>();
        private readonly WindsorContainer _container = new WindsorContainer();
        private readonly IDisposable _workflowContext;
        private ObservableObject _mainRegion;

        static Workflow()
        {
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            WorkflowRenderer.InitializeScheduler();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        public Workflow(IVpSession session)
            : this(company => session)
        {
        }

        /// <summary>
        /// Signs in once the QuickBooks company file stands, so that the web's records can name its list ids.
        /// </summary>
        public Workflow(Func<QuickBooksCompany, IVpSession> signIn)
        {
            Company = new QuickBooksCompany();
            var session = signIn(Company);
            // The default parent account of the last company file stays in the process's cache; the program
            // starts afresh on another file.
            System.Runtime.Caching.MemoryCache.Default.Remove("DefaultDebitParentAccount");
            var settings = new Settings();
            var dataContext = new QbDataContext(Company.Session, settings, Messenger.Default);
            var pinned = new[] { typeof(WorkflowRenderer), typeof(WorkflowManager) };
            _container.Kernel.Resolver.AddSubResolver(new Castle.MicroKernel.Resolvers.SpecializedResolvers.ArrayResolver(_container.Kernel));
            _container.Register(
                Component.For<IMainWindowRegions>().Instance(this),
                Component.For<IVpSession>().Instance(session),
                Component.For<IQbSession>().Instance(Company.Session),
                Component.For<IQbDataContext>().Instance(dataContext),
                Component.For<IUserSettings, ISyncTimestampSettings, IDateRangeSettings>().Instance(settings),
                Component.For<IMessenger>().Instance(Messenger.Default),
                Component.For<ILogManager>().ImplementedBy<LogManager>(),
                Component.For<ICsvExport>().ImplementedBy<CsvExport>(),
                Component.For<IWorkflowRenderer>().ImplementedBy<WorkflowRenderer>(),
                Component.For<IWorkflowManager, ITimestampService>().ImplementedBy<WorkflowManager>(),
                Classes.From(ProgramTypes()
                    .Where(t => t.IsClass && !t.IsAbstract && !pinned.Contains(t) && !t.Name.StartsWith("Auto") && Loads(t) && !typeof(Attribute).IsAssignableFrom(t)))
                    .Pick()
                    .WithServiceSelf().WithServiceAllInterfaces().LifestyleTransient());
            _workflowContext = _container.Resolve<IWorkflowManager>().EnterWorkflowContext(new UserSession(session, dataContext));
        }

        public QuickBooksCompany Company { get; }

        private static IEnumerable<Type> ProgramTypes()
        {
            try
            {
                return typeof(WorkflowRenderer).Assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>
        /// False for the program's WPF types, which do not load here.
        /// </summary>
        private static bool Loads(Type type)
        {
            try
            {
                return typeof(object).IsAssignableFrom(type) && type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Length >= 0 && type.GetInterfaces() != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public T Resolve<T>() => _container.Resolve<T>();

        /// <summary>
        /// The next view the running job waits on, which must be a T.
        /// </summary>
        public T Next<T>(System.Threading.Tasks.Task run)
        {
            object view;
            var waited = 0;
            while (!_views.TryTake(out view, 100))
            {
                if (run.IsCompleted)
                    throw new InvalidOperationException($"The job ended ({run.Status}) while waiting for a {typeof(T).Name}.", run.Exception);
                if ((waited += 100) > 30000)
                    throw new TimeoutException($"No view came while waiting for a {typeof(T).Name}.");
            }

            return view is T t ? t : throw new InvalidOperationException($"{view.GetType().Name} came while waiting for a {typeof(T).Name}.");
        }

        public ObservableObject MainRegion
        {
            get => _mainRegion;
            set
            {
                _mainRegion = value;
                if (value is WorkflowViewModel workflow)
                    workflow.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == nameof(WorkflowViewModel.ActionState) && workflow.ActionState != null && !(workflow.ActionState is LoadingViewModel))
                            _views.Add(workflow.ActionState);
                    };
            }
        }

        public ObservableObject AuthRegion { get; set; }
        public ObservableObject UserContext { get; set; }
#pragma warning disable 67
        public event EventHandler OnMainRegionChanged;
        public event EventHandler OnAuthRegionChanged;
        public event EventHandler OnUserContextChanged;
#pragma warning restore 67

        public void Dispose()
        {
            _workflowContext.Dispose();
            _container.Dispose();
            Company.Dispose();
        }

        /// <summary>
        /// The user's settings as ShadowQb keeps them, in memory.
        /// </summary>
        private sealed class Settings : IUserSettings, ISyncTimestampSettings, IDateRangeSettings
        {
            public Dictionary<string, object> AccountingPackageConfig { get; set; } = new Dictionary<string, object>();
            public string DeviceId { get; set; }
            public int RecentUserCount { get; set; }
            public string[] RecentUsers { get; set; }
            public int MaxInvoiceAgeDays { get; set; } = 60;
            public int MaxBillAgeDays { get; set; } = 60;
            public int MaxPaymentAgeDays { get; set; } = 60;
            public int MaxPaymentCommandAgeDays { get; set; } = 60;
            public int MaxVendorGlInvoicedDays { get; set; } = 60;
            public int QuickBooksQueryChunkSize { get; set; } = 100;
            public int DeduplicationPaddingDays { get; set; } = 5;
            public bool HideExcludedItems { get; set; }
            public string DeviceToken { get; set; }
            public List<SyncWorkflowTimestamp> SyncTimestamps { get; set; } = new List<SyncWorkflowTimestamp>();
            public void Save() { }
            public void SaveAttempt() { }
            public void SaveSyncTimestamps(List<SyncWorkflowTimestamp> timestamps) => SyncTimestamps = timestamps;
        }
    }
}
