/*
 * Registers the restore-links module: its controller and activity, the controller factories, and
 * the relink and add services for customers and vendors. It also registers the providers of new
 * accounting-package records and of empty Melvivex records, plus the null linking services. Every
 * component except the authorizer is registered as its own concrete class with a transient
 * lifestyle, so consumers must depend on those class types. Only the authorizer is exposed through
 * an interface.
 */
#region

using Castle.MicroKernel.Registration;
using Castle.Windsor;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.RestoreLinks;
using Melvivex.Shadow.Client.RestoreLinks.Authorizer;
using Melvivex.Shadow.Client.RestoreLinks.Controllers;
using Melvivex.Shadow.Client.RestoreLinks.Domain;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

#endregion

namespace Melvivex.Shadow.Composition
{
    public static class RestoreLinksWindsorInstaller
    {
        /// <summary>
        /// Each registration is a separate Register call, so a failure partway through leaves the
        /// earlier components already registered.
        /// </summary>
        public static void RegisterRestoreLinksModuleForWindsor(IWindsorContainer container)
        {
            container.RequireNotNull("container");
            container.Register(Component.For<RestoreLinksController>().LifestyleTransient());
            container.Register(Component.For<RestoreCustomerLinksControllerFactory>().LifestyleTransient());
            container.Register(Component.For<RestoreVendorLinksControllerFactory>().LifestyleTransient());
            container.Register(Component.For<AddCustomersToAccountingPackageService>().LifestyleTransient());
            container.Register(Component.For<RelinkCustomersService>().LifestyleTransient());
            container.Register(Component.For<RelinkCustomersControllerFactory>().LifestyleTransient());
            container.Register(Component.For<RelinkVendorsControllerFactory>().LifestyleTransient());
            // ImplementedBy names the same class as the service, so this line has the same effect
            // as the shorter form used on the other lines.
            container.Register(Component.For<RelinkVendorsService>().ImplementedBy<RelinkVendorsService>().LifestyleTransient());
            container.Register(Component.For<AddVendorsService>().LifestyleTransient());
            container.Register(Component.For<NewQuickBooksCustomerProvider>().LifestyleTransient());
            container.Register(Component.For<AddCustomerControllerFactory>().LifestyleTransient());
            container.Register(Component.For<AddCustomersToMelvivexService>().LifestyleTransient());
            // NullLinkingService is generic. Its closed types for Customer and Vendor become two
            // distinct components and are registered separately.
            container.Register(Component.For<NullLinkingService<Customer>>().LifestyleTransient());
            container.Register(Component.For<EmptyMelvivexCustomerProvider>().LifestyleTransient());
            container.Register(Component.For<AddVendorsToMelvivexService>().LifestyleTransient());
            container.Register(Component.For<NewQuickBooksVendorProvider>().LifestyleTransient());
            container.Register(Component.For<NullLinkingService<Vendor>>().LifestyleTransient());
            container.Register(Component.For<EmptyMelvivexVendorProvider>().LifestyleTransient());
            container.Register(Component.For<AddVendorControllerFactory>().LifestyleTransient());
            container.Register(Component.For<RestoreLinksActivity>().LifestyleTransient());

            // No lifestyle is given, so the authorizer takes Windsor's default lifestyle,
            // singleton, unlike every other component in this method.
            container.Register(Component.For<IRestoreLinksAuthorizer>().ImplementedBy<RestoreLinksAuthorizer>());
       }
    }
}
