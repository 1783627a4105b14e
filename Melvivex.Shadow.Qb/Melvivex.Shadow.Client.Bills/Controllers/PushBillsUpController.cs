/*
 * Sends bills up to the invoice service and reports a PushBillResult list. PushBills validates the
 * array, then splits it into bills to void, bills to send and ineligible bills. Voiding is done as
 * one call summarised by a single result. Sending tries one batch call and, if it throws, retries
 * each bill alone so results are per bill. Exceptions are wrapped, logged, sent to telemetry and
 * turned into Error results rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Client.Common.Extensions;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.StringResources.Extensions;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using Melvivex.Shadow.Domain.Sync.Validators.Bills;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public class PushBillsUpController : IPushBillsUpController
    {
        private readonly IInvoiceService _invoiceService;
        private readonly log4net.ILog _log;
        private readonly SendBillUpValidator _sendBillUpValidator;

        public PushBillsUpController(
            IInvoiceService invoiceService,
            ILogManager logManager,
            SendBillUpValidator sendBillUpValidator)
        {
            logManager.RequireNotNull(nameof(logManager));
            invoiceService.RequireNotNull(nameof(invoiceService));
            sendBillUpValidator.RequireNotNull(nameof(sendBillUpValidator));
            _invoiceService = invoiceService;
            _log = logManager.GetLogger(GetType());
            _sendBillUpValidator = sendBillUpValidator;
        }

        public IEnumerable<PushBillResult> PushBills(Bill[] bills)
        {
            bills.RequireNotNull(nameof(bills));
            _log.Info($"PushBillsAsync called with bill count: {bills.Length}");

            // Validation runs before the split, because the split reads each bill's IsValid.
            bills.ValidateEntityWithAlerts(_sendBillUpValidator);
            if (bills.Length == 0)
            {
                return Enumerable.Empty<PushBillResult>();
            }

            // A valid void bill with Guid.Empty as Id lands in none of the three groups and gets
            // no result.
            var pushBills = bills.Where(b => b.IsValid && !b.IsVoid).ToArray();
            var voidBills = bills.Where(b => b.IsValid && b.IsVoid && b.Id != Guid.Empty).ToList();
            var ineligibleBills = bills.Where(b => !b.IsValid).ToArray();
            var pushBillResults = new List<PushBillResult>();

            // Result order is the void summary first, then sent bills, then ineligible ones.
            // Example: 2 valid sends, 3 voids with ids and 1 invalid give 1 + 2 + 1 = 4 entries,
            // the first with Count 3.
            if (voidBills.Any())
            {
                var voidResults = VoidBills(voidBills);
                pushBillResults.Add(voidResults);
            }
            if (pushBills.Any())
            {
                var sendResults = SendBills(pushBills);
                pushBillResults.AddRange(sendResults);
            }
            // Each ineligible bill counts as 1 and carries its validation alert as the message.
            pushBillResults.AddRange(ineligibleBills.Select(ineligibleBill => new PushBillResult
            {
                VendorName = ineligibleBill.Vendor?.Name,
                Vendor = ineligibleBill.Vendor,
                InvoiceNumber = ineligibleBill.InvoiceNumber,
                AmountValue = ineligibleBill.TotalAmount,
                CreatedDate = ineligibleBill.DocumentDate,
                DueDate = ineligibleBill.TotalAmount > 0 ? ineligibleBill.DueDate.ToString("d") : "-",
                SendStatus = SendStatus.Error,
                InfoMessage = ineligibleBill.AlertMessage,
                Id = ineligibleBill.Id,
                Count = 1
            }));
            return pushBillResults;
        }

        private PushBillResult VoidBills(List<Bill> bills)
        {
            // All voided bills share one result: Count is the bill count and InvoiceNumber is
            // their numbers joined with commas, passed through TruncateWithEllipsis with 100.
            var voidBill = new PushBillResult
            {
                Count = bills.Count,
                InvoiceNumber = bills.Select(x => x.InvoiceNumber).CombineWithCommas().TruncateWithEllipsis(100),
                VendorName = "Voiding Bills"
            };
            
            try
            {
                _invoiceService.VoidBills(bills);
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception so logs and telemetry keep
                // its detail.
                var realException = new VoidingMelvivexBillsException(ex.Message, ex);
                _log.Error($"Exception while voiding bills in Melvivex: {voidBill.InvoiceNumber}, Ex: {realException}");
                realException.LogException(Client.Integration.Bus.TelemetrySyncDirection.Up, bills);
                voidBill.InfoMessage = realException.GetUserFriendlyErrorMessage();
                voidBill.SendStatus = SendStatus.Error;
            }
            return voidBill;
        }

        /// <summary>
        /// Returns one result per matched response on batch success, or one per bill after the
        /// fallback.
        /// </summary>
        private List<PushBillResult> SendBills(Bill[] bills)
        {
            var pushBillResults = new List<PushBillResult>();
            try
            {
                var responses = _invoiceService.SyncBills(bills.ToArray());
                // ToList forces the deferred Join inside the try, so errors raised while joining
                // also go to the per-bill fallback.
                pushBillResults.AddRange(responses.Join(bills,
                    response => new { response.InvoiceNumber, response.AddressBookId },
                    bill => new { bill.InvoiceNumber, AddressBookId = bill.Vendor.Id!.Value },
                    (response, bill) =>
                    {
                        // The service's Id is copied onto the bill before mapping, so the result
                        // and the caller's bill carry it.
                        bill.Id = response.Id;
                        return Mapper.Map<PushBillResult>(bill);
                    }).ToList());
            }
            catch (Exception ex)
            {
                var realException = new PushBillsBatchToMelvivexException(ex.Message, ex);
                _log.Error($"Exception during batch posting of bills: {realException}");
                realException.LogException(Client.Integration.Bus.TelemetrySyncDirection.Up, bills);
                // After a batch failure every bill is resent alone, so one bad bill only marks its
                // own result Error.
                foreach (var bill in bills)
                {
                    // Mapped before the retry, so a bill that resends without error keeps the
                    // mapped fields unchanged.
                    var pushBillResult = Mapper.Map<PushBillResult>(bill);
                    try
                    {
                        _invoiceService.SyncBills(new[] {bill});
                    }
                    catch (Exception e)
                    {
                        var ex2 = new PushBillToMelvivexException(e.Message, e);
                        _log.Error($"Exception trying to push bill: {bill.InvoiceNumber}, Ex: {ex2}");
                        ex2.LogException(bill, Client.Integration.Bus.TelemetrySyncDirection.Up);
                        pushBillResult.InfoMessage = ex2.GetUserFriendlyErrorMessage();
                        pushBillResult.SendStatus = SendStatus.Error;
                    }

                    pushBillResults.Add(pushBillResult);
                }
            }
            return pushBillResults;
        }
    }
}
