/*
 * Each test builds a signed-in agent with GpSync, feeds it through one of two routes, runs one
 * sync, then checks what it did. The first route is bulk exports queued on the shared server. The
 * second is answers set on the GpBoundary double, keyed by method name. The checks cover the
 * recorded GP calls, the bulk XML the server received, the queue rows and the screens sent to the
 * shell. The server and GpSync's checkpoints are static, so a test that reads the server's
 * requests counts them before it syncs.
 */
using System.Linq;
using System.Xml.Linq;
using Melvivex.Shadow.Adapter.GP.ViewModels;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Processors.ImporterTypes;
using Melvivex.Shadow.Dynamics.Repositories;
using Xunit;

namespace Melvivex.Shadow.Erp.Tests.Sync
{
    public class GpSyncTests
    {
        /// <summary>
        /// Namespace of the bulk request XML; element lookups without it match nothing.
        /// </summary>
        private static readonly XNamespace Rq = "http://www.melvivex.com/interchange/request";

        [Fact]
        public void Payables_go_up_as_one_bulk_request_and_the_results_screen_shows_them_imported()
        {
            using (var sync = new GpSync())
            {
                // The server is shared across tests, so only requests after this count belong to
                // this sync.
                var sent = GpSync.Server.BulkRequests.Count;
                // QueryOutQueueByFilters is generic and answered by name alone, so the type
                // argument picks the answer. GPPayable gets two vouchers; any other type gets an
                // empty List of its own element type, so the other sync types find nothing to
                // send.
                sync.Gp.Answers["QueryOutQueueByFilters"] = i => i.Method.GetGenericArguments()[0] == typeof(GPPayable)
                    ? new[] { Payable("V100", "INV-1", "PV-1001", 120.50m), Payable("V100", "INV-2", "PV-1002", 80m) }.ToList()
                    : (object)System.Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(i.Method.GetGenericArguments()[0]));

                sync.Sync(SyncOptionsEnum.AccountsPayable);

                // The agent checked its version first (its interceptors run): the newer agent was offered, and put off.
                Assert.True(sync.Container.Resolve<ISyncAgentContext>().IsSyncAgentUpdateAvailable);
                // Skip drops the requests earlier tests posted.
                var requests = GpSync.Server.BulkRequests.Skip(sent).ToList();
                Assert.Single(requests);
                var invoices = XDocument.Parse(requests[0]).Descendants(Rq + "payableInvoice").ToList();
                // refId is Payable's VoucherRefId, "1" plus the voucher: "1PV-1001". Amounts print
                // with their decimal scale, so 120.50m gives "120.50" and 80m gives "80".
                Assert.Equal(new[] { "1PV-1001 INV-1 120.50", "1PV-1002 INV-2 80" },
                             invoices.Select(x => x.Attribute("refId").Value + " " + x.Element(Rq + "invoiceNumber").Value + " " + x.Element(Rq + "amount").Value));
                // The service's answer (both imported) is written as the results of the vouchers' queue rows in GP, and the chunk completed.
                Assert.Contains(sync.Gp.CallsOf("SetParameterList"), x => (string)x[0] == "Ids" && ((string[])x[1]).SequenceEqual(new[] { "PV-1001", "PV-1002" }));
                // The results go through the updater procedure mapped for GPPayable, opened as a
                // named query on the session double.
                Assert.Contains(sync.Gp.CallsOf("GetNamedQuery"), x => (string)x[0] == StoredProcedureNames.UpdatersByType["GPPayable"]);
                Assert.Contains(sync.Gp.CallsOf("Commit"), x => true);
                // Id 7 is what GpSync's InsertSyncRequestEntry answer assigns; Record keeps the
                // last RestApiCode reported for each chunk.
                Assert.Equal(RestApiCode.Complete, sync.Requests.Single(x => x.SyncRequestId == 7).RestApiCode);
                // The results screen is shown: the payables sent, and the payables sync's other types with nothing to do.
                var results = Assert.IsType<GPSyncResultViewModel>(sync.Shown.Last());
                // GpSync.Summary derives these rows from the ExecuteUpdate calls. For Open
                // Payables, the "Ids" parameter holds 2 vouchers and no "Result" parameter was
                // set, which counts as success: 2 total, 2 success, 0 failed. The other types
                // saved artifacts but wrote no rows, hence zeros.
                Assert.Equal(new[] { "Vendors 0 0 0", "Open Payables 2 2 0", "Non-VP Payments 0 0 0", "Payments Made 0 0 0", "Invoices Received 0 0 0" },
                             results.GpSyncResults.Select(x => $"{x.SyncType} {x.Total} {x.Success} {x.Failed}"));
                // Notifications records every alert, notify and alert-with-action here, so an
                // empty list means none was raised.
                Assert.Empty(sync.Alerts);
            }
        }

