/*
 * Registers the bills module's authorizers, controllers, providers, result handlers, auto-sync
 * factory and selection and result strategies with a Windsor container. Every component is
 * transient, so each resolve yields a new instance. Unlike the IWindsorInstaller classes beside
 * it, this is a static method that the caller must invoke explicitly. Most components are exposed
 * through an interface, but a few controllers and the two automatic strategies are registered as
 * their own class types and can only be requested by that concrete type.
 */
#region

using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Melvivex.Shadow.Client.Bills.Authorizers;
using Melvivex.Shadow.Client.Bills.Controllers;
using Melvivex.Shadow.Client.Bills.Providers;
using Melvivex.Shadow.Domain;
using Melvivex.Shadow.Client.Bills.Strategy;
using RalveVio.Core.CodeContracts;

#endregion

namespace Melvivex.Shadow.Composition
{
    public static class BillsModuleWindsorInstaller
    {
        /// <summary>
        /// Call this once per container. Each component takes Windsor's default name, which comes
        /// from its implementation type, so registering the same set a second time conflicts with
        /// the first.
        /// </summary>
        public static void RegisterBillsModuleForWindsor(IWindsorContainer container)
        {
            // The null check runs before anything is registered, so a null container leaves no
            // partial registrations.
            container.RequireNotNull("container");

            // All components go through one Register call. The user-facing strategies are what
            // IBillsSelectionStrategy and IBillsResultStrategy resolve to.
            // AutomaticBillResultStrategy and AutomaticBillSelectionStrategy are registered only
            // under their own class types, so they are never returned through those interfaces.
            container.Register(
                Component.For<IBillDetailProvider>().ImplementedBy<BillDetailProvider>().LifestyleTransient(),
                Component.For<IBillsUpResultsHandler>().ImplementedBy<BillsUpResultsHandler>().LifestyleTransient(),
                Component.For<IBillsDownResultsHandler>().ImplementedBy<BillsDownResultsHandler>().LifestyleTransient(),
                Component.For<IBillsDownController>().ImplementedBy<BillsDownController>().LifestyleTransient(),
                Component.For<BillsUpController>().LifestyleTransient(),
                Component.For<IAvailableMelvivexBillsProvider>().ImplementedBy<AvailableMelvivexBillsProvider>().LifestyleTransient(),
                Component.For<IAccountingPackageOpenBillsProvider>().ImplementedBy<AccountingPackageOpenBillsProvider>().LifestyleTransient(),
                Component.For<BillsLinkVendorsUpController>().LifestyleTransient(),
                Component.For<IBillsUpPairedVendorsController>().ImplementedBy<BillsUpPairedVendorsController>().LifestyleTransient(),
                Component.For<ISelectBillsUpController>().ImplementedBy<SelectBillsUpController>().LifestyleTransient(),
                Component.For<IPushBillsUpController>().ImplementedBy<PushBillsUpController>().LifestyleTransient(),
                Component.For<IBillsDownPairedVendorsController>().ImplementedBy<BillsDownPairedVendorsController>().LifestyleTransient(),
                Component.For<ISelectBillsDownController>().ImplementedBy<SelectBillsDownController>().LifestyleTransient(),
                Component.For<IPullBillsDownController>().ImplementedBy<PullBillsDownController>().LifestyleTransient(),
                Component.For<BillsLinkVendorsDownController>().LifestyleTransient(),
                Component.For<IBillsDownAuthorizer>().ImplementedBy<BillsDownAuthorizer>().LifestyleTransient(),
                Component.For<IBillsUpAuthorizer>().ImplementedBy<BillsUpAuthorizer>().LifestyleTransient(),
                Component.For(typeof(IBillsSelectionStrategy)).ImplementedBy(typeof(UserInputBillSelectionStrategy)).LifestyleTransient(),
                Component.For(typeof(IBillsResultStrategy)).ImplementedBy(typeof(UserFacingBillsResultStrategy)).LifestyleTransient(),
                Component.For(typeof(AutomaticBillResultStrategy)).LifestyleTransient(),
                Component.For(typeof(AutomaticBillSelectionStrategy)).LifestyleTransient(),
                Component.For<IBillsDownAutoSyncFactory>().ImplementedBy<BillsDownAutoSyncFactory>().LifestyleTransient()
                );
        }       
    }
}
