/*
 * Checks the user against required permissions, either as a yes-or-no answer, sync or async, or as
 * the missing ones.
 */
using System;
using System.Threading.Tasks;

namespace Melvivex.Shadow.Client.Integration.Workflow
{
    public interface IPermissionValidator
    {
        Task<bool> UserIsAuthorizedAsync(string[] requiredPermissions);

        bool UserIsAuthorized(params String[] requiredPermissions);

        Task<string[]> GetMissingPermissionsAsync(string[] requiredPermissions);
    }
}
