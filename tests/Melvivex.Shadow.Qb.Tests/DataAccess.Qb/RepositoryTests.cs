/*
 * Exercises the QuickBooks repositories against a fresh company file. One test adds a vendor,
 * three accounts, a bill and a bill payment check that pays it, then reads each back through its
 * query method; the other queries a list id that was never added. Records refer to each other only
 * through the ListId and TransactionId values that the Add calls return, so each add must come
 * before anything that refers to it.
 */
using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Xunit;

namespace Melvivex.Shadow.Qb.Tests.DataAccess.Qb
{
    public class RepositoryTests
    {
        [Fact]
        public void Vendor_bill_and_bill_payment_check_are_added_and_read_back()
        {
            using (var company = new QuickBooksCompany())
            {
                var vendors = new VendorRepository(company.Session);
                // The company name and address are set here so the read-back below can show they
                // were stored, not just the name.
                var vendor = vendors.Add(new VendorAdd
                {
                    Name = "Acme Supply",
                    CompanyName = "Acme Supply Inc.",
                    VendorAddress = new Address { Address1 = "1 Main St", City = "Springfield", StateOrProvince = "IL", PostalCode = "62701" }
                });
                var payables = company.AddAccount("Accounts Payable", AccountType.AccountsPayable);
                var checking = company.AddAccount("Checking", AccountType.Bank);
                var supplies = company.AddAccount("Supplies", AccountType.Expense);

                var bills = new BillRepository(company.Session);
                // The bill is a single 150.00 expense line charged to the expense account. Add
                // returns a response whose Item is the created bill, and its TransactionId is
                // needed by the payment below.
                var bill = bills.Add(new BillAdd
                {
                    VendorRef = new VendorRef { ListId = vendor.ListId },
                    APAccountRef = new APAccountRef { ListId = payables.ListId },
                    TxnDate = "2024-03-01",
                    RefNumber = "INV-1001",
                    ExpenseLineAdd = new[] { new ExpenseLineAdd { AccountRef = new AccountRef { ListId = supplies.ListId }, Amount = "150.00" } }
                }).Item;

                var payments = new BillPaymentCheckRepository(company.Session);
                // The check number travels through the Item/ItemElementName pair, where
                // ItemChoiceType18.RefNumber tells the XML serializer that Item holds the
                // reference number. The payment applies the full 150.00 to the bill by its
                // TransactionId.
                payments.Add(new BillPaymentCheckAdd
                {
                    PayeeEntityRef = new PayeeEntityRef { ListId = vendor.ListId },
                    APAccountRef = new APAccountRef { ListId = payables.ListId },
                    TxnDate = "2024-03-05",
                    BankAccountRef = new BankAccountRef { ListId = checking.ListId },
                    Item = "5001",
                    ItemElementName = ItemChoiceType18.RefNumber,
                    AppliedToTxnAdd = new[] { new AppliedToTxnAdd { TxnID = new AppliedToTxnAddTxnID { Value = bill.TransactionId }, PaymentAmount = "150.00" } }
                });

                // Find takes criteria rather than a single id, so the one vendor has to be picked
                // out with Single.
                var foundVendor = vendors.Find(new CompanyQueryCriteria { ListIds = new[] { vendor.ListId } }).Single();
                Assert.Equal("Acme Supply Inc.", foundVendor.CompanyName);
                Assert.Equal("1 Main St", foundVendor.VendorAddress.Address1);
                Assert.Equal("IL", foundVendor.VendorAddress.StateOrProvince);

                // GetBills takes a vendor ListId and a set of reference numbers and returns a
                // lookup keyed by reference number.
                var foundBill = bills.GetBills(vendor.ListId, new[] { "INV-1001" })["INV-1001"];
                Assert.Equal(bill.TransactionId, foundBill.TransactionId);
                Assert.Equal(150.00m, foundBill.AmountDue);
                Assert.Equal(payables.ListId, foundBill.APAccountRef.ListId);

                // Querying by vendor must return exactly one payment. Its single AppliedToTxnRet
                // entry has to point back to the bill's TransactionId.
                var foundPayment = payments.Select(new BillPaymentCheckQueryCriteria { VendorIds = new[] { vendor.ListId } }).Single();
                Assert.Equal("5001", foundPayment.RefNumber);
                Assert.Equal(150.00m, foundPayment.Amount);
                Assert.Equal(checking.ListId, foundPayment.BankAccountRef.ListId);
                Assert.Equal(bill.TransactionId, foundPayment.AppliedToTxnRet.Single().TxnID);
            }
        }

        [Fact]
        public void A_query_for_an_unknown_list_id_returns_nothing_with_the_not_found_status()
        {
            using (var company = new QuickBooksCompany())
            {
                company.AddVendor("Acme Supply");

                // The Find response is both the list of records and the carrier of the request
                // Status, so an empty result can still report why it is empty.
                var response = new VendorRepository(company.Session).Find(new CompanyQueryCriteria { ListIds = new[] { "80000099-1234567890" } });

                Assert.Empty(response);
                // Code 1 is the status this test treats as not found, which the test name ties to
                // an unknown id.
                Assert.Equal(1, response.Status.Code);
            }
        }
    }
}