        [Fact]
        public void A_vendor_payment_in_the_payload_is_imported_as_a_GP_manual_check()
        {
            // The vendor ref "V_V100" is expected to reach GP as vendor "V100" (asserted below).
            using (var sync = new GpSync())
            {
                                // The remittance names the vouchers as the payables went up (PayableSource: document type, then voucher number).
                GpSync.Server.AddBulkExport("vendorPayments", VendorPayment("VP-1", "V_V100", "1001", 200.50m, "<payableInvoice><refId>1PV-1001</refId><invoiceNumber>INV-1</invoiceNumber><paidAmount>120.50</paidAmount><discountAmount>0</discountAmount></payableInvoice>" +
                                                                                                          "<payableInvoice><refId>1PV-1002</refId><invoiceNumber>INV-2</invoiceNumber><paidAmount>80</paidAmount><discountAmount>0</discountAmount></payableInvoice>"));
                // The batch header, payment number and header insert must succeed for the check to
                // be written; the double's defaults would be false, null and a new result.
                sync.Gp.Answers["CreateBatchHeaderRecordForPaymentHistory"] = i => true;
                sync.Gp.Answers["QueryNextPaymentNumberFromGP"] = i => "PMT000001";
                sync.Gp.Answers["InsertPaymentHistoryHeader"] = i => new GPRepositoryResult<InProcessPaymentHistory> { Success = true };

                sync.Sync(SyncOptionsEnum.AccountsPayable);

                // Argument 4 of InsertPaymentHistoryHeader is the check record; Single also
                // asserts it was written exactly once.
                var check = (InProcessPaymentHistory)sync.Gp.CallsOf("InsertPaymentHistoryHeader").Single()[4];
                Assert.Equal(new object[] { "V100", "1001", 200.50m, "PMT000001" }, new object[] { check.VendorId, check.CheckNumber, check.CheckAmount, check.CheckVoucherNumber });
                // Each remittance line keeps its invoice number and gets the voucher number from
                // refId without its document-type digit: "1PV-1001" becomes PV-1001.
                Assert.Equal(new[] { "INV-1 PV-1001 120.50", "INV-2 PV-1002 80" }, check.ApplyToLineItems.Select(x => x.DocumentNumber + " " + x.VoucherNumber + " " + x.Amount));
            }
        }

        [Fact]
        public void An_invoice_from_a_vendor_is_imported_into_GP_as_a_voucher()
        {
            using (var sync = new GpSync())
            {
                // The invoice goes into the queue through GpSync's InsertImportedQueueEntry
                // answer, which appends to InQueue.
                GpSync.Server.AddBulkExport("invoicesFromVendors", $"<invoiceFromVendor refId='IFV-1'><vendorRefId>V_V100</vendorRefId><invoiceNumber>SUP-77</invoiceNumber><invoiceDate>2026-12-01</invoiceDate>" +
                    $"<dueDate>2026-12-31</dueDate><currencyCode>USD</currencyCode><melvivexId>{System.Guid.NewGuid()}</melvivexId><vendorCompanyName>Paper Mill Ltd</vendorCompanyName><totalAmount>310.25</totalAmount>" +
                    "<shipTo><address><line1>1 Mill Rd</line1><city>Fargo</city></address></shipTo><remitTo><contact><name>Accounts</name></contact></remitTo></invoiceFromVendor>");
                // The inbound payables screen reads back exactly the invoices this sync queued.
                sync.Gp.Answers["QueryInQueueDomainItem"] = i => sync.InQueue.OfType<ErpInvoiceFromVendor>().ToList();
                sync.Gp.Answers["CreateBatchHeaderRecordForInboundPayables"] = i => true;
                sync.Gp.Answers["InsertInboundPayableIntoBatch"] = i => true;

                sync.Sync(SyncOptionsEnum.AccountsPayable);

                // The user ticks the invoice on the inbound payables screen and submits it.
                var screen = sync.Container.Resolve<SyncInboundPayableViewModel>();
                // Loading fills Invoices; Single requires exactly the one queued invoice.
                screen.LoadedCommand.Execute(null);
                screen.Invoices.Single().ImportInvoice = true;
                screen.SubmitCommand.Execute(null);

                // Argument 1 of InsertInboundPayableIntoBatch is the voucher as submitted.
                var voucher = (ErpInvoiceFromVendor)sync.Gp.CallsOf("InsertInboundPayableIntoBatch").Single()[1];
                Assert.Equal(new object[] { "V100", "SUP-77", 310.25m, true }, new object[] { voucher.VendorRefId, voucher.InvoiceNumber, voucher.TotalAmount, voucher.IsValid });
                // The open payable is archived once, with status "ImportSuccess" as its second
                // argument.
                Assert.Equal("ImportSuccess", sync.Gp.CallsOf("ArchiveInQueueOpenPayable").Single()[1]);
            }
        }

