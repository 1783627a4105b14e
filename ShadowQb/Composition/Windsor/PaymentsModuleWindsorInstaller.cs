/*
 * Registers the payments module's controllers, providers, view-model factories, authorizers,
 * results handlers and selection or presentation strategies with a Castle Windsor container, all
 * transient, so each resolve builds a new instance. The components cover payments, payment
 * receipts, payment history and payment commands, in both the down and up directions. Each
 * strategy interface is bound to its user-input or user-facing class. The automatic and auto-sync
 * variants are registered only as concrete classes, so they never answer a request for the
 * interface. Dependencies are wired when Windsor later builds a component, not during these calls.
 */
using Castle.MicroKernel.Registration;
using Melvivex.Shadow.Client.Payments.Authorizer;
using RalveVio.Core.CodeContracts;
using Castle.Windsor;
using Melvivex.Shadow.Client.Payments.Controllers;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentCommands;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentHistoryUp;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts;
using Melvivex.Shadow.Client.Payments.Factories;
using Melvivex.Shadow.Client.Payments.Handler;
using Melvivex.Shadow.Client.Payments.Providers;
using Melvivex.Shadow.Client.Payments.Strategy;
using Melvivex.Shadow.Client.Payments.Strategy.AutoSync;
using Melvivex.Shadow.Client.Payments.ViewModels;
using Melvivex.Shadow.Client.Payments.ViewModels.PaymentHistory;
using Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts;
using Melvivex.Shadow.Composition.Windsor;
using Melvivex.Shadow.Domain;

