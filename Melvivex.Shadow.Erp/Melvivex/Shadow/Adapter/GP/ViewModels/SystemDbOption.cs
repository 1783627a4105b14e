/*
 * Chooses between the default system database and a user-specified one.
 */
namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public enum SystemDbOption
    {
        Default,
        UserSpecified
    }
}