        [Fact]
        public void A_payload_record_the_validators_reject_is_reported_as_an_error_and_not_imported()
        {
            using (var sync = new GpSync())
            {
                // No check number: PaymentHistoryValidator refuses it.
                GpSync.Server.AddBulkExport("vendorPayments", VendorPayment("VP-2", "V_V100", "", 50m,
                    "<payableInvoice><refId>PINV-3</refId><invoiceNumber>INV-3</invoiceNumber><paidAmount>50</paidAmount><discountAmount>0</discountAmount></payableInvoice>"));
                // Only the batch header is answered: validation rejects the record before any
                // payment number or header insert.
                sync.Gp.Answers["CreateBatchHeaderRecordForPaymentHistory"] = i => true;

                sync.Sync(SyncOptionsEnum.AccountsPayable);

                // The record is still queued, but it is marked invalid rather than dropped.
                var queued = sync.InQueue.OfType<GPPayableCheck>().Single();
                Assert.False(queued.IsValidPayment);
                Assert.Contains("'check Number' must not be empty", queued.ReasonInvalid);
                // An invalid payment never reaches GP's payment history.
                Assert.Empty(sync.Gp.CallsOf("InsertPaymentHistoryHeader"));
                // Its result row in GP carries the validator's message and the failure.
                Assert.Contains(sync.Gp.CallsOf("SetParameter"), x => (string)x[0] == "ErrorMessage" && (string)x[1] == queued.ReasonInvalid);
                // false.Equals compares the boxed bool; a cast would throw when the value is not a
                // bool.
                Assert.Contains(sync.Gp.CallsOf("SetParameter"), x => (string)x[0] == "Result" && false.Equals(x[1]));
            }
        }

        [Fact]
        public void Two_customers_payments_with_one_reference_number_are_each_archived_once_with_their_own_result()
        {
            using (var sync = new GpSync())
            {
                // Both pay by check CHK-100: Alpha's two invoices, and Beta's payment of nothing, which the validator refuses.
                GpSync.Server.AddBulkExport("paymentsFromCustomers", CustomerPayment("C_ALPHA", "CHK-100", 70m, "<invoice><invoiceNumber>INV-7</invoiceNumber><paidAmount>40</paidAmount><discountAmount>0</discountAmount></invoice>" +
                                                                                                              "<invoice><invoiceNumber>INV-8</invoiceNumber><paidAmount>30</paidAmount><discountAmount>0</discountAmount></invoice>"));
                // Both payments carry reference CHK-100. Beta's amount is 0, which the validator
                // refuses.
                GpSync.Server.AddBulkExport("paymentsFromCustomers", CustomerPayment("C_BETA", "CHK-100", 0m, "<invoice><invoiceNumber>INV-9</invoiceNumber><paidAmount>0</paidAmount><discountAmount>0</discountAmount></invoice>"));
                // The queue rows as GP numbers them (identity key).
                sync.Gp.Answers["QueryVerifiedPaymentFromCustomerQueue"] = i => sync.InQueue.OfType<GPPaymentFromCustomer>().Select((x, n) => { x.Id = n + 1; return x; }).ToList();
                // No batch header, next number and header insert answers exist for Beta because it
                // fails validation.
                sync.Gp.Answers["CreateBatchHeaderRecordForPaymentsFromCustomer"] = i => true;
                sync.Gp.Answers["QueryNextReceivablePaymentNumberFromGP"] = i => "RCPT0001";
                // GP refuses Alpha's receipt, so Alpha's valid rows must still end as failures
                // carrying this message.
                sync.Gp.Answers["InsertPaymentsFromCustomerHeader"] = i => new GPRepositoryResult<InProcessPaymentFromCustomer> { Success = false, Message = "GP refused the receipt." };

                sync.Sync(SyncOptionsEnum.AccountsReceivable);

                // The rows come in queue order: Alpha's two invoices, then Beta's. Ids 1 to 3 were
                // assigned when the agent queried the verified queue.
                var rows = sync.InQueue.OfType<GPPaymentFromCustomer>().ToList();
                // The "C_" prefix of the customer ref is dropped on import, and Beta alone is
                // invalid.
                Assert.Equal(new[] { "1 ALPHA True", "2 ALPHA True", "3 BETA False" }, rows.Select(x => $"{x.Id} {x.CustomerRefId} {x.IsValidPayment}"));
                // One header insert, for Alpha only: Beta's invalid row is not sent.
                Assert.Equal("ALPHA", ((InProcessPaymentFromCustomer)sync.Gp.CallsOf("InsertPaymentsFromCustomerHeader").Single()[4]).CustomerRefId);
                // Beta's row is archived as Beta's failure before Alpha's receipt goes to GP, Alpha's rows by Alpha's own archive
                // after GP refused it: each row has one result (failed, with the row's own reason) and is archived once.
                var calls = sync.Gp.Calls;
                // The single header insert splits the call log. Named queries after it belong to
                // Alpha's handling of GP's refusal.
                var alphaSent = calls.FindIndex(x => x.Method == "InsertPaymentsFromCustomerHeader");
                // GetNamedQuery returns a fresh query double, and its setters are recorded with it
                // as Target. Passing the call's Result to ParametersOf therefore gives that
                // query's parameters.
                var named = calls.Select((x, n) => new { Call = x, After = n > alphaSent }).Where(x => x.Call.Method == "GetNamedQuery")
                    .Select(x => new { Name = (string)x.Call.Arguments[0], Parameters = sync.Gp.ParametersOf(x.Call.Result), x.After }).ToList();
                // Each row has exactly one InsertSyncResult: failed, with its own reason. It is
                // after the header insert only for Alpha's rows. The right side is sorted, and
                // single-digit ids keep the string sort equal to row order.
                Assert.Equal(rows.Select(x => $"{x.Id} False [{x.ReasonInvalid}] {x.CustomerRefId == "ALPHA"}"),
                             named.Where(x => x.Name == "InsertSyncResult").Select(x => $"{x.Parameters["QueueID"]} {x.Parameters["Result"]} [{x.Parameters["ErrorMessage"]}] {x.After}").OrderBy(x => x));
                // Comparing the sorted archived ids with the row ids shows each row archived
                // exactly once: a repeat or a missing row would fail.
                Assert.Equal(rows.Select(x => x.Id), named.Where(x => x.Name == "ArchiveInPaymentsFromCustomer").Select(x => (int)x.Parameters["PaymentFromCustomerId"]).OrderBy(x => x));
            }
        }

