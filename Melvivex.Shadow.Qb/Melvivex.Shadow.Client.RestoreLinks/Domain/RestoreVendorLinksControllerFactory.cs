/*
 * Assembles the pairing controller for restoring vendor links, in the same shape as the customer
 * version. Make wraps the source-side vendor provider, tagged Melvivex, and the destination-side
 * provider, tagged QBCP, in WorkflowEntitiesProvider instances that share the vendor loading
 * message and the renderer. It hands both to PairEntitiesControllerFactory together with the
 * controller from RelinkVendorsControllerFactory.Make and a service from the add-entities factory.
 * The constructor only stores its arguments and checks none of them for null.
 */
namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
    using Melvivex.Shadow.Client.Integration.Controllers;
    using Melvivex.Shadow.Client.Integration.Linking;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.RestoreLinks.Properties;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;

    public class RestoreVendorLinksControllerFactory
    {
        private readonly IMelvivexVendorProvider _sourceProvider;

        private readonly IQuickBooksVendorProvider _destinationProvider;

        private readonly RelinkVendorsControllerFactory _linkVendorsControllerFactory;

        private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;

        private readonly IWorkflowRenderer _renderer;

        /// <summary>
        /// Vendor comes first here and Customer second, the reverse of the customer factory's type
        /// arguments.
        /// </summary>
        private readonly IAddEntitiesToAccountingPackageServiceFactory<Vendor, Customer> _addEntitiesToAccountingPackageServiceFactory;

        public RestoreVendorLinksControllerFactory(
            IMelvivexVendorProvider sourceProvider, 
            IQuickBooksVendorProvider destinationProvider, 
            RelinkVendorsControllerFactory linkVendorsControllerFactory, 
            PairEntitiesControllerFactory pairEntitiesControllerFactory, 
            IWorkflowRenderer renderer, 
            IAddEntitiesToAccountingPackageServiceFactory<Vendor, Customer> addEntitiesToAccountingPackageServiceFactory)
        {
            this._sourceProvider = sourceProvider;
            this._destinationProvider = destinationProvider;
            this._linkVendorsControllerFactory = linkVendorsControllerFactory;
            this._pairEntitiesControllerFactory = pairEntitiesControllerFactory;
            this._renderer = renderer;
            this._addEntitiesToAccountingPackageServiceFactory = addEntitiesToAccountingPackageServiceFactory;
        }

        public PairEntitiesController<Vendor> Make()
        {
            // The Melvivex side is the source list that the user pairs from.
            var sourceEntitiesProvider = new WorkflowEntitiesProvider<Vendor>(
                RestoreLinks.Properties.Resources.LoadingVendorsMessage, 
                CommunicatingSystem.Melvivex, 
                this._renderer, 
                this._sourceProvider);
            // Destination entities come from _destinationProvider under the QBCP tag, with the
            // same loading message as the source.
            var destinationEntitiesProvider = new WorkflowEntitiesProvider<Vendor>(
                RestoreLinks.Properties.Resources.LoadingVendorsMessage, 
                CommunicatingSystem.QBCP, 
                this._renderer, 
                this._destinationProvider);

            // Each call creates fresh entity providers, a fresh link controller and a fresh add
            // service, while the stored providers and factories are reused across calls.
            return _pairEntitiesControllerFactory
                        .MakeController(
                            sourceEntitiesProvider,
                            destinationEntitiesProvider,
                            this._linkVendorsControllerFactory.Make(),
                            this._addEntitiesToAccountingPackageServiceFactory.MakeAddEntitiesToAccountingPackageService());
        }
    }
}
