using System;
using System.Reflection;
using Castle.DynamicProxy;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Dynamics.Interceptors
{
    /// <summary>
    /// The GP checks run before a sync only; the adapter's other members are called as they are.
    /// </summary>
    public class SyncInterceptorSelector : IInterceptorSelector
    {
        public IInterceptor[] SelectInterceptors(Type type, MethodInfo method, IInterceptor[] interceptors)
        {
            method.RequireNotNull("method");

            return method.Name == "Sync" ? interceptors : new IInterceptor[0];
        }
    }
}
