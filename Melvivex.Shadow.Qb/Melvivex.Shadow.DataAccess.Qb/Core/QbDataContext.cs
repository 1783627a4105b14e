/*
 * Gives one access point to a set of Qb repositories over a shared session. It connects that
 * session on construction when the session is ready, and disposes it along with the context. Each
 * repository is built lazily on first use of its property and then reused for the context's
 * lifetime. The repository factories are set up in the private constructor, which the public one
 * chains to. They read the session, settings and messenger fields only when first invoked.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Core
{
    public sealed class QbDataContext : IQbDataContext, IDisposable
    {
        /// <summary>
        /// Every repository factory here passes this same session, and the context disposes it in
        /// Dispose.
        /// </summary>
        private readonly IQbSession _session;
        private readonly IUserSettings _userSettings;
        private readonly IMessenger _messenger;

        /// <summary>
        /// Each Lazy wraps a factory set in the private constructor; the default Lazy mode creates
        /// the value once in a thread-safe way, so repeated property reads return the same
        /// instance.
        /// </summary>
        private readonly Lazy<IAccountRepository> _accounts;
        private readonly Lazy<IVendorRepository> _vendors;
        private readonly Lazy<ICustomerRepository> _customers;
        private readonly Lazy<IBillRepository> _bills;
        private readonly Lazy<IInvoiceRepository> _invoices;
        private readonly Lazy<ICheckRepository> _checkPayments;
        private readonly Lazy<IBillPaymentCheckRepository> _billPayments;
        private readonly Lazy<IBillPaymentCreditCardRepository> _billCreditCardPayments;
        private readonly Lazy<IUnitOfMeasureRepository> _unitsOfMeasure;
        private readonly Lazy<ITaxRepository> _taxCodes;
        private readonly Lazy<IClassRepository> _classes;
        private readonly Lazy<IItemsRepository> _items;
        private readonly Lazy<ITermsRepository> _terms;
        private readonly Lazy<IQbCompanyRepository> _companyRepository;
        private readonly Lazy<ICustomDataRepository> _customData;
        private readonly Lazy<IReceivedPaymentRepository> _customerPayments;
        private readonly Lazy<IVendorCreditRepository> _vendorCredits;

        /// <summary>
        /// Guards Dispose so the session is disposed at most once.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// The chained private constructor runs first, but its lambdas capture this and read the
        /// fields only when invoked, so they see the values assigned below.
        /// </summary>
        public QbDataContext(IQbSession session, IUserSettings userSettings, IMessenger messenger) : this()
        {
            session.RequireNotNull(nameof(session));
            userSettings.RequireNotNull(nameof(userSettings));

            _session = session;
            _userSettings = userSettings;
            _messenger = messenger;

            // if the session is ready, obviously we're connecting now
            if (_session.Status == QbSessionStatus.Ready)
            {
                // Only a session in the Ready state is connected here; a session in any other
                // state is used as it is.
                _session.Connect();
            }

            // IsConnected becomes true whichever branch ran, and only Dispose sets it back to
            // false.
            IsConnected = true;
        }

        private QbDataContext()
        {
            _vendors = new Lazy<IVendorRepository>(() => new VendorRepository(_session));
            _customers = new Lazy<ICustomerRepository>(() => new CustomerRepository(_session, _messenger));
            _checkPayments = new Lazy<ICheckRepository>(() => new CheckRepository(_session));
            _bills = new Lazy<IBillRepository>(() => new BillRepository(_session));
            // Only the invoice repository receives user settings, and only the customer repository
            // receives the messenger.
            _invoices = new Lazy<IInvoiceRepository>(() => new InvoiceRepository(_session, _userSettings));
            _billPayments = new Lazy<IBillPaymentCheckRepository>(() => new BillPaymentCheckRepository(_session));
            _billCreditCardPayments = new Lazy<IBillPaymentCreditCardRepository>(() => new BillPaymentCreditCardRepository(_session));
            _accounts = new Lazy<IAccountRepository>(() => new AccountRepository(_session));
            _customData = new Lazy<ICustomDataRepository>(() => new CustomDataRepository(_session));
            _vendorCredits = new Lazy<IVendorCreditRepository>(() => new VendorCreditRepository(_session));
            _unitsOfMeasure = new Lazy<IUnitOfMeasureRepository>(() => new UnitOfMeasureRepository(_session));
            _taxCodes = new Lazy<ITaxRepository>(() => new TaxRepository(_session));
            _classes = new Lazy<IClassRepository>(() => new ClassRepository(_session));
            _items= new Lazy<IItemsRepository>(() => new ItemsRepository(_session));
            _terms= new Lazy<ITermsRepository>(() => new TermsRepository(_session));
            _companyRepository = new Lazy<IQbCompanyRepository>(() => new QbCompanyRepository(_session));
            _customerPayments = new Lazy<IReceivedPaymentRepository>(() => new ReceivedPaymentRepository(_session));
            _terms = new Lazy<ITermsRepository>(() => new TermsRepository(_session));
        }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// Exposes the same session the repositories use, so callers can also run requests on it
        /// directly, for example through the ExecuteRequest extension.
        /// </summary>
        public IQbSession Session => _session;

        /// <summary>
        /// Each repository property forces its Lazy on first read, creating the repository against
        /// the session held at that moment.
        /// </summary>
        public IVendorRepository Vendors => _vendors.Value;

        public ICustomerRepository Customers => _customers.Value;

        public IAccountRepository Accounts => _accounts.Value;

        public IBillRepository Bills => _bills.Value;

        public IInvoiceRepository Invoices => _invoices.Value;

        public ICheckRepository CheckPayments => _checkPayments.Value;

        public IBillPaymentCheckRepository BillPayments => _billPayments.Value;

        public IBillPaymentCreditCardRepository BillCreditCardPayments => _billCreditCardPayments.Value;

        public ITaxRepository TaxCodes => _taxCodes.Value;

        public IClassRepository Classes => _classes.Value;

        public IItemsRepository Items => _items.Value;

        public ITermsRepository Terms => _terms.Value;

        public IUnitOfMeasureRepository UnitsOfMeasure => _unitsOfMeasure.Value;

        public IQbCompanyRepository Company => _companyRepository.Value;

        public ICustomDataRepository CustomData => _customData.Value;

        public IReceivedPaymentRepository CustomerPayments => _customerPayments.Value;

        public void Dispose()
        {
            // A second call finds the flag set and does nothing.
            if (!_isDisposed)
            {
                // Repositories created before this point keep their reference to the now-disposed
                // session.
                _session.Dispose();
                IsConnected = false;
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Follows the same lazy pattern as the other repository properties, with its factory built
        /// in the private constructor.
        /// </summary>
        public IVendorCreditRepository VendorCredits => _vendorCredits.Value;
    }
}
