/*
 * Writes a vendor payment with no remittances into a fresh company file through the payment
 * persister, then reads it back through the payment provider and checks that the vendor, bank
 * account, amount, check number, date and flags come back unchanged. The domain vendor and bank
 * account are tied to their QuickBooks records only by a ClientReferenceId set to the ListId that
 * each add returned. The Assert.Same checks show that this link lets the provider map the found
 * payment back to the very same instances.
 */
using System;
using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.DataAccess.Qb.Services;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;
using Xunit;

namespace Melvivex.Shadow.Qb.Tests.DataAccess.Qb
{
    public class CheckPaymentTests
    {
        [Fact]
        public void A_payment_without_remittances_is_written_as_a_check_that_is_then_found_to_sync()
        {
            using (var company = new QuickBooksCompany())
            {
                var qbVendor = company.AddVendor("Acme Supply");
                var checking = company.AddAccount("Checking", AccountType.Bank);
                var refunds = company.AddAccount("Refunds", AccountType.Expense);
                var vendor = new Vendor { Id = Guid.NewGuid(), Name = "Acme Supply", ClientReferenceId = qbVendor.ListId };
                var bankAccount = new BankAccount { Id = Guid.NewGuid(), ClientReferenceId = checking.ListId };

                var checks = new CheckRepository(company.Session);
                var billPayments = new BillPaymentCheckRepository(company.Session);
                var cardPayments = new BillPaymentCreditCardRepository(company.Session);
                // Null goes to the first and last collaborators, so the test passes only if a
                // payment without remittances never needs them. The PaymentType.Check assertion
                // below confirms that the check path was taken.
                var persister = new QuickBooksPaymentPersister(null, new CheckPaymentPersister(checks), billPayments, checks, null);
                persister.PersistPayment(new Payment
                {
                    Vendor = vendor,
                    BankAccount = bankAccount,
                    Remittances = new Remittance[0],
                    Amount = 80.25m,
                    CheckNumber = "7001",
                    DocumentDate = DateTime.Today,
                    Memo = "Deposit refund",
                    GlAccount = new GlAccount { ListId = refunds.ListId }
                });

                var provider = new QuickBooksPaymentProvider(billPayments, checks, cardPayments, new LogManager(),
                    new BillPaymentFinder(billPayments, cardPayments, new BillRepository(company.Session)), new CheckPaymentFinder(checks));
                // Single fails the test unless the written check is found exactly once. The third
                // array holds a separate BankAccount that carries only the checking ListId.
                var found = provider.GetPaymentsToSync(30, new[] { vendor }, new[] { bankAccount }, new[] { new BankAccount { ClientReferenceId = checking.ListId } }).Single();

                Assert.Same(vendor, found.Vendor);
                Assert.Same(bankAccount, found.BankAccount);
                Assert.Equal(80.25m, found.Amount);
                Assert.Equal("7001", found.CheckNumber);
                Assert.Equal(DateTime.Today, found.DocumentDate);
                Assert.Equal(PaymentType.Check, found.PaymentType);
                // A check written this way is expected to read back as printed and not void.
                Assert.True(found.IsPrinted);
                Assert.False(found.IsVoid);
            }
        }
    }
}
