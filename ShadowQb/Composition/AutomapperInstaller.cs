/*
 * Scans the assemblies found through AssemblyFilter(".") for AutoMapper Profile subclasses and
 * registers each one as a singleton. It then exposes the whole set as one IEnumerable<Profile>
 * component, so a consumer can take every profile through a single dependency.
 */
using System.Collections.Generic;
using AutoMapper;
using Castle.Core;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Composition
{
    public class AutomapperInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.RequireNotNull("container");

            container
                .Register(
                    Classes.FromAssemblyInDirectory(new AssemblyFilter("."))
                        .BasedOn<Profile>()
                        .Unless(t => t == typeof(Profile))
                        .WithServiceBase().LifestyleSingleton());

            // The factory calls ResolveAll when the enumerable is resolved, so the list holds only
            // the Profile components registered by then.
            container
                .Register(
                    Component.For<IEnumerable<Profile>>().UsingFactoryMethod(
                        (kernel, context) => kernel.ResolveAll<Profile>()));
        }
    }
}
