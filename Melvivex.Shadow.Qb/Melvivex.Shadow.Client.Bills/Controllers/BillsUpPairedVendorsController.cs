/*
 * Pairs vendors supplied by the caller against Melvivex vendors for the upload direction. The
 * caller's array is wrapped in an EntityProvider and passed first, with the Melvivex vendor
 * provider second. The up-linking controller and the Melvivex vendor persister are passed with
 * them to a pairing controller made fresh by the factory. The pairing's status and vendors come
 * back in a new WorkflowResult, with no loading wrappers or logging.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public class BillsUpPairedVendorsController : IBillsUpPairedVendorsController
    {
        private readonly BillsLinkVendorsUpController _linkVendorsUpController;
        private readonly IMelvivexVendorPersister _melvivexVendorPersister;
        private readonly IMelvivexVendorProvider _melvivexUnlinkedVendorProvider;
        private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;

        public BillsUpPairedVendorsController(
            BillsLinkVendorsUpController linkVendorsUpController,
            IMelvivexVendorPersister melvivexVendorPersister, 
            IMelvivexVendorProvider melvivexVendorProvider,
            PairEntitiesControllerFactory pairEntitiesControllerFactory
            )
        {
            // Dependencies are stored as given, with no null checks.
            _linkVendorsUpController = linkVendorsUpController;
            _melvivexVendorPersister = melvivexVendorPersister;
            _melvivexUnlinkedVendorProvider = melvivexVendorProvider;
            _pairEntitiesControllerFactory = pairEntitiesControllerFactory;
        }

        public async Task<WorkflowResult<Vendor[]>> GetPairedVendorsAsync(Vendor[] vendors)
        {
            // A new EntityProvider wraps the passed array on each call, so every call pairs
            // exactly the vendors it was given; the persister takes the place the down direction
            // gives to its add-to-accounting service.
            var pairedVendorsResult =
                await
                _pairEntitiesControllerFactory.MakeController(new EntityProvider<Vendor>(vendors),
                    _melvivexUnlinkedVendorProvider, _linkVendorsUpController, _melvivexVendorPersister)
                                              .PairEntitiesAsync();
            var pairedVendors = pairedVendorsResult.Result;

            return new WorkflowResult<Vendor[]>(pairedVendorsResult.Status, pairedVendors);
        }
    }
}
