/*
 * Marks methods to which the interceptor selector gives only the version-check interceptor.
 */
namespace Melvivex.Shadow.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class IsInitializeMethodAttribute : Attribute
    {
    }
}
