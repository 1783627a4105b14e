/*
 * Fills the Windsor container with the core sync agent's services once the base installer's
 * Install has stored the container and called Execute. The steps run in order: collection, list
 * and Lazy<T> resolution is enabled first, then plain service pairs, modules found by scanning,
 * interceptors, telemetry and the bulk gateway, and last the default ISyncAgent. That last
 * registration is wrapped by interceptors that were registered earlier in this method.
 */
namespace Melvivex.Shadow
{
    using Melvivex.Shadow.ApiGateway;
    using Melvivex.Shadow.Interceptors;
    using Castle.Core;
    using Castle.DynamicProxy;
    using Castle.Facilities.TypedFactory;
    using Castle.MicroKernel;
    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.Resolvers;
    using Castle.MicroKernel.Resolvers.SpecializedResolvers;
    using Castle.Windsor;
    using DORSANO.Sync.Contracts.Hashing;
    using log4net;
    using System;
    using System.Linq;
    using Melvivex.Shadow.Core.Shadow;
    using Melvivex.Shadow.Core.Shadow.Logging;
    using Melvivex.Shadow.Core.Shadow.Logging.Factories;
    using Melvivex.Shadow.Core.Shadow.Logging.TelemetrySending;
    using RalveVio.Core.VpAuth;
    using RalveVio.Telemetry.Services;
    using ITelemetrySender = Melvivex.Shadow.Core.Shadow.Logging.TelemetrySending.ITelemetrySender;
    using TelemetrySender = Melvivex.Shadow.Core.Shadow.Logging.TelemetrySending.TelemetrySender;

    /// <summary>
    /// Core Component Registrar
    /// </summary>
    public class CoreWindsorInstaller : ComponentInstaller
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        protected override void Execute()
        {
            // https://groups.google.com/forum/?fromgroups=#!topic/castle-project-users/CMNTnRMuFv4
            Container.Kernel.Resolver.AddSubResolver(new CollectionResolver(Container.Kernel, true));
            // The true flag lets an array, collection or list dependency resolve to an empty set
            // when no component provides the service, rather than failing.
            Container.Kernel.Resolver.AddSubResolver(new ListResolver(Container.Kernel, true));

            // Enable resolution of Lazy<T> dependencies
            Container.Register(Castle.MicroKernel.Registration.Component.For<ILazyComponentLoader>().ImplementedBy<LazyOfTComponentLoader>());

            // Registering the container itself lets components take IWindsorContainer as a
            // constructor dependency.
            this.Instance(Container);
            this.Transient<ITemporaryStorage, TemporaryStorage>();
            this.Transient<ISyncHashService, SyncHashService>();
            this.Transient<IRetryBufferSetter, RalveVio.Core.VpAuth.RetryBufferSetter>();
            // Singletons here give one instance for the container's lifetime, so every consumer
            // shares the same time provider and timer service.
            this.Singleton<ITimeProvider, TimeProvider>();
            this.Singleton<ITimerService, PollTimerService>();

            // For new DLL's in updates, scan for classes that implement interfaces marked
            // as ISharedModule and register them.
            Container.Register(Classes.FromAssemblyInDirectory(new AssemblyFilter(".")).BasedOn<ISharedModule>().WithServiceAllInterfaces());

            // As a singleton, the circuit breaker's state is shared by every component that
            // depends on it.
            this.Singleton<ICircuitBreaker, CircuitBreaker>();
            // Each IInterceptor class in this assembly is registered as transient. This is what
            // lets the interceptor types named in the ISyncAgent registration below be resolved.
            Container.Register(Classes.FromThisAssembly().BasedOn(typeof(IInterceptor)).WithServiceAllInterfaces().LifestyleTransient());

            var telemetryLogger = LogManager.GetLogger("TelemetryLogger");
            // The logger is fetched once and passed by parameter name, so TelemetryLogger's
            // constructor argument must be named telemetryLogger for this value to be used.
            Container.Register(Component.For<ITelemetryLogger>().ImplementedBy<TelemetryLogger>().DependsOn(Dependency.OnValue("telemetryLogger", telemetryLogger)).LifestyleTransient());

            // A single sender instance is shared by all components that send telemetry.
            Container.Register(Component.For<ITelemetrySender>().ImplementedBy<TelemetrySender>().LifestyleSingleton());
            Container.Register(Component.For<ITimestampTelemetryFactory>().ImplementedBy<TimestampTelemetryFactory>().LifestyleTransient());

            //register the sleep delegate used in syncAgent bulkAPIRequests method 
            Action<int> sleepFunctionDelegate = (i => System.Threading.Thread.Sleep(i));
            // The gateway gets its wait through the sleepAction parameter, and Thread.Sleep blocks
            // the calling thread for the given milliseconds.
            Container.Register(
                Component.For<IBulkApiGateway>().ImplementedBy<BulkApiGateway>()
                .DependsOn(Dependency.OnValue("sleepAction", sleepFunctionDelegate))
                .LifestyleTransient());

            // Registers classes that implement an interface from the ISyncAgent assembly, except
            // ISyncAgent itself, which is registered below; the core's own classes only, not those of
            // the adapters and CommonUI built into the same assembly, which their installers register.
            Container.Register(
                Classes.FromThisAssembly()
                    .Where(x => x.GetInterfaces().Any(y => y.Assembly == typeof(ISyncAgent).Assembly) && !x.GetInterfaces().Contains(typeof(ISyncAgent)))
                    .Unless(x => x.Namespace == null || !x.Namespace.StartsWith("Melvivex.Shadow") || new[] { "Melvivex.Shadow.Dynamics", "Melvivex.Shadow.Adapter", "Melvivex.Shadow.CommonUI" }.Any(x.Namespace.StartsWith))
                    .WithServiceDefaultInterfaces());

            // The name plus IsDefault make this the component returned for ISyncAgent even if
            // others are registered. Last places its three interceptors after any others, and the
            // selector chooses per call which of them run.
            Container.Register(
               Component.For<ISyncAgent>()
                    .Named("DefaultSyncAgent")
                    .ImplementedBy<SyncAgent>()
                    .IsDefault()
                    .Interceptors(
                        InterceptorReference.ForType<CheckSyncAgentVersionInterceptor>(), 
                        InterceptorReference.ForType<SyncProgressIndicationInterceptor>(),
                        InterceptorReference.ForType<SyncWebHandlerInterceptor>()
                    ).Last.SelectInterceptorsWith(new SyncAgentInterceptorSelector()));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreWindsorInstaller"/> class.
        /// </summary>
        public CoreWindsorInstaller()
        {    
        }
    }
}
