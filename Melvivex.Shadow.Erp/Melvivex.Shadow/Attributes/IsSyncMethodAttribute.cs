/*
 * Marks methods to which the interceptor selector gives every available interceptor.
 */
namespace Melvivex.Shadow.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class IsSyncMethodAttribute : Attribute
    {
    }
}
