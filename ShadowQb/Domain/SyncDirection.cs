/*
 * Two directions. The default value 0 is ToMelvivex, and ToPackage is 1.
 */
namespace Melvivex.Shadow.Domain
{
    public enum SyncDirection
    {
        ToMelvivex,
        ToPackage
    }
}
