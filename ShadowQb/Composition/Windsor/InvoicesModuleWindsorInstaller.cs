/*
 * Registers the invoice module's controllers, providers, view-model factory, results handler and
 * authorizer with a Castle Windsor container, all transient, so each resolve builds a fresh
 * instance. Some registrations bind an interface to one implementation, and the others register a
 * concrete class as its own service. Constructor dependencies are only wired later, when Windsor
 * resolves a component.
 */
using Castle.MicroKernel.Registration;
using Melvivex.Shadow.Client.Invoices.Controllers;
using Melvivex.Shadow.Client.Invoices.Domain;
using Melvivex.Shadow.Client.Invoices.Providers;
using RalveVio.Core.CodeContracts;
using Castle.Windsor;

namespace Melvivex.Shadow.Composition.Windsor
{
    public static class InvoicesModuleWindsorInstaller
    {
        /// <summary>
        /// By default Windsor names a component after its implementation type, so running this
        /// twice on one container would add duplicate names and fail.
        /// </summary>
        public static void RegisterInvoicesModuleForWindsor(IWindsorContainer container)
        {
            container.RequireNotNull("container");

            container.Register(Component.For<ISelectInvoicesUpController>().ImplementedBy<SelectInvoicesUpController>().LifestyleTransient());
            container.Register(Component.For<IDuplicateInvoiceProvider>().ImplementedBy<DuplicateInvoiceProvider>().LifestyleTransient());
            // Registered without an interface, so it can only be resolved by asking for
            // InvoicesController itself.
            container.Register(Component.For<InvoicesController>().LifestyleTransient());

            container.Register(Component.For<InvoiceDetailsController>().LifestyleTransient());
            container.Register(Component.For<InvoicesUpPairedCustomersController>().LifestyleTransient());
            container.Register(Component.For<CustomerEmailController>().LifestyleTransient());
            container.Register(Component.For<InvoicesLinkCustomersUpController>().LifestyleTransient());
            container.Register(Component.For<PullDownInvoicesController>().LifestyleTransient());
            container.Register(Component.For<AddInvoicesDownController>().LifestyleTransient());
            container.Register(Component.For<SelectInvoicesDownController>().LifestyleTransient());
            container.Register(Component.For<InvoicesDownSelectionViewModelFactory>().LifestyleTransient());
            container.Register(Component.For<InvoicesProvider>().LifestyleTransient());
            container.Register(Component.For<InvoicesDownPairedCustomersController>().LifestyleTransient());
            container.Register(Component.For<InvoicesLinkCustomersDownController>().LifestyleTransient());

            container.Register(Component.For<SendInvoicesUpController>().LifestyleTransient());
            container.Register(Component.For<ISendInvoicesController>().ImplementedBy<SendInvoicesController>().LifestyleTransient());
            container.Register(Component.For<IInvoicesDownResultsHandler>().ImplementedBy<InvoicesDownResultsHandler>().LifestyleTransient());
            // Fully qualified because the Authorizers namespace is not imported. Client resolves
            // through the enclosing Melvivex.Shadow namespace.
            container.Register(Component.For<Client.Invoices.Authorizers.IInvoicesUpAuthorizer>().ImplementedBy<Client.Invoices.Authorizers.InvoicesUpAuthorizer>().LifestyleTransient());
        }
    }
}
