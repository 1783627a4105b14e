/*
 * Contract for a module whose only member is a parameterless Initialize step.
 */
using System.Windows;
using System;

namespace Melvivex.Shadow
{
    public interface ISharedModule
    {
        void Initialize();
    }
}
