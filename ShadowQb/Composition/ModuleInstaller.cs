/*
 * Finds IModule implementations in the assemblies picked by AssemblyFilter(".") and registers each
 * as a singleton under all of its interfaces and its own type. It then resolves them and calls
 * Initialize on each, so the modules start while the installer is still running.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.ModelBuilder.Inspectors;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Composition
{
	public class ModuleInstaller : IWindsorInstaller
	{
		public void Install(IWindsorContainer container, IConfigurationStore store)
		{
			container.RequireNotNull("container");

			container
				.Register(
					Classes.FromAssemblyInDirectory(new AssemblyFilter("."))
						   .BasedOn<IModule>()
						   .WithServiceAllInterfaces()
						   .WithServiceSelf().LifestyleSingleton());

			// Because the modules are singletons, the instances initialized here are the same ones
			// that are resolved later elsewhere.
			var modules = container.ResolveAll<IModule>();
			foreach (var module in modules)
			{
				module.Initialize();
			}
		}
	}
}
