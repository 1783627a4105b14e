using System.Globalization;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class CheckPaymentPersister : ICheckPaymentPersister
    {
        /// <summary>
        /// QuickBooks keeps at most 11 characters of a check number.
        /// </summary>
        private const int QuickBooksMaximumCheckNumberLength = 11;

        private readonly ICheckRepository _checkRepository;

        public CheckPaymentPersister(ICheckRepository checkRepository)
        {
            _checkRepository = checkRepository;
        }

        /// <summary>
        /// A payment without remittances pays no bill, so it is written as a check to the vendor,
        /// drawn on the bank account, with one expense line for the whole amount on the payment's
        /// GL account. The check is already paid, so it is not marked to be printed.
        /// </summary>
        public void PersistPayment(Payment payment, Vendor vendor, BankAccount bankAccount)
        {
            payment.RequireNotNull("payment");
            vendor.RequireNotNull("vendor");
            bankAccount.RequireNotNull("bankAccount");
            payment.GlAccount.RequireNotNull("payment.GlAccount");

            var amount = payment.Amount.ToString("0.00", CultureInfo.InvariantCulture);
            _checkRepository.Add(new CheckAdd
            {
                AccountRef = new AccountRef { ListId = bankAccount.ClientReferenceId },
                PayeeEntityRef = new PayeeEntityRef { ListId = vendor.ClientReferenceId },
                RefNumber = payment.CheckNumber.LeftTruncateWithEllipsis(QuickBooksMaximumCheckNumberLength),
                TxnDate = payment.DocumentDate.ToQuickBooksDate(),
                Memo = payment.Memo,
                IsToBePrinted = "false",
                ExpenseLineAdd = new[]
                {
                    new ExpenseLineAdd
                    {
                        AccountRef = new AccountRef { ListId = payment.GlAccount.ListId },
                        Amount = amount,
                        Memo = payment.Memo
                    }
                }
            });
        }
    }
}
