/*
 * Offers an asynchronous vendor-linking and payment-sending run, and a synchronous vendor-linking
 * display.
 */
using System.Threading.Tasks;

namespace Melvivex.Shadow.Client.Integration.Controllers
{
    public interface IVendorLinkingController
    {
        Task LinkVendorsAndSendPaymentsAsync();
        void ShowLinkVendors();
    }
}
