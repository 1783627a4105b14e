using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Composition
{
    /// <summary>
    /// Implementation of service locator for Windsor containers.
    /// </summary>
    public class WindsorServiceLocator : ServiceLocatorImplBase
    {
        /// <summary>
        /// Not checked for null here; a null container fails on first use.
        /// </summary>
        private readonly IWindsorContainer _container;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="WindsorServiceLocator" /> class.
        /// </summary>
        /// <param name="container">The Windsor container.</param>
        public WindsorServiceLocator(IWindsorContainer container)
        {
            _container = container;
        }

        public override object GetInstance(Type serviceType)
        {
            serviceType.RequireNotNull("serviceType");
            // If the class is not already registered, then we will auto-register the type             
            if (serviceType.IsClass && !_container.Kernel.HasComponent(serviceType))
            {
                // NOTE: Since no one has any dependency on this class, we just register it by name so we can resolve it.
                //       However, do not rely on this as validation because anyone can resolve the class by name.
                _container.Register(Component.For(serviceType).Named(serviceType.FullName).LifestyleTransient());
            }

            return _container.Resolve(serviceType);
        }


        /// <summary>
        /// Bypasses the base class path, so auto-registration applies and errors surface as Windsor
        /// exceptions rather than ActivationException.
        /// </summary>
        public override TService GetInstance<TService>()
        {
            return (TService)GetInstance(typeof(TService));
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            // Windsor returns a typed array; casting it works because arrays of reference types
            // are covariant, but not for value-type services.
            return (IEnumerable<object>)_container.ResolveAll(serviceType);
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            try
            {
                // A null key resolves by type alone; otherwise the key must match the component
                // name, such as a type's full name from auto-registration.
                if (key != null)
                    return _container.Resolve(key, serviceType);
                else
                    return _container.Resolve(serviceType);
            }
            catch
            {
                // Rethrowing keeps the stack trace; the base class wraps the exception for callers
                // of its own methods.
                throw;
            }
        }
    }
}
