/*
 * An installer that checks that the container argument is not null and registers nothing, so
 * running it leaves the container unchanged.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Composition
{
    public class VpClientWindsorInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.RequireNotNull("container");
        }
    }
}
