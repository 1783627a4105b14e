/*
 * Extends IVpPartner with a read-only IsFeeVendor flag.
 */
namespace Melvivex.Shadow.Core.Shadow.DataInterface
{
    public interface IVpVendor : IVpPartner
    {
        bool IsFeeVendor { get; }
    }
}
