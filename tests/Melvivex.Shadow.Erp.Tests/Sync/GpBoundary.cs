using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Castle.DynamicProxy;

namespace Melvivex.Shadow.Erp.Tests.Sync
{
    /// <summary>
    /// The GP database's side of the sync (ISqlGPRepository, IDynamicsGPRepository, IGPSessionFactory
    /// and the NHibernate sessions it opens): records every call and answers from <see cref="Answers"/>,
    /// by method name; unanswered calls return an empty list, another recording double, or the default.
    /// </summary>
    public sealed class GpBoundary : IInterceptor
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        public List<Tuple<string, object[]>> Calls { get; } = new List<Tuple<string, object[]>>();
        public Dictionary<string, Func<IInvocation, object>> Answers { get; } = new Dictionary<string, Func<IInvocation, object>>();

        public T Double<T>(params Type[] more) where T : class => (T)Generator.CreateInterfaceProxyWithoutTarget(typeof(T), more, this);

        private object Double(Type type) => Generator.CreateInterfaceProxyWithoutTarget(type, this);

        public IEnumerable<object[]> CallsOf(string method) => Calls.Where(x => x.Item1 == method).Select(x => x.Item2);

        public void Intercept(IInvocation invocation)
        {
            var method = invocation.Method;
            lock (Calls) Calls.Add(Tuple.Create(method.Name, invocation.Arguments));
            var type = method.ReturnType;
            if (Answers.TryGetValue(method.Name, out var answer)) invocation.ReturnValue = answer(invocation);
            else if (type == typeof(void) || type == typeof(string)) return;
            else if (type.IsValueType) invocation.ReturnValue = Activator.CreateInstance(type);
            else if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type)) invocation.ReturnValue = Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()[0]));
            else if (type.IsInterface) invocation.ReturnValue = Double(type);
            else if (type.GetConstructor(Type.EmptyTypes) != null) invocation.ReturnValue = Activator.CreateInstance(type);
        }
    }
}
