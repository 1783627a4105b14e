using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Castle.DynamicProxy;

namespace Melvivex.Shadow.Erp.Tests.Sync
{
    /// <summary>
    /// The GP database's side of the agent (ISqlGPRepository, IDynamicsGPRepository, IGPSessionFactory and the
    /// NHibernate sessions and queries it opens, IVPSqlRepository): records every call and answers from
    /// <see cref="Answers"/>, by method name; unanswered calls return an empty list, the double itself where the
    /// method returns its own kind (a query's setters), another recording double, or the default.
    /// </summary>
    public sealed class GpBoundary : IInterceptor
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();
        private readonly List<Call> _calls = new List<Call>();

        public Dictionary<string, Func<IInvocation, object>> Answers { get; } = new Dictionary<string, Func<IInvocation, object>>();

        public List<Call> Calls { get { lock (_calls) return _calls.ToList(); } }

        public T Double<T>(params Type[] more) where T : class => (T)Generator.CreateInterfaceProxyWithoutTarget(typeof(T), more, this);

        private object Double(Type type) => Generator.CreateInterfaceProxyWithoutTarget(type, this);

        public IEnumerable<object[]> CallsOf(string method) => Calls.Where(x => x.Method == method).Select(x => x.Arguments);

        /// <summary>The parameters set on a query double (SetParameter, SetString, SetParameterList...), the last value of each.</summary>
        public Dictionary<string, object> ParametersOf(object query)
        {
            var parameters = new Dictionary<string, object>();
            foreach (var call in Calls.Where(x => x.Target == query && x.Method.StartsWith("Set") && x.Arguments.Length == 2 && x.Arguments[0] is string))
                parameters[(string)call.Arguments[0]] = call.Arguments[1];
            return parameters;
        }

        public void Intercept(IInvocation invocation)
        {
            var type = invocation.Method.ReturnType;
            if (Answers.TryGetValue(invocation.Method.Name, out var answer)) invocation.ReturnValue = answer(invocation);
            else if (type == typeof(void) || type == typeof(string)) { }
            else if (type.IsValueType) invocation.ReturnValue = Activator.CreateInstance(type);
            else if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type)) invocation.ReturnValue = Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()[0]));
            else if (type.IsInstanceOfType(invocation.Proxy)) invocation.ReturnValue = invocation.Proxy;
            else if (type.IsInterface) invocation.ReturnValue = Double(type);
            else if (type.GetConstructor(Type.EmptyTypes) != null) invocation.ReturnValue = Activator.CreateInstance(type);
            lock (_calls) _calls.Add(new Call(invocation.Method.Name, invocation.Arguments, invocation.Proxy, invocation.ReturnValue));
        }

        public sealed class Call
        {
            public Call(string method, object[] arguments, object target, object result)
            {
                Method = method;
                Arguments = arguments;
                Target = target;
                Result = result;
            }

            public string Method { get; }
            public object[] Arguments { get; }
            public object Target { get; }
            public object Result { get; }
        }
    }
}
