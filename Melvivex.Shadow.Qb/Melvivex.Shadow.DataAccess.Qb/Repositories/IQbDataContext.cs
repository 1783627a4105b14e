/*
 * Bundles one QuickBooks session with a repository for each kind of record, such as vendors,
 * bills, payments, accounts and tax codes, behind a single object.
 */
using System;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb.Repositories;

namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    /// <summary>
    /// Extends IDisposable, so a caller can scope the whole context with a using block.
    /// </summary>
    public interface IQbDataContext : IDisposable
    {
        bool IsConnected { get; }
        IQbSession Session { get; }
        IVendorRepository Vendors { get; }
        ICustomerRepository Customers { get; }
        IAccountRepository Accounts { get; }
        IBillRepository Bills { get; }
        IInvoiceRepository Invoices { get; }
        ICheckRepository CheckPayments { get; }
        IBillPaymentCheckRepository BillPayments { get; }
        IBillPaymentCreditCardRepository BillCreditCardPayments { get; }
        ITaxRepository TaxCodes { get; }
        IClassRepository Classes { get; }
        IItemsRepository Items { get; }
        ITermsRepository Terms { get; }
        IUnitOfMeasureRepository UnitsOfMeasure { get; }
        IQbCompanyRepository Company { get; }
        ICustomDataRepository CustomData { get; }
        IReceivedPaymentRepository CustomerPayments { get; }
        IVendorCreditRepository VendorCredits { get; }
    }
}
