/*
 * Adapts the Windsor container to the Common Service Locator interface. Single lookups resolve by
 * type, or by component name and type when a key is given, and lookups of all instances use
 * ResolveAll.
 */
using System;
using System.Collections.Generic;
using Castle.Windsor;
using CommonServiceLocator;
using Castle.MicroKernel.Resolvers;

namespace Melvivex.Shadow
{
    public class WindsorServiceLocator : ServiceLocatorImplBase
    {
        private readonly IWindsorContainer _container;

        public WindsorServiceLocator(IWindsorContainer container)
        {
            _container = container;
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            // ResolveAll returns a typed array, and this cast relies on array covariance, which
            // holds for reference-type services.
            return (IEnumerable<object>)_container.ResolveAll(serviceType);
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            try
            {
                if (key == null)
                {
                    return _container.Resolve(serviceType);
                }
                else
                {
                    // The key is used as the Windsor component name.
                    return _container.Resolve(key, serviceType);
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
