/*
 * Loads payments from the payments service and turns each sent one into a domain Payment, enriched
 * with its vendor, bank account, remittances, payee address and memo. Both public methods go
 * through GetPaymentsAfter with a status filter. GetSentPaymentsAfter keeps only Closed or
 * PendingOptimization payments and then drops any whose vendor was not found among the supplied
 * vendors. Each kept payment costs two more service calls, one for remittance and one for details,
 * both keyed by its settlement id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using log4net;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Vendor = Melvivex.Shadow.Domain.Sync.Vendor;


namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class MelvivexPaymentProvider : IMelvivexPaymentProvider
    {
        readonly IPaymentsService _paymentsService;
        readonly ILog _log;

        public MelvivexPaymentProvider(IPaymentsService paymentsService, ILogManager logManager)
        {
            logManager.RequireNotNull("logManager");
            _paymentsService = paymentsService;
            _log = logManager.GetLogger(GetType());
        }

        public IEnumerable<Payment> GetSentPaymentsAfter(int maxAge, Vendor[] vendors, BankAccount[] bankAccounts)
        {
            // Status strings are compared exactly, including case.
            var payments = GetPaymentsAfter(maxAge, vendors, bankAccounts, x => x.Status == "Closed" || x.Status == "PendingOptimization");
            return payments.Where(x =>  x.Vendor != null);
        }

        public IEnumerable<Payment> GetAllPaymentsAfter(int maxAge, Vendor[] vendors, BankAccount[] bankAccounts)
        {
            return GetPaymentsAfter(maxAge, vendors, bankAccounts, x => true);
        }

        private IEnumerable<Payment> GetPaymentsAfter(int maxAge, Vendor[] vendors, BankAccount[] bankAccounts, Func<PaymentData, bool> filter)
        {
            _log.InfoFormat("GetPaymentsAfterAsync({0})", maxAge);
            var payments = _paymentsService.ListPayments(maxAge);

            var results = new List<Payment>();

            // The status filter runs first; payments without a sent date are then skipped one by
            // one.
            foreach (var paymentData in payments.Item.Where(filter))
            {
                //If the payment hasn't been sent yet skip it since remittance won't be available.
                if (!paymentData.SentDate.HasValue)
                {
                    _log.InfoFormat("Excluding payment without sent date. Check Number: {0}", paymentData.CheckNumber);
                    continue;
                }

                var payment = Mapper.Map<Payment>(paymentData);
                results.Add(payment);

                // Vendors and bank accounts are matched by their nullable Id against the payment's
                // ids, and the first match wins. No match leaves null, and GetAllPaymentsAfter
                // keeps such payments.
                payment.Vendor = vendors.FirstOrDefault(x => x.Id.HasValue && x.Id.Value == paymentData.VendorId);
                payment.BankAccount = bankAccounts.FirstOrDefault(x => x.Id.HasValue && x.Id.Value == paymentData.AccountId);

                // Uses the mapped payment's SettlementId, so the mapping must fill it before these
                // lookups run.
                var remittance = _paymentsService.GetPaymentRemittance(payment.SettlementId);
                payment.Remittances = Mapper.Map<IEnumerable<Remittance>>(remittance.Item);

                var details = _paymentsService.GetPaymentDetails(payment.SettlementId);
                payment.PayeeAddress = Mapper.Map<Domain.Sync.Address>(details.Item.PayeeAddress);
                payment.Memo = details.Item.Memo;
            }

            _log.InfoFormat("Returning {0} payments", results.Count);
            return results;
        }
    }
}