        /// <summary>
        /// Builds one vendorPayment export element; the remittance is inserted raw as XML.
        /// </summary>
        private static string VendorPayment(string refId, string vendorRefId, string checkNumber, decimal amount, string remittance) =>
            $"<vendorPayment refId='{refId}'><vendorRefId>{vendorRefId}</vendorRefId><paymentDate>2026-12-01</paymentDate><amount>{amount}</amount><currencyCode>USD</currencyCode>" +
            $"<status>Processed</status><originator>Melvivex</originator><remittance>{remittance}</remittance><melvivexId>{System.Guid.NewGuid()}</melvivexId>" +
            $"<checkNumber>{checkNumber}</checkNumber><bankAccountRefId>UPTOWN</bankAccountRefId><bankAccountNumberLastFour>1234</bankAccountNumberLastFour><memo><line1>Thanks</line1></memo></vendorPayment>";

        /// <summary>
        /// Each call gets fresh refId and melvivexId GUIDs, so two payments with one reference
        /// number stay distinct records. Substring(2) drops the "C_" prefix: "C_ALPHA" gives
        /// company "ALPHA Stores".
        /// </summary>
        private static string CustomerPayment(string customerRefId, string referenceNumber, decimal amount, string remittance) =>
            $"<paymentFromCustomer refId='{System.Guid.NewGuid()}'><customerRefId>{customerRefId}</customerRefId><paymentDate>2026-12-01</paymentDate><currencyCode>USD</currencyCode>" +
            $"<referenceNumber>{referenceNumber}</referenceNumber><melvivexId>{System.Guid.NewGuid()}</melvivexId><customerCompanyName>{customerRefId.Substring(2)} Stores</customerCompanyName>" +
            $"<paymentAmount>{amount}</paymentAmount><bankAccountName>Uptown Bank</bankAccountName><bankAccountRefId>UPTOWN</bankAccountRefId><bankAccountNumberLastFour>1234</bankAccountNumberLastFour>" +
            $"<paymentMethodType>Check</paymentMethodType><remittance>{remittance}</remittance></paymentFromCustomer>";

        /// <summary>An open voucher as MELVIVEX.PayableSource gives it.</summary>
        private static GPPayable Payable(string vendor, string number, string voucher, decimal amount) =>
            new GPPayable { Payee = vendor, VendInvoiceNumber = number, VoucherRefId = "1" + voucher, Amount = amount, Balance = amount, CurrencyCode = "USD" };
    }
}
