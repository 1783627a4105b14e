/*
 * Makes the view model for a sync action that was refused, from the action and the permissions it
 * lacks.
 */
using Melvivex.Shadow.Client.Integration.ViewModels;

namespace Melvivex.Shadow.Client.Integration.Authorization
{
    public interface IFailedAuthorizationViewModelFactory
    {
        FailedAuthorizationViewModel MakeViewModel(string syncAction,string[] missingPermissions);
    }
}
