/*
 * Wires up shared diagnostics services: the MVVM Light default messenger as a fixed instance, a
 * singleton telemetry sender, and a log4net logger named "AppLogger" that is created through a
 * factory.
 */
using System.Diagnostics.CodeAnalysis;
using Melvivex.Shadow.Service;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Composition
{
	public class DiagnosticsInstaller : IWindsorInstaller
	{

		public void Install(IWindsorContainer container, IConfigurationStore store)
		{
			container.RequireNotNull("container");


			// Instance registers the existing Messenger.Default object, so code that resolves
			// IMessenger and code that uses Messenger.Default directly share one messenger.
			container.Register(Component.For<IMessenger>().Instance(Messenger.Default));


			container.Register(Component.For<ITelemetrySender>().ImplementedBy<TelemetryService>().LifestyleSingleton());

			// Every class that depends on ILog gets the logger named AppLogger, not a logger named
			// after its own type.
			container.Register(Component.For<ILog>().UsingFactoryMethod(() => LogManager.GetLogger("AppLogger"), managedExternally: false));
		}
	}
}
