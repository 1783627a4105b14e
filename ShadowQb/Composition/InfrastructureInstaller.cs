/*
 * Registers every ObservableObject subclass in this assembly as transient, so each one is created
 * fresh on every resolve. It also registers one shared ITimeProvider.
 */
using RalveVio.Core.CodeContracts;
using RalveVio.Core.VpAuth;

using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Composition
{
	public class InfrastructureInstaller : IWindsorInstaller
	{
		public void Install(IWindsorContainer container, IConfigurationStore store)
		{
			container.RequireNotNull("container");

			container
				.Register(
					Classes.FromThisAssembly()
						.BasedOn<ObservableObject>()
						.LifestyleTransient());

			container.Register(Component.For<ITimeProvider>().ImplementedBy<TimeProvider>().LifestyleSingleton());
		}
	}
}
