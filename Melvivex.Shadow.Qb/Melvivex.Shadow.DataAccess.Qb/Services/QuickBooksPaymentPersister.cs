/*
 * Sends a payment to the persister that matches its payment method, and later marks it sent
 * through the repository that matches its payment type. The class keeps only its five injected
 * collaborators. PersistPayment branches on PaymentMethodType, while MarkPaymentSent branches on
 * PaymentType, which is a different property. Failures whose message matches a resource pattern
 * for a transaction in use, or equals the closed-connection resource message, are rethrown as
 * typed exceptions that wrap the original. Any other exception passes through unchanged.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Melvivex.Shadow.DataAccess.Qb.Properties;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksPaymentPersister : IQuickBooksPaymentPersister
    {
        private readonly IBillCheckPaymentPersister _billCheckPaymentPersister;
        private readonly ICheckPaymentPersister _checkPaymentPersister;
        private readonly IBillPaymentCheckRepository _billPaymentCheckRepository;
        private readonly ICheckRepository _checkRepository;
        private readonly IBillCreditCardPaymentPersister _billCreditCardPaymentPersister;

        /// <summary>
        /// The dependencies are stored without checks, so a missing one only surfaces when the
        /// branch that uses it runs.
        /// </summary>
        public QuickBooksPaymentPersister(IBillCheckPaymentPersister billCheckPaymentPersister, ICheckPaymentPersister checkPaymentPersister, IBillPaymentCheckRepository billPaymentCheckRepository, ICheckRepository checkRepository, IBillCreditCardPaymentPersister billCreditCardPaymentPersister)
        {
            _billCheckPaymentPersister = billCheckPaymentPersister;
            _checkPaymentPersister = checkPaymentPersister;
            _billPaymentCheckRepository = billPaymentCheckRepository;
            _checkRepository = checkRepository;
            _billCreditCardPaymentPersister = billCreditCardPaymentPersister;
        }

        /// <summary>
        /// Credit card payments, check payments against bills, and plain checks each go to their
        /// own persister.
        /// </summary>
        public void PersistPayment(Payment payment)
        {
            // The payment is guarded before any of its properties are read to choose a branch.
            payment.RequireNotNull("payment");
            try
            {
                if (payment.PaymentMethodType == PaymentMethodType.CreditCard)
                {
                    _billCreditCardPaymentPersister.PersistPayment(payment);
                }
                else if (payment.PaymentMethodType == PaymentMethodType.Check)
                {
                    // A check with remittances pays bills; without remittances it is written as a
                    // standalone check to the vendor's bank account.
                    if (payment.Remittances.Any())
                    {
                        _billCheckPaymentPersister.PersistPayment(payment);
                    }
                    else
                    {
                        _checkPaymentPersister.PersistPayment(payment, payment.Vendor, payment.BankAccount);
                    }
                }
                else
                {
                    // Any method other than CreditCard or Check ends here, and this exception is
                    // not matched by either catch filter below, so it reaches the caller as is.
                    throw new NotImplementedException($"Unsupported Payment Type {payment.PaymentMethodType}");
                }
            }
            catch (QuickBooksException ex) when (!string.IsNullOrEmpty(ex.Message) && Regex.IsMatch(ex.Message, Resources.QBTransactionInUseRegex, RegexOptions.IgnoreCase))
            {
                // This is reached only when the QuickBooks message matches the in-use pattern,
                // ignoring case. The empty check keeps a null message away from Regex.IsMatch,
                // which throws on null input.
                throw new QuickBooksTransactionInUseException(ex.Message, ex);
            }
            catch (COMException ex) when (!string.IsNullOrEmpty(ex.Message) && ex.Message == Resources.QBClosedConnectionMessage)
            {
                // The closed-connection case uses exact string equality, not a pattern, so any
                // other wording stays a raw COMException.
                throw new QuickBooksClosedConnectionException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Bill payments are marked through the bill payment check repository; every other payment
        /// type goes through the plain check repository.
        /// </summary>
        public void MarkPaymentSent(Payment payment)
        {
            payment.RequireNotNull(nameof(payment));

            IMarkAsSentRepository repo;

            // Credit card and check payments are treated alike here; only whether the payment type
            // is Bill decides the repository.
            if (payment.PaymentType == PaymentType.Bill)
            {
                repo = _billPaymentCheckRepository;
            }
            else
            {
                repo = _checkRepository;
            }

            try
            {
                // The edit sequence has to match the transaction's current one for the update to
                // be accepted.
                repo.MarkAsSent(payment.PaymentTransactionId,
                    payment.PaymentEditSequence,
                    payment.CheckNumber);
            }
            catch (QuickBooksException ex) when (!string.IsNullOrEmpty(ex.Message) && Regex.IsMatch(ex.Message, Resources.QBTransactionInUseMarkPaymentSentRegex, RegexOptions.IgnoreCase))
            {
                // The message carries the check number and vendor name; a null Vendor leaves the
                // name blank instead of throwing inside the handler.
                throw new QuickBooksTransactionInUseMarkPaymentSentException($"Payment {payment.CheckNumber} with vendor {payment.Vendor?.CompanyName} could not be marked sent: {ex.Message}", ex);
            }
            catch (COMException ex) when (ex.Message == Resources.QBClosedConnectionMessage)
            {
                // There is no empty-message guard here, because comparing a null message with ==
                // simply yields false.
                throw new QuickBooksClosedConnectionMarkPaymentSentException(ex.Message, ex);
            }
        }
    }
}
