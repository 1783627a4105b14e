/*
 * Chooses interceptors for each proxied method from its marker attributes. Castle passes in every
 * registered interceptor; sync methods keep all of them, initialize methods keep only the version
 * checker, and unmarked methods get null.
 */
namespace Melvivex.Shadow.Interceptors
{
    using System;
    using System.Linq;
    using Attributes;
    using Castle.DynamicProxy;
    using RalveVio.Core.CodeContracts;

    public class SyncAgentInterceptorSelector : IInterceptorSelector
    {
        public IInterceptor[] SelectInterceptors(Type type, System.Reflection.MethodInfo method, IInterceptor[] interceptors)
        {
            method.RequireNotNull("method");

            // Sync methods get every interceptor.
            if (method.GetCustomAttributes(typeof(IsSyncMethodAttribute), true).Any())
            {
                return interceptors;
            }

            // Initialize methods get only the version checker.
            if (method.GetCustomAttributes(typeof(IsInitializeMethodAttribute), true).Any())
            {
                // The match is on the exact runtime type, so a subclass of
                // CheckSyncAgentVersionInterceptor would be filtered out.
                return interceptors.ToList().Where(x => x.GetType() == typeof(CheckSyncAgentVersionInterceptor)).ToArray();
            }

            return null;
        }
    }
}
