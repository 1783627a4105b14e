/*
 * Extension methods on IWindsorContainer for checking registrations, for resolving with automatic
 * registration of unregistered classes, for resolving without throwing, and for registering a
 * service and implementation pair only when the service is not yet registered. The generic
 * overloads delegate to the Type-based ones. TryResolve goes through Resolve, so it too can
 * register a class as a side effect before it resolves it.
 */
#region using

using System;
using System.Diagnostics.CodeAnalysis;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using RalveVio.Core.CodeContracts;

#endregion using

namespace Melvivex.Shadow.Composition
{
    public static class WindsorContainerExtensions
    {
        public static bool IsTypeRegistered(this IWindsorContainer container, Type type)
        {
            container.RequireNotNull("container");
            type.RequireNotNull("type");
            // HasComponent(Type) asks whether any component serves the type, whatever that
            // component is named.
            return container.Kernel.HasComponent(type);
        }

        public static bool IsTypeRegistered<TType>(this IWindsorContainer container)
        {
            container.RequireNotNull("container");
            
            var type = typeof(TType);
            return container.IsTypeRegistered(type);
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static T TryResolve<T>(this IWindsorContainer container)
        {
            container.RequireNotNull("container");
            // A failed resolve gives null here, which becomes default(T). For a class that is
            // null, so callers see a failure as null and not as an exception.
            var resolved = container.TryResolve(typeof(T));
            if (resolved != null)
            {
                return (T)resolved;
            }

            return default(T);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static object TryResolve(this IWindsorContainer container, Type typeToResolve)
        {
            container.RequireNotNull("container");
            typeToResolve.RequireNotNull("typeToResolve");

            try
            {
                // This calls this class's Resolve and not the container's own, so an unregistered
                // class is auto-registered first. The bare catch then turns any exception,
                // including a missing dependency, into null.
                return Resolve(container, typeToResolve);
            }
            catch
            {
                return null;
            }
        }

        public static object Resolve(this IWindsorContainer container, Type type)
        {
            container.RequireNotNull("container");
            type.RequireNotNull("type");
            
            // If the class is not already registered, then we will auto-register the type             
            if (type.IsClass && !container.Kernel.HasComponent(type))
            {
                // NOTE: Since no one has any dependency on this class, we just register it by name so we can resolve it.
                //       However, do not rely on this as validation because anyone can resolve the class by name.
                container.Register(Component.For(type).Named(type.FullName).LifestyleTransient());
            }

            // Inside this class, the instance method takes precedence over the extension, so this
            // is the container's own Resolve and does not recurse. Interfaces and value types are
            // never auto-registered, so an unregistered interface still throws here.
            return container.Resolve(type);
        }

        public static void RegisterType<TServiceType, TClassType>(this IWindsorContainer container)
        {
            container.RequireNotNull("container");
            // The one-argument form always registers the component as a singleton.
            RegisterType<TServiceType, TClassType>(container, true);
        }

        /// <summary>
        /// Does nothing when a component already serves TServiceType. The first registration wins,
        /// and later calls are silently ignored whatever lifestyle they ask for.
        /// </summary>
        public static void RegisterType<TServiceType, TClassType>(this IWindsorContainer container, bool singleton)
        {
            container.RequireNotNull("container");

            // If the class is not already registered, then we will auto-register the type             
            if (!container.Kernel.HasComponent(typeof(TServiceType)))
            {
                // The component is named after the implementation's full name. If that name is
                // already taken, for example by a class that Resolve auto-registered, the
                // service's full name is appended, so Ns.Impl becomes Ns.Impl_Ns.IService.
                var componentName = typeof(TClassType).FullName;
                if (container.Kernel.HasComponent(componentName))
                {
                    componentName = componentName + "_" + typeof(TServiceType).FullName;
                }

                var registration = Component.For(typeof(TServiceType))
                    .ImplementedBy(typeof(TClassType))
                    .Named(componentName);

                if (singleton)
                {
                    registration = registration.LifestyleSingleton();
                }
                else
                {
                    registration = registration.LifestyleTransient();
                }
                
                // Nothing is registered until this call, so the lifestyle chosen above is fixed at
                // the moment of registration.
                container.Register(registration);
            }
        }
    }
}
