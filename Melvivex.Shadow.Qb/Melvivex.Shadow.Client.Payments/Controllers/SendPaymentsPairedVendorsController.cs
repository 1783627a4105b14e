/*
 * Pairs the vendors passed in with Melvivex vendors by asking the factory for a pairing controller
 * on each call. That controller receives the input wrapped in an EntityProvider, along with the
 * Melvivex vendor provider, the link-up controller and the vendor persister. Its status and result
 * are copied into a WorkflowResult typed for vendor arrays.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    public class SendPaymentsPairedVendorsController : ISendPaymentsPairedVendorsController
    {
        private readonly SendPaymentsLinkVendorsUpController _linkVendorsUpController;
        private readonly IMelvivexVendorPersister _melvivexVendorPersister;
        private readonly IMelvivexVendorProvider _melvivexVendorProvider;
        private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;

        public SendPaymentsPairedVendorsController(SendPaymentsLinkVendorsUpController linkVendorsUpController,
                                                   IMelvivexVendorPersister melvivexVendorPersister,
                                                   IMelvivexVendorProvider melvivexVendorProvider,
                                                   PairEntitiesControllerFactory pairEntitiesControllerFactory)
        {
            _linkVendorsUpController = linkVendorsUpController;
            _melvivexVendorPersister = melvivexVendorPersister;
            _melvivexVendorProvider = melvivexVendorProvider;
            _pairEntitiesControllerFactory = pairEntitiesControllerFactory;
        }

        public async Task<WorkflowResult<Vendor[]>> GetPairedVendorsAsync(Vendor[] vendors)
        {
            // A new controller is built around the given vendors on every call. The four injected
            // fields are simply handed to it as shared dependencies.
            var controller = _pairEntitiesControllerFactory.MakeController(
                new EntityProvider<Vendor>(vendors),
                _melvivexVendorProvider,
                _linkVendorsUpController,
                _melvivexVendorPersister);

            var result = await controller.PairEntitiesAsync();

            // The result is rewrapped with the same status and array, so callers receive the
            // pairing outcome typed as Vendor[].
            return new WorkflowResult<Vendor[]>(result.Status, result.Result);
        }
    }
}
