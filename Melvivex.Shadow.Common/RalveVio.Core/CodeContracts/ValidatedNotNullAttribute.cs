/*
 * Marker attribute for parameters with no data; only its presence matters, once per parameter and
 * not inherited.
 */
namespace RalveVio.Core.CodeContracts
{
    using System;

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    public sealed class ValidatedNotNullAttribute : Attribute
    {
        public ValidatedNotNullAttribute()
        {
        }
    }
}
