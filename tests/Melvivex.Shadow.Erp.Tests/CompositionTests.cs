using System;
using System.Linq;
using System.Reflection;
using Castle.MicroKernel;
using Castle.Windsor;
using DORSANO.Sync.Contracts;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace Melvivex.Shadow.Erp.Tests
{
    public class CompositionTests : IDisposable
    {
        private readonly WindsorContainer _container = new WindsorContainer();

        public CompositionTests()
        {
            AgentProgram.Prepare();
        }

        /// <summary>The resolved view models and managers subscribe to the shared messenger: the next test starts without them.</summary>
        public void Dispose()
        {
            _container.Dispose();
            Messenger.Reset();
        }

        /// <summary>
        /// The container as the program builds it for Dynamics GP (ShadowWindsorInstaller, CoreWindsorInstaller,
        /// then the installers found in the program's folder) resolves every registered service but the windows.
        /// </summary>
        [Fact]
        public void TheContainerResolvesEveryRegisteredServiceButTheWindows()
        {
            ApplicationContext.Instance.Package = AccountingPackageType.GP;
            var container = _container;
            new Bootstrapper(container).InitializeContainer();
            // As LoadShell does, then signed in: the package's screens read the signed-in company's settings.
            MelvivexContext.Instance = container.Resolve<IMelvivexContext>();
            MelvivexContext.Instance.SetSignedInContext(Guid.NewGuid(), "ann@example.com", Guid.NewGuid(), "Acme Supplies");

            var failures = container.Kernel.GetAssignableHandlers(typeof(object))
                .Where(h => !typeof(System.Windows.Window).IsAssignableFrom(h.ComponentModel.Implementation)
                            && !h.ComponentModel.Implementation.ContainsGenericParameters && !TakesValues(container.Kernel, h))
                .SelectMany(h => h.ComponentModel.Services.Where(s => !s.ContainsGenericParameters).Select(s => new { Handler = h, Service = s }))
                .Select(c =>
                {
                    try
                    {
                        container.Resolve(c.Handler.ComponentModel.Name, c.Service);
                        return null;
                    }
                    catch (Exception e)
                    {
                        for (; e.InnerException != null; e = e.InnerException) { }
                        return c.Service + ": " + e.Message.Split((char)10)[0];
                    }
                })
                .Where(f => f != null)
                .ToList();

            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        /// <summary>
        /// Classes made with new (no public constructor) or from values (a record, a list, a flag) are registered by the
        /// assembly scans but never resolved.
        /// </summary>
        private static bool TakesValues(IKernel kernel, IHandler handler)
        {
            var model = handler.ComponentModel;
            if (model.Constructors.Count == 0)
                return model.Implementation.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic).Any();
            return model.Constructors.All(c => c.Dependencies.Any(d =>
            {
                var t = d.TargetItemType;
                return t.IsValueType || t == typeof(string) || (t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !kernel.HasComponent(t));
            }));
        }

        /// <summary>ApplicationBootstrapper's container step, which Run takes before the shell.</summary>
        private sealed class Bootstrapper : ApplicationBootstrapper
        {
            public Bootstrapper(IWindsorContainer container) : base(container)
            {
            }

            public new void InitializeContainer() => base.InitializeContainer();
        }
    }
}
