namespace Melvivex.Shadow
{
    using Castle.MicroKernel;
    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.SubSystems.Configuration;
    using Castle.Windsor;
    using System.Diagnostics.CodeAnalysis;
    using System;
    using RalveVio.Core.CodeContracts;

    /// <summary>
    /// Component Registrar Base
    /// </summary>
    public abstract class ComponentInstaller : IWindsorInstaller
    {
        /// <summary>
        /// Called by Install once Container is set; derived classes register their components here.
        /// </summary>
        protected abstract void Execute();

        protected IWindsorContainer Container { get; private set; }

        /// <summary>
        /// Installs the specified container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="store">The store.</param>
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // The store is required but not otherwise used.
            container.RequireNotNull(nameof(container));
            store.RequireNotNull(nameof(store));

            // Container must be set before Execute, because every helper below registers through
            // it.
            this.Container = container;

            Execute();
        }

        /// <summary>
        /// Registers the specified instance.
        /// </summary>
        /// <typeparam name="TInterface">The type of the interface.</typeparam>
        /// <param name="instance">The instance.</param>
        [SuppressMessage("Microsoft.Naming", "CA1719:ParameterNamesShouldNotMatchMemberNames", MessageId = "0#")]
        protected void Instance<TInterface>(TInterface instance)
            where TInterface : class
        {
            // The given object is always returned as is; Windsor does not create or dispose
            // another.
            this.Container.Register(
                Castle.MicroKernel.Registration.Component.For<TInterface>().Instance(
                instance));
        }

        /// <summary>
        /// Registers a singleton interface/type pair.
        /// </summary>
        /// <typeparam name="TInterface">The type of the interface.</typeparam>
        /// <typeparam name="TImpl">The type of the impl.</typeparam>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Impl")]
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        protected void Singleton<TInterface, TImpl>()
            where TInterface : class
            where TImpl : TInterface
        {
            // One shared TImpl is created on first resolve and reused for the container's
            // lifetime.
            this.Container.Register(
                Castle.MicroKernel.Registration.Component.For<TInterface>()
                .ImplementedBy<TImpl>()
                .LifestyleSingleton());
        }

        /// <summary>
        /// Registers a transient interface/type pair.
        /// </summary>
        /// <typeparam name="TInterface">The type of the interface.</typeparam>
        /// <typeparam name="TImpl">The type of the impl.</typeparam>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Impl")]
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        protected void Transient<TInterface, TImpl>()
            where TInterface : class
            where TImpl : TInterface
        {
            this.Transient(typeof(TInterface), typeof(TImpl));
        }

        /// <summary>
        /// Registers a transient interface/type pair.
        /// </summary>
        /// <param name="interfaceType">The service interface type.</param>
        /// <param name="implementationType">The implementation type.</param>
        protected void Transient(Type interfaceType, Type implementationType)
        {
            // Each resolve creates a new implementation instance.
            this.Container.Register(TransientFor(interfaceType, implementationType));
        }

        /// <summary>
        /// Retrieves a transient registration for the specified types.
        /// </summary>
        /// <param name="interfaceType">The service interface type.</param>
        /// <param name="implementationType">The implementation type.</param>
        /// <returns>A <see cref="IRegistration"/> for the specified types.</returns>
        protected static IRegistration TransientFor(Type interfaceType, Type implementationType)
        {
            return
                Castle.MicroKernel.Registration.Component
                    .For(interfaceType)
                    .ImplementedBy(implementationType)
                    .LifestyleTransient();
        }
    }
}
