/*
 * Represents a vendor as a trading partner with no members of its own.
 */
namespace Melvivex.Shadow.Domain.Sync {
    public class Vendor : TradingPartner {
        public Vendor() {
        }
    }
}
