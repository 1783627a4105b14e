/*
 * Assembles the pairing controller for restoring customer links. Make wraps the source-side and
 * destination-side customer providers in WorkflowEntitiesProvider instances, each tagged with its
 * communicating system and sharing one loading message and the renderer. It then passes both, a
 * fresh relink controller and a fresh add-entities service to PairEntitiesControllerFactory. The
 * fields are set once in the constructor and never reassigned, so repeated Make calls reuse the
 * same underlying providers and factories.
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

    public class RestoreCustomerLinksControllerFactory
    {
        private readonly IMelvivexCustomerProvider _sourceProvider;

        private readonly QuickBooksCustomerProvider _destinationProvider;

        private readonly RelinkCustomersControllerFactory _linkCustomersControllerFactory;

        private readonly IWorkflowRenderer _renderer;

        /// <summary>
        /// The type arguments are Customer then Vendor, and the vendor factory takes the same
        /// interface with them reversed.
        /// </summary>
        private readonly IAddEntitiesToAccountingPackageServiceFactory<Customer, Vendor> _addEntitiesToAccountingPackageServiceFactory;

        private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;

        public RestoreCustomerLinksControllerFactory(
            IMelvivexCustomerProvider sourceProvider, 
            QuickBooksCustomerProvider destinationProvider, 
            RelinkCustomersControllerFactory linkCustomersControllerFactory, 
            PairEntitiesControllerFactory pairEntitiesControllerFactory, 
            IWorkflowRenderer renderer, 
            IAddEntitiesToAccountingPackageServiceFactory<Customer, Vendor> addEntitiesToAccountingPackageServiceFactory)
        {
            this._sourceProvider = sourceProvider;
            this._destinationProvider = destinationProvider;
            this._linkCustomersControllerFactory = linkCustomersControllerFactory;
            this._pairEntitiesControllerFactory = pairEntitiesControllerFactory;
            this._renderer = renderer;
            this._addEntitiesToAccountingPackageServiceFactory = addEntitiesToAccountingPackageServiceFactory;
        }

        public PairEntitiesController<Customer> Make()
        {
            // The source side is tagged Melvivex and reads from _sourceProvider.
            var sourceEntitiesProvider = new WorkflowEntitiesProvider<Customer>(RestoreLinks.Properties.Resources.LoadingCustomersMessage, CommunicatingSystem.Melvivex, this._renderer, this._sourceProvider);
            // The destination side reuses the customer loading message but is tagged QBCP and
            // reads from _destinationProvider.
            var destinationEntitiesProvider = new WorkflowEntitiesProvider<Customer>(RestoreLinks.Properties.Resources.LoadingCustomersMessage, CommunicatingSystem.QBCP, this._renderer, this._destinationProvider);

            // Every call builds new entity providers, a new link controller and a new add service,
            // so no two controllers share them.
            return _pairEntitiesControllerFactory
                        .MakeController(
                            sourceEntitiesProvider,
                            destinationEntitiesProvider,
                            this._linkCustomersControllerFactory.Make(),
                            this._addEntitiesToAccountingPackageServiceFactory.MakeAddEntitiesToAccountingPackageService());
        }
    }
}
