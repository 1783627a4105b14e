/*
 * Names an extension class; extension types without this attribute are skipped during loading.
 */
namespace Melvivex.Shadow.SyncExtension
{
    using System;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExtensionDescriptionAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
