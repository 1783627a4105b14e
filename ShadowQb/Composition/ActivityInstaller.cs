/*
 * Registers every sync activity class found by scanning the assemblies in the directory "." with
 * Windsor, then adds a factory for the whole set. Each concrete ISyncActivity type is registered
 * as transient under all its interfaces. Each request for IEnumerable<ISyncActivity> resolves all
 * of them again.
 */
namespace Melvivex.Shadow.Composition
{
    using System.Collections.Generic;
    using Castle.Windsor;
    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.SubSystems.Configuration;
    using Client.Integration.Activities;
    using Castle.MicroKernel.Handlers;
    using Castle.MicroKernel.Resolvers;
    using RalveVio.Core.CodeContracts;

    public class ActivityInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.RequireNotNull("container");

            // This picks up any class that derives from or implements ISyncActivity, so a new
            // activity only has to be in an assembly in that directory. WithServiceAllInterfaces
            // exposes it under every interface it implements.
            var types = Classes.FromAssemblyInDirectory(new AssemblyFilter("."))
                               .BasedOn<ISyncActivity>().WithServiceAllInterfaces();

            container.Register(types.LifestyleTransient());

            container.Register(Component.For<IEnumerable<ISyncActivity>>()
                                        .UsingFactoryMethod((kernel, context) =>
                                                            {
                                                                // If any activity cannot be built, because its
                                                                // handler is not ready or a dependency cannot be
                                                                // resolved, the factory yields null for the
                                                                // collection instead of passing the exception on.
                                                                try
                                                                {
                                                                    return kernel.ResolveAll<ISyncActivity>();
                                                                }
                                                                catch (HandlerException)
                                                                {
                                                                    return null;
                                                                }
                                                                catch (DependencyResolverException)
                                                                {
                                                                    return null;
                                                                }
                                                            })
                                        .LifestyleTransient());
        }
    }
}
