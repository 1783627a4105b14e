/*
 * None comes first, so it is the enum's zero and default value.
 */
namespace Melvivex.Shadow.Client.RestoreLinks.ViewModels
{
    public enum LinkingSelection
    {
        None,

        Customers,

        Vendors
    }
}
