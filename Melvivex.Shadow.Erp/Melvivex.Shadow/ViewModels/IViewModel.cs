/*
 * OnInvoke returns a bool, InvokeOnUI takes an action to run, and the exit message and identifier
 * are strings.
 */
using System;

namespace Melvivex.Shadow.ViewModels
{
    public interface IViewModel
    {
        bool OnInvoke();

        Action<Action> InvokeOnUI { get; }

        string ConfirmExitMessage { get; }

        string ViewModelIdentifier { get; }
    }
}
