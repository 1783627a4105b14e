using System;
using System.Collections;
using System.Linq;
using Castle.MicroKernel;
using Xunit;

namespace ShadowQb.Tests
{
    [Collection("Start")]
    public class CompositionTests
    {
        /// <summary>
        /// Every registered service resolves, but the windows and the view models the program builds
        /// itself from values; services that belong to a signed-in session (bound to the
        /// HubController, or reading the signed-in user's permissions) have all their dependencies registered.
        /// </summary>
        [Fact]
        public void TheContainerResolvesEveryRegisteredServiceButTheWindows()
        {
            var start = new Start();
            var kernel = start.Container.Kernel;
            var handlers = kernel.GetAssignableHandlers(typeof(object))
                .Where(h => !h.ComponentModel.Implementation.Name.EndsWith("Window") && !TakesValues(kernel, h))
                .ToList();

            var failures = handlers
                .SelectMany(h => h.ComponentModel.Services.Where(s => !s.ContainsGenericParameters).Select(s => new { Handler = h, Service = s }))
                .Select(c =>
                {
                    try
                    {
                        Start.Ui.Invoke(() => start.Container.Resolve(c.Handler.ComponentModel.Name, c.Service));
                        return null;
                    }
                    catch (Exception e)
                    {
                        // A constructor that reads the signed-in user's permissions fails without a session.
                        var readsPermissions = false;
                        for (; e.InnerException != null; e = e.InnerException)
                            readsPermissions |= e is Castle.MicroKernel.ComponentActivator.ComponentActivatorException a
                                                && a.ComponentModel.Constructors.Any(k => k.Dependencies.Any(d => d.TargetItemType == typeof(Melvivex.Shadow.Client.Integration.Workflow.IPermissionValidator)));
                        var needsSession = e.Message.Contains("Scope was not available") || e.Message.Contains("UserSession") || readsPermissions;
                        return needsSession && c.Handler.CurrentState == HandlerState.Valid ? null : c.Service + ": " + e.Message.Split((char)10)[0];
                    }
                })
                .Where(f => f != null)
                .ToList();

            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        /// <summary>
        /// View models made with new from values (a delegate, a list, a flag) are registered by the
        /// assembly scan but never resolved.
        /// </summary>
        private static bool TakesValues(IKernel kernel, IHandler handler)
        {
            return handler.ComponentModel.Constructors.Count > 0 && handler.ComponentModel.Constructors.All(c => c.Dependencies.Any(d =>
            {
                var t = d.TargetItemType;
                return t.IsValueType || t == typeof(string) || typeof(Delegate).IsAssignableFrom(t) || t.IsArray
                       || (t.IsGenericType && typeof(IEnumerable).IsAssignableFrom(t))
                       || (kernel.HasComponent(t) && TakesValues(kernel, kernel.GetHandler(t)));
            }));
        }
    }
}
