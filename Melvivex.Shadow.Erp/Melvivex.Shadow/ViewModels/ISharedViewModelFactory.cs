/*
 * Adds welcome, backup, dashboard and tab-selected settings view models, and a generic please-wait
 * model that takes a description, an Action, a TCompletion message and an object token.
 */
using System;

namespace Melvivex.Shadow.ViewModels
{
    public interface ISharedViewModelFactory : IViewModelFactory
    {
        IViewModel Welcome { get; }

        IBackupERPDbViewModel BackupERPDatabase { get; }

        IViewModel Dashboard { get; }

        IViewModel Settings(SettingsTabEnum tabIndex);

        IViewModel PleaseWaitViewModel<TCompletion>(string operationDescription, Action operation,
            TCompletion completionMessage, object token);
    }
}
