/*
 * Writes a customer receipt into a fresh company file and reads it back through the receipt
 * provider, checking the reference number, the amount and how the amount is spread over two
 * invoices. Two invoices of 40.00 each are created first. The domain customer and invoices point
 * at them only by ListId and TransactionId, which is how the persister finds the QuickBooks
 * records and how the provider maps them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.DataAccess.Qb.Services;
using Melvivex.Shadow.DataAccess.Qb.Services.PaymentsIntoQuickBooks;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Address = Melvivex.Shadow.Domain.Qb.XmlSchema.Address;
using Melvivex.Shadow.Qb.Tests.DataAccess.Qb;
using RalveVio.Core.Log;
using Xunit;

namespace Melvivex.Shadow.Qb.Tests.Payments
{
    public class PaymentReceiptQuickBooksTests
    {
        /// <summary>
        /// What receipts down writes (PaymentReceiptPersister) is what receipts up and the next
        /// receipts-down run read back (QuickBooksPaymentReceiptProvider): the reference number and
        /// the invoices it pays.
        /// </summary>
        [Fact]
        public void A_receipt_written_to_QuickBooks_is_read_back_with_its_reference_number_and_both_invoices()
        {
            using (var qb = new QuickBooksCompany())
            {
                // The add requests take the date as text in yyyy-MM-dd form.
                var today = DateTime.Today.ToString("yyyy-MM-dd");
                var customerRet = new CustomerRepository(qb.Session, new Messenger()).Add(new CustomerAdd { Name = "Harbour Cafe", BillAddress = new Address() });
                var invoices = new InvoiceRepository(qb.Session, null);
                var paid = new[] { "INV-1", "INV-2" }.Select(number => invoices.Add(new InvoiceAdd
                {
                    CustomerRef = new CustomerRef { ListId = customerRet.ListId }, RefNumber = number, TxnDate = today,
                    Items = new object[] { new InvoiceLineAdd { Desc = "Catering", Amount = 40m } }
                }).Item).ToArray();
                // The customer is also its own only job, under the same ListId. The provider is
                // given this array to match receipts to customers.
                var customers = new[] { new Customer { Name = customerRet.Name, ClientReferenceId = customerRet.ListId, Jobs = new List<CustomerJob> { new CustomerJob(customerRet.ListId, customerRet.Name) } } };
                var accounts = new AccountRepository(qb.Session);
                var receipts = new ReceivedPaymentRepository(qb.Session);

                // AppliedAmount is 40 minus 10 times the index, so INV-1 gets 40.00 and INV-2 gets
                // 30.00, together the 70 receipt amount. Each remittance names its invoice by
                // TransactionId and by its current balance.
                new PaymentReceiptPersister(receipts, new DefaultDiscountAccountProvider(accounts, new LogManager(), new DefaultDiscountAccountUpdater(accounts)), null, null, new CreditMemoDistributor())
                    .PersistPaymentReceipt(new PaymentReceipt
                    {
                        Customer = customers[0], ReferenceNumber = "1001", PaymentMethod = "Check", Amount = 70m, DocumentDate = DateTime.Today,
                        Remittance = paid.Select((x, i) => new PaymentReceiptRemittance
                        {
                            InvoiceNumber = x.RefNumber, RemittanceType = RemittanceType.Invoice, AppliedAmount = 40m - 10m * i,
                            Invoice = new Invoice { ClientReferenceId = x.TransactionId, BalanceRemaining = x.BalanceRemaining }
                        }).ToArray()
                    });
                var provider = new QuickBooksPaymentReceiptProvider(new LogManager(), receipts, invoices, new CustomerCreditRepository(qb.Session));
                // Headers are fetched for receipts after yesterday and then expanded into details.
                // Assert.Single requires exactly this one receipt.
                var read = Assert.Single(provider.GetPaymentReceiptDetails(provider.GetReceivedPaymentHeadersAfter(DateTime.Today.AddDays(-1), customers).ToArray(), customers));

                Assert.Equal("1001", read.ReferenceNumber);
                Assert.Equal(70m, read.Amount);
                // Amounts are formatted to two places, so the comparison checks each invoice and
                // amount pair in order.
                Assert.Equal(new[] { "INV-1 40.00", "INV-2 30.00" }, read.Remittance.Select(x => x.InvoiceNumber + " " + x.AppliedAmount.ToString("0.00")));
            }
        }
    }
}