namespace Melvivex.Shadow.Composition.Windsor
{
    public static class PaymentsModuleWindsorInstaller
    {
        /// <summary>
        /// Can run only once per container. Windsor's default component name is the implementation
        /// type, so a second call would register names that already exist and fail.
        /// </summary>
        public static void RegisterPaymentsModuleForWindsor(IWindsorContainer container)
        {
            container.RequireNotNull("container");

            // Register returns the container, which is what lets these calls chain. The chain is
            // the same as separate statements. None of these eight controllers has an interface
            // binding, so each is resolved by its concrete type.
            container.Register(Component.For<PaymentCommandsController>().LifestyleTransient())
                .Register(Component.For<PaymentsController>().LifestyleTransient())
                .Register(Component.For<PaymentsDownController>().LifestyleTransient())
                .Register(Component.For<LinkVendorsDownController>().LifestyleTransient())
                .Register(Component.For<LinkBankAccountsDownController>().LifestyleTransient())
                .Register(Component.For<LinkCustomersDownController>().LifestyleTransient())
                .Register(Component.For<LinkCustomersUpController>().LifestyleTransient())
                .Register(Component.For<PaymentReceiptDownController>().LifestyleTransient());

            container.Register(Component.For<SendPaymentsLinkVendorsUpController>().LifestyleTransient())
                .Register(Component.For<PaymentReceiptsController>().LifestyleTransient())
                .Register(Component.For<PaymentReceiptUpController>().LifestyleTransient())
                .Register(Component.For<GetSelectedPaymentReceiptsUpController>().LifestyleTransient());

            // Resolving the interface yields a new SendPaymentsPairedVendorsController. Asking for
            // the concrete class is not covered by this interface-only registration.
            container.Register(Component.For<ISendPaymentsPairedVendorsController>().ImplementedBy<SendPaymentsPairedVendorsController>().LifestyleTransient());

            container.Register(Component.For<IPaymentReceiptsViewModelFactory>().ImplementedBy<PaymentReceiptsViewModelFactory>().LifestyleTransient())
                .Register(Component.For<IAvailablePaymentReceiptsDownController>().ImplementedBy<AvailablePaymentReceiptsDownController>().LifestyleTransient());

            // Receipts-down pulling, selecting and customer pairing, plus customer pairing on the
            // receipts-up side.
            container.Register(Component.For<IPullPaymentReceiptsDownController>().ImplementedBy<PullPaymentReceiptsDownController>().LifestyleTransient())
                .Register(Component.For<ISelectPaymentReceiptsDownController>().ImplementedBy<SelectPaymentReceiptsDownController>().LifestyleTransient())
                .Register(Component.For<IPaymentReceiptsDownPairedCustomersController>().ImplementedBy<PaymentReceiptsDownPairedCustomersController>().LifestyleTransient())
                .Register(Component.For<IPaymentReceiptsUpPairCustomersController>().ImplementedBy<PaymentReceiptsUpPairCustomersController>().LifestyleTransient());

            // The payments-down pipeline: pull, view-model building, availability, selection, and
            // vendor and bank-account pairing.
            container.Register(Component.For<IPullPaymentsDownController>().ImplementedBy<PullPaymentsDownController>().LifestyleTransient())
                .Register(Component.For<IPaymentsViewModelFactory>().ImplementedBy<PaymentsViewModelFactory>().LifestyleTransient())
                .Register(Component.For<IAvailablePaymentsDownController>().ImplementedBy<AvailablePaymentsDownController>().LifestyleTransient())
                .Register(Component.For<ISelectPaymentsDownController>().ImplementedBy<SelectPaymentsDownController>().LifestyleTransient())
                .Register(Component.For<IPaymentsDownPairedVendorsController>().ImplementedBy<PaymentsDownPairedVendorsController>().LifestyleTransient())
                .Register(Component.For<IPairedBankAccountsController>().ImplementedBy<PairedBankAccountsController>().LifestyleTransient());

            // The payment-history-up sender is concrete. Its selection, providers, factory and
            // selected-send controller are reached through interfaces.
            container.Register(Component.For<SendPaymentHistoryUpController>().LifestyleTransient())
                .Register(Component.For<ISelectPaymentHistoriesController>().ImplementedBy<SelectPaymentHistoriesController>().LifestyleTransient())
                .Register(Component.For<IUnsentPaymentHistoryProvider>().ImplementedBy<UnsentPaymentHistoryProvider>().LifestyleTransient())
                .Register(Component.For<IPackageEligiblePaymentHistoryProvider>().ImplementedBy<PackageEligiblePaymentHistoryProvider>().LifestyleTransient())
                .Register(Component.For<IPaymentHistoryViewModelFactory>().ImplementedBy<PaymentHistoryViewModelFactory>().LifestyleTransient())
                .Register(Component.For<ISendSelectedPaymentHistoriesController>().ImplementedBy<SendSelectedPaymentHistoriesController>().LifestyleTransient());

            container.Register(Component.For<IPushPaymentReceiptUpController>().ImplementedBy<PushPaymentReceiptUpController>().LifestyleTransient());

            container.Register(Component.For<IAssociateRemittanceController>().ImplementedBy<AssociateRemittanceController>().LifestyleTransient());

            // Receipt data sources: unsynced down headers, receipt documents and unsent up
            // receipts.
            container.Register(Component.For<IUnsyncedReceiptHeaderDownProvider>().ImplementedBy<UnsyncedReceiptHeaderDownProvider>().LifestyleTransient())
                .Register(Component.For<IReceiptDocumentProvider>().ImplementedBy<ReceiptDocumentProvider>().LifestyleTransient())
                .Register(Component.For<IUnsentPaymentReceiptUpProvider>().ImplementedBy<UnsentPaymentReceiptUpProvider>().LifestyleTransient());

            // Concrete only, so consumers must depend on PaymentSummaryFactory itself.
            container.Register(Component.For<PaymentSummaryFactory>().LifestyleTransient());
            container.Register(Component.For<IPaymentSelectionViewModelFactory>().ImplementedBy<PaymentSelectionViewModelFactory>().LifestyleTransient());

            // Payment command sending, results handling, eligibility, selection and authorization.
            // Each interface gets exactly one binding here, so Windsor has no competing default.
            container.Register(Component.For<ISendPaymentCommandsController>().ImplementedBy<SendPaymentCommandsController>().LifestyleTransient());
            container.Register(Component.For<IPaymentCommandResultsHandler>().ImplementedBy<PaymentCommandResultsHandler>().LifestyleTransient());
            container.Register(Component.For<IEligiblePaymentCommandProvider>().ImplementedBy<EligiblePaymentCommandProvider>().LifestyleTransient());
            container.Register(Component.For<IGetSelectedPaymentCommandsController>().ImplementedBy<GetSelectedPaymentCommandsController>().LifestyleTransient());
            container.Register(Component.For<IPaymentCommandAuthorizer>().ImplementedBy<PaymentCommandAuthorizer>().LifestyleTransient());

            // Every authorizer interface in this method has a single implementation, one per flow
            // and direction.
            container.Register(Component.For<IPaymentDownAuthorizer>().ImplementedBy<PaymentDownAuthorizer>().LifestyleTransient());

            container.Register(Component.For<IPaymentHistoryUpAuthorizer>()
                                   .ImplementedBy<PaymentHistoryUpAuthorizer>()
                                   .LifestyleTransient());

            container.Register(Component.For<IPaymentReceiptUpAuthorizer>()
                    .ImplementedBy<PaymentReceiptUpAuthorizer>()
                    .LifestyleTransient());

            container.Register(Component.For<IPaymentReceiptDownAuthorizer>()
                    .ImplementedBy<PaymentReceiptDownAuthorizer>()
                    .LifestyleTransient());

            // The typeof overloads register the same way as the generic form. However, the generic
            // ImplementedBy constrains the class to the service type at compile time, and this
            // form loses that check.
            container.Register(Component.For(typeof (IPaymentReceiptUpSelectionStrategy))
                                   .ImplementedBy(typeof (UserInputPaymentReceiptUpSelectionStrategy))
                                   .LifestyleTransient());

            // Results of sending receipts up are presented through the user-facing strategy
            // whenever the interface is requested.
            container.Register(Component.For(typeof (IPaymentReceiptsUpResultsPresentationStrategy))
                                   .ImplementedBy(typeof (UserFacingPaymentReceiptResultsPresentationStrategy))
                                   .LifestyleTransient());

            // Registered under its own type only. A request for IPaymentReceiptUpSelectionStrategy
            // still gets the user-input class, so this automatic variant is obtained only by
            // asking for AutomaticPaymentReceiptUpSelectionStrategy.
            container.Register(Component.For(typeof (AutomaticPaymentReceiptUpSelectionStrategy))
                                   .LifestyleTransient());

            container.Register(Component.For(typeof (AutomaticPaymentReceiptUpResultsStrategy))
                                   .LifestyleTransient());

            // The auto-sync customer-pairing strategy for receipts up is also concrete-only.
            container.Register(Component.For(typeof (AutoSyncPaymentReceiptsPairCustomersStrategy))
                                   .LifestyleTransient());

            // Payments-down selection defaults to the user-input strategy for interface requests.
            container.Register(Component.For(typeof (IPaymentsDownSelectionStrategy))
                                   .ImplementedBy(typeof (UserInputPaymentsDownSelectionStrategy))
                                   .LifestyleTransient());

            // The payments-down results handler, bound the same way as the invoices-down handler
            // in the invoice module.
            container.Register(Component.For(typeof (IPaymentsDownResultsHandler))
                                   .ImplementedBy(typeof (PaymentsDownResultsHandler))
                                   .LifestyleTransient());

            container.Register(Component.For(typeof (IPaymentsDownResultsPresentationStrategy))
                                   .ImplementedBy(typeof (UserFacingPaymentsDownResultsPresentationStrategy))
                                   .LifestyleTransient());

            // The automatic payments-down selection and results strategies sit beside the
            // user-facing bindings. They are reachable only by concrete type.
            container.Register(Component.For(typeof (AutomaticPaymentsDownSelectionStrategy))
                                   .LifestyleTransient());

            container.Register(Component.For(typeof (AutomaticPaymentsDownResultsStrategy))
                                   .LifestyleTransient());

            // Auto-sync pairing of vendors and bank accounts is resolved only by these class
            // types.
            container.Register(Component.For(typeof (AutoSyncPaymentsDownPairVendorsStrategy)).LifestyleTransient());

            container.Register(Component.For(typeof (AutoSyncPairBankAccountsStrategy)).LifestyleTransient());

            // Receipts-down selection and presentation follow the same pattern: user-input and
            // user-facing classes behind the interfaces.
            container.Register(Component.For(typeof (IPaymentReceiptDownSelectionStrategy))
                                   .ImplementedBy(typeof (UserInputPaymentReceiptDownSelectionStrategy))
                                   .LifestyleTransient());

            container.Register(Component.For(typeof (IPaymentReceiptsDownResultsPresentationStrategy))
                                   .ImplementedBy(typeof (UserFacingPaymentReceiptsDownResultsPresentationStrategy))
                                   .LifestyleTransient());

            // The auto-sync factory is itself transient, so each consumer receives its own factory
            // instance.
            container.Register(Component.For(typeof (PaymentReceiptsDownAutoSyncFactory))
                                   .LifestyleTransient());

            // The automatic receipts-down pairing, selection and results strategies are
            // concrete-only registrations.
            container.Register(Component.For(typeof (AutoSyncPaymentReceiptDownPairCustomersStrategy))
                                   .LifestyleTransient());

            container.Register(Component.For(typeof (AutomaticPaymentReceiptDownSelectionStrategy))
                                   .LifestyleTransient());

            container.Register(Component.For(typeof (AutomaticPaymentReceiptDownResultsStrategy))
                                   .LifestyleTransient());

            // Payment-history selection and result presentation bind the user-input and
            // user-facing classes.
            container.Register(Component.For(typeof (IPaymentHistorySelectionStrategy))
                                   .ImplementedBy(typeof (UserInputPaymentHistorySelectionStrategy))
                                   .LifestyleTransient());

            container.Register(Component.For(typeof (IPaymentHistoryResultPresentationStrategy))
                                   .ImplementedBy(typeof (UserFacingPaymentHistoryPresentationStrategy))
                                   .LifestyleTransient());

            // The automatic payment-history results and auto-sync selection strategies are
            // requested by concrete type.
            container.Register(Component.For(typeof (AutomaticPaymentHistoryResultsStrategy))
                .LifestyleTransient());

            container.Register(Component.For(typeof (AutoSyncPaymentHistoriesSelectionStrategy))
                                   .LifestyleTransient());

            // The final registration is the payment-history auto-sync factory, transient like
            // every other component in this method.
            container.Register(Component.For(typeof (PaymentHistoriesUpAutoSyncFactory))
                .LifestyleTransient());
        }
    }
}
