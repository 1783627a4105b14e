/*
 * Registers the sync validators for payments, payment receipts, invoices, bills, sent payments,
 * bank accounts, addresses and currency. Each is registered as its own concrete class with a
 * transient lifestyle. None is exposed through an interface, so callers request the validator
 * class directly and get a new instance every time. Unlike the sibling installers, this method is
 * internal and checks no argument, so a null container fails with a NullReferenceException at the
 * first Register call.
 */
using Melvivex.Shadow.Client.Payments.Domain;
using Melvivex.Shadow.Domain.Sync.Validators;
using Melvivex.Shadow.Domain.Sync.Validators.Bills;
using Melvivex.Shadow.Domain.Sync.Validators.Invoices;
using Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts;
using Melvivex.Shadow.Domain.Sync.Validators.Payments;
using Castle.MicroKernel.Registration;
using Castle.Windsor;

namespace Melvivex.Shadow.Composition
{
	public static class ValidatorWindsorInstaller
	{
		/// <summary>
		/// Each validator class appears only once here, because a second registration under
		/// Windsor's default type-based name would conflict with the first.
		/// </summary>
		internal static void RegisterValidatorsForWindsor(IWindsorContainer container)
		{
			container.Register(Component.For<PaymentHistoryValidator>().LifestyleTransient());

			// Payment Receipts
			container.Register(Component.For<PaymentReceiptUpValidator>().LifestyleTransient());
			// The push, customer-link and remittance validators are separate components, so each
			// one is requested by its own type.
			container.Register(Component.For<PaymentReceiptUpPushValidator>().LifestyleTransient());
			container.Register(Component.For<PaymentReceiptUpCustomerLinkValidator>().LifestyleTransient());
			container.Register(Component.For<PaymentReceiptDownValidator>().LifestyleTransient());
			container.Register(Component.For<PaymentReceiptRemittanceValidator>().LifestyleTransient());
			container.Register(Component.For<PaymentReceiptValidator>().LifestyleTransient());
			container.Register(Component.For<PaymentReceiptUpPushRemittanceValidator>().LifestyleTransient());

			// These are the validators for payments going down and for their bills.
			container.Register(Component.For<PaymentDownValidator>().LifestyleTransient());
			container.Register(Component.For<PaymentDownBillValidator>().LifestyleTransient());

			// These are the invoice validators, split into select, send, down and general checks.
			container.Register(Component.For<SelectInvoiceUpValidator>().LifestyleTransient());
			container.Register(Component.For<SendInvoiceUpValidator>().LifestyleTransient());
			container.Register(Component.For<InvoiceDownValidator>().LifestyleTransient());
			container.Register(Component.For<SelectInvoicesDownValidator>().LifestyleTransient());
			container.Register(Component.For<InvoiceValidator>().LifestyleTransient());

			// The type is written in full so that it names the BillValidator in
			// Melvivex.Shadow.Domain.Sync.Validators.
			container.Register(Component.For<Melvivex.Shadow.Domain.Sync.Validators.BillValidator>().LifestyleTransient());
			container.Register(Component.For<SelectBillUpValidator>().LifestyleTransient());
			container.Register(Component.For<SendBillUpValidator>().LifestyleTransient());
			container.Register(Component.For<BillDownValidator>().LifestyleTransient());

			// These are the validators for sending a payment, selecting its bills, and the bank
			// account used.
			container.Register(Component.For<SendPaymentSelectValidator>().LifestyleTransient());
			container.Register(Component.For<SendPaymentSendValidator>().LifestyleTransient());
			container.Register(Component.For<SendPaymentSelectBillValidator>().LifestyleTransient());
			container.Register(Component.For<BankAccountValidator>().LifestyleTransient());

			// Address validators come in separate up and down directions.
			container.Register(Component.For<AddressUpValidator>().LifestyleTransient());
			container.Register(Component.For<AddressDownValidator>().LifestyleTransient());

			container.Register(Component.For<CurrencyValidator>().LifestyleTransient());
		}
	}
}
