namespace Melvivex.Shadow
{
    using Castle.Facilities.TypedFactory;
    using System.Reflection;

    /// <summary>
    /// Selector performing selections based on factory calls.
    /// </summary>
    public class NameSelector : DefaultTypedFactoryComponentSelector
    {
        /// <summary>
        /// Gets the component name.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="arguments">The arguments.</param>
        protected override string GetComponentName(MethodInfo method, object[] arguments)
        {
            // A string first argument overrides the default name taken from the factory method.
            var result = base.GetComponentName(method, arguments);
            if (arguments != null && arguments.Length > 0 && arguments[0] is string)
            {
                // The string argument is used as the full component name.
                result = arguments[0].ToString();
            }
            return result;
        }
    }
}

namespace Melvivex.Shadow
{
    using Castle.Facilities.TypedFactory;
    using System.Reflection;

    /// <summary>
    /// Name Selector tailored for Version Checker
    /// </summary>
    public class VersionCheckerNameSelector : DefaultTypedFactoryComponentSelector
    {
        /// <summary>
        /// Gets the component name.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="arguments">The arguments.</param>
        protected override string GetComponentName(MethodInfo method, object[] arguments)
        {
            var result = base.GetComponentName(method, arguments);
            if (arguments != null && arguments.Length > 0 && arguments[0] is string)
            {
                // For example, an argument of GP selects the component named GPVersionChecker.
                result = arguments[0] + "VersionChecker";
            }
            return result;
        }
    }
}

namespace Melvivex.Shadow
{
    using Castle.Facilities.TypedFactory;
    using System.Reflection;

    /// <summary>
    /// Name Selector tailored for Product Version Extractor
    /// </summary>
    public class ProductVersionExtractorNameSelector : DefaultTypedFactoryComponentSelector
    {
        /// <summary>
        /// Gets the component name.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns>The name of the component.</returns>
        protected override string GetComponentName(MethodInfo method, object[] arguments)
        {
            var result = base.GetComponentName(method, arguments);
            if (arguments != null && arguments.Length > 0 && arguments[0] is string)
            {
                // For example, an argument of GP selects the component named
                // GPProductVersionExtractor.
                result = arguments[0] + "ProductVersionExtractor";
            }
            return result;
        }
    }
}
