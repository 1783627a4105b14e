/*
 * Writes a domain bill to QuickBooks, as a vendor credit when its total is negative and as a bill
 * otherwise. Both are posted to the accounts-payable account chosen for the vendor. Line entries
 * are split by line type into expense lines and item lines and are built with AutoMapper. A COM
 * failure whose message matches the closed-connection resource text is rethrown as a
 * QuickBooksClosedConnectionException, and any other exception passes through unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.DataAccess.Qb.Properties;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksBillsPersister : IQuickBooksBillsPersister
    {
        private readonly IDefaultApAccountProvider _defaultApAccountProvider;
        private readonly IBillRepository _billRepository;
        private readonly IVendorCreditRepository _vendorCreditRepository;

        public QuickBooksBillsPersister(
            IBillRepository billRepository,
            IVendorCreditRepository vendorCreditRepository,
            IDefaultApAccountProvider defaultAccountsPayableAccountProvider)
        {
            _defaultApAccountProvider = defaultAccountsPayableAccountProvider;
            _billRepository = billRepository;
            _vendorCreditRepository = vendorCreditRepository;
        }

        public void AddBill(Bill bill, Vendor vendor, PaymentTerm term, int maxVendorGlInvoicedDays)
        {
            bill.RequireNotNull("bill");
            vendor.RequireNotNull("vendor");
            try
            {
                // The account is fetched before the branch because both the credit and the bill
                // refer to it by full name and list id.
                var account = _defaultApAccountProvider.GetDefaultCreditAccount(vendor, maxVendorGlInvoicedDays);
                // Only a strictly negative total becomes a credit; a total of zero goes through
                // the bill path.
                if (bill.TotalAmount < 0)
                {
                    // Account-type lines go to ExpenseLineAdd and item-type lines go to Items; a
                    // line of any other type would be left out of both.
                    var creditAdd = new VendorCreditAdd
                    {
                        VendorRef = new VendorRef {ListId = vendor.ClientReferenceId},
                        APAccountRef = new APAccountRef {FullName = account.FullName, ListId = account.ListId},
                        TxnDate = bill.DocumentDate.ToQuickBooksDate(),
                        RefNumber = bill.InvoiceNumber,
                        ExpenseLineAdd = bill.ExpenseLines.Where(x => x.LineType == LineTypeEnum.Account)
                            .Select(x =>
                            {
                                var expense = Mapper.Map<ExpenseLineAdd>(x);
                                // Credits take positive amounts, written in the invariant culture
                                // as QuickBooks reads them. Example: -12.5 becomes "12.50".
                                expense.Amount = Math.Abs(x.Amount).ToString("0.00", CultureInfo.InvariantCulture);
                                return expense;
                            }).ToArray(),
                        Items = bill.ExpenseLines.Where(x => x.LineType == LineTypeEnum.Item)
                            .Select(x =>
                            {
                                var item = Mapper.Map<ItemLineAdd>(x);
                                item.Amount = Math.Abs(x.Amount).ToString("0.00", CultureInfo.InvariantCulture);
                                // Quantity and cost are made absolute, like the amount, so the
                                // quantity times the cost is still the amount: 1 x -15 and -1 x 15
                                // both become 1 x 15.
                                item.Quantity = Math.Abs(x.Quantity).ToString("0.00", CultureInfo.InvariantCulture);
                                // Unlike the amount and quantity, the cost has no format string,
                                // so it keeps its full invariant text: 12.345 stays '12.345'.
                                item.Cost = Math.Abs(x.UnitCost).ToString(CultureInfo.InvariantCulture);
                                return item;
                            }).ToArray()
                    };
                    // The credit carries no terms; the term argument is used only in the bill
                    // path.
                    _vendorCreditRepository.Add(creditAdd);
                }
                else
                {
                    // In this path the amounts are not made absolute or reformatted, so the line
                    // values are used as the mapping produces them.
                    var billAdd = Mapper.Map<BillAdd>(bill);
                    billAdd.ExpenseLineAdd = bill.ExpenseLines.Where(x => x.LineType == LineTypeEnum.Account)
                        .Select(Mapper.Map<ExpenseLineAdd>).ToArray();
                    billAdd.Items = bill.ExpenseLines.Where(x => x.LineType == LineTypeEnum.Item)
                        .Select(Mapper.Map<ItemLineAdd>).ToArray();
                    // These references are set after mapping, so the vendor and accounts-payable
                    // references replace whatever the mapping put there.
                    billAdd.VendorRef = new VendorRef { ListId = vendor.ClientReferenceId };
                    AddTerm(term, billAdd);
                    billAdd.APAccountRef = new APAccountRef {FullName = account.FullName, ListId = account.ListId};
                    _billRepository.Add(billAdd);
                }
            }
            catch (COMException e) when (e.Message == Resources.QBClosedConnectionMessage)
            {
                // Only the exact closed-connection message is converted into this exception; other
                // COM errors pass through unchanged.
                throw new QuickBooksClosedConnectionException(e.Message, e);
            }
        }

        /// <summary>
        /// A null term leaves TermsRef unset, so the bill is added without terms.
        /// </summary>
        private void AddTerm(PaymentTerm term, BillAdd billAdd)
        {
            if (term == null)
                return;
            billAdd.TermsRef = new TermsRef {FullName = term.Name, ListId = term.ClientReferenceId};
        }
    }
}
