using System.Linq;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.ModelBuilder.Inspectors;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Composition
{
    /// <summary>
    /// Prepares the kernel itself, so it should be installed before components that depend on typed
    /// factories.
    /// </summary>
    public class KernelInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.RequireNotNull("container");

            var kernel = container.Kernel;
            
            // The PropertiesDependenciesModelInspector interferes with the WCF factory. The PropertiesDependenciesModelInspector is for XML based configurations.
            // Since it breaks WCF factory, and we don't need it, we remove it.
            var propertiesDependenciesModelInspector = kernel.ComponentModelBuilder.Contributors.OfType<PropertiesDependenciesModelInspector>().SingleOrDefault();
            // The inspector may already be absent, in which case nothing is removed.
            if (propertiesDependenciesModelInspector != null)
            {
                kernel.ComponentModelBuilder.RemoveContributor(propertiesDependenciesModelInspector);
            }            
            // Enables interface-only factories to be resolved without hand-written
            // implementations.
            kernel.AddFacility<TypedFactoryFacility>();            
        }
    }
}
