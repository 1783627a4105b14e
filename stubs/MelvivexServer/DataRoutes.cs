// Stands in for the Melvivex payments web service: the data routes that DataAccess.Vp and the app update
// call, kept in the signed-in company's part of the store so that what one call writes a later call reads.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MelvivexServer
{
    public sealed partial class StubServer
    {
        private const string Vendors = "vendors", Customers = "customers", Payables = "payables", Receivables = "receivables";

        private void MapDataRoutes()
        {
            Map("GET", "/companies/sync", (r, m) => ListCompanies(r));
            Map("POST", "/companies", (r, m) => AddCompany(r));
            Map("PUT", "/companies/(?<id>[^/]+)", (r, m) => UpdateCompany(r, Id(m)));
            Map("PUT", "/(?<kind>vendors|customers)/(?<id>[^/]+)/link/(?<ref>[^/]*)", (r, m) => Link(r, m, Uri.UnescapeDataString(m.Groups["ref"].Value)));
            Map("DELETE", "/(?<kind>vendors|customers)/(?<id>[^/]+)/link", (r, m) => Link(r, m, null));
            Map("PUT", "/bank-accounts/(?<id>[^/]+)/link/(?<ref>[^/]*)", (r, m) => LinkBankAccount(r, Id(m), Uri.UnescapeDataString(m.Groups["ref"].Value)));
            Map("GET", "/account/get/syncaccounts/enabled", (r, m) => PaymentAccounts(r));
            Map("GET", "/(?<type>open|payables|receivables)/listSync", ListInvoices);
            Map("GET", "/api/invoices/(?<id>[^/]+)", (r, m) => InvoiceDetails(r, Id(m)));
            Map("POST", "/payables/sync", (r, m) => SyncDocuments(r, Payables, Vendors));
            Map("POST", "/receivables/sync", (r, m) => SyncDocuments(r, Receivables, Customers));
            Map("POST", "/(?<type>payables|receivables)/void", VoidDocuments);
            Map("POST", "/payments/send", (r, m) => SendPayments(r));
            Map("POST", "/payments/void", (r, m) => VoidPayment(r));
            Map("GET", "/payments", (r, m) => ListPayments(r));
            Map("GET", "/payments/(?<id>[^/]+)/remittance", (r, m) => WebResponse(Page(G(FindPayment(r, Id(m)), "Remittance"))));
            Map("GET", "/payments/(?<id>[^/]+)", (r, m) => PaymentDetails(r, FindPayment(r, Id(m))));
            Map("POST", "/payment-history", (r, m) => PaymentHistory(r));
            Map("GET", "/receipts", (r, m) => ListReceipts(r));
            Map("GET", "/receipts/(?<id>[^/]+)/remittance", (r, m) => ReceiptRemittance(r, Find(r, "receipts", Id(m), "Payment receipt")));
            Map("GET", "/receipts/(?<id>[^/]+)", (r, m) => Without(Find(r, "receipts", Id(m), "Payment receipt"), "Remittance"));
            Map("POST", "/receipts/sync", (r, m) => SendReceipt(r));
            Map("GET", "/storage/(?<key>.+)", (r, m) => GetStored(r, Uri.UnescapeDataString(m.Groups["key"].Value)));
            Map("PUT", "/storage/(?<key>.+)", (r, m) => PutStored(r, Uri.UnescapeDataString(m.Groups["key"].Value)));
            Map("GET", "/sync/package/info/[^/]+", (r, m) => new JObject
            {
                ["Success"] = true,
                ["Response"] = _package == null ? null : Without(_package, "file"),
                ["Messages"] = new JArray()
            });
            Map("GET", "/sync/package/file/[^/]+", (r, m) => PackageFile());
            // The ERP agent's lists: the vendor payments settled in Melvivex, the open payables and the payment receipts.
            Map("GET", "/settlement/listSync", (r, m) => ListPayments(r, skipTake: true));
            Map("GET", "/payables/ap-all", (r, m) => new JObject { ["Items"] = ListInvoices(r, Regex.Match("open", "(?<type>.+)"))["Response"]["Items"] });
            Map("GET", "/payment-receipts", (r, m) => ListReceipts(r));
            // Telemetry: ShadowQb's and the error report's routes, and the ERP agent's telemetry log (the core's TelemetryAppender).
            Map("POST", "/(telemetry(/errors|/AddTelemetryMessage)?|logs)", (r, m) => { _telemetry.Add(r.Text); return new JObject(); }, Auth.None);
        }

        // ---- vendors, customers, links ----

        private object ListCompanies(Req r)
        {
            var relationship = r.Query["relationship"] ?? string.Empty;
            var vendor = relationship.Equals("Vendor", StringComparison.OrdinalIgnoreCase);
            if (!vendor && !relationship.Equals("Customer", StringComparison.OrdinalIgnoreCase))
                throw new ApiException(400, "PropertyInvalid", "relationship must be Vendor or Customer.");
            return Paged(r, Coll(r, vendor ? Vendors : Customers).OfType<JObject>().ToList(), c => CompanyItem(c, vendor));
        }

        private static JObject CompanyItem(JObject company, bool vendor) => new JObject
        {
            ["Id"] = S(company, "Id"),
            ["Status"] = "Connected",
            ["Relationships"] = new JObject { [vendor ? "Vendor" : "Customer"] = company }
        };

        private object AddCompany(Req r)
        {
            var relationships = G(r.Body, "Relationships");
            var vendor = G(relationships, "Vendor") as JObject;
            var given = vendor ?? G(relationships, "Customer") as JObject
                        ?? throw new ApiException(400, "PropertyAbsent", "Relationships.Vendor or Relationships.Customer is required.");
            var company = (JObject)given.DeepClone();
            if (IsEmptyId(S(company, "Id"))) Put(company, "Id", NewId());
            Coll(r, vendor != null ? Vendors : Customers).Add(company);
            return CompanyItem(company, vendor != null);
        }

        /// <summary>Applies an address-book entry (NetworkAddressBookModel) to a vendor or customer; absent values are kept.</summary>
        private object UpdateCompany(Req r, string id)
        {
            var company = Coll(r, Vendors).Concat(Coll(r, Customers)).OfType<JObject>().FirstOrDefault(c => SameId(S(c, "Id"), id))
                          ?? throw NotFound("Company", id);
            var given = G(r.Body, "Company");
            var contact = G(r.Body, "Contact") ?? G(given, "Contact");
            SetGiven(company, "Name", S(given, "Name"));
            SetGiven(company, "Phone", S(given, "Phone"));
            SetGiven(company, "ClientReferenceId", S(r.Body, "ClientReferenceId"));
            var address = Child(company, "Address");
            foreach (var (from, to) in new[] { ("Address1", "Line1"), ("Address2", "Line2"), ("Address3", "Line3"), ("Address4", "Line4"), ("City", "City"), ("State", "StateProvince"), ("PostalCode", "PostalCode") })
                SetGiven(address, to, S(given, from));
            var person = Child(company, "Contact");
            foreach (var name in new[] { "FirstName", "LastName", "Email" }) SetGiven(person, name, S(contact, name));
            return company;
        }

        private object Link(Req r, Match m, string clientReferenceId)
        {
            var kind = m.Groups["kind"].Value.ToLowerInvariant();
            var company = Find(r, kind, Id(m), kind == Vendors ? "Vendor" : "Customer");
            Put(company, "ClientReferenceId", string.IsNullOrEmpty(clientReferenceId) ? null : clientReferenceId);
            return company;
        }

        private object LinkBankAccount(Req r, string id, string clientReferenceId)
        {
            var account = Find(r, "paymentAccounts", id, "Payment account");
            Put(account, "ClientReferenceId", clientReferenceId);
            Put(account, "IsLinked", !string.IsNullOrEmpty(clientReferenceId));
            return account;
        }

        private object PaymentAccounts(Req r)
        {
            var accounts = Coll(r, "paymentAccounts").OfType<JObject>().ToList();
            var enabled = accounts.Where(a => G(a, "IsActive") == null || B(a, "IsActive")).ToList();
            JToken Default(string flag) => S(enabled.FirstOrDefault(a => B(a, flag)), "Id");
            return WebResponse(new JObject
            {
                ["Accounts"] = new JArray(enabled),
                ["DefaultForPaymentAccount"] = Default("IsDefaultForPayment"),
                ["DefaultForReceiptAccount"] = Default("IsDefaultForReceipt"),
                ["DefaultForFeesAccount"] = Default("IsDefaultForFees"),
                ["InactiveAccountsExist"] = enabled.Count < accounts.Count
            });
        }

        // ---- bills (payables) and invoices (receivables) ----

        /// <summary>"open" lists open bills (a balance left: a credit's is below zero). The other list names are the counterparty's side, as InvoiceClient reads them:
        /// "payables" lists the invoices the company sent (GetInvoiceIdentifiers reads each back as a Receivable),
        /// "receivables" the bills it received.</summary>
        private JObject ListInvoices(Req r, Match m)
        {
            var type = m.Groups["type"].Value.ToLowerInvariant();
            var receivable = type == Payables;
            var docs = Coll(r, receivable ? Receivables : Payables).OfType<JObject>();
            if (type == "open") docs = docs.Where(d => S(d, "Status") != "Void" && S(d, "Status") != "Closed" && D(d, "Balance") != 0);
            var status = r.Query["Status"];
            if (!string.IsNullOrEmpty(status) && !status.Equals("All", StringComparison.OrdinalIgnoreCase))
                docs = docs.Where(d => string.Equals(S(d, "Status"), status, StringComparison.OrdinalIgnoreCase));
            var begin = ParseDate(r.Query["BeginDate"]);
            var end = ParseDate(r.Query["EndDate"]);
            var items = docs.Where(d => InRange(Dt(d, "InvoiceDate") ?? Dt(d, "CreatedDate"), begin, end))
                .Skip(Int(r.Query["Skip"], 0)).Take(Int(r.Query["Take"], int.MaxValue))
                .Select(d => new JObject
                {
                    ["Id"] = S(d, "Id"),
                    ["InvoiceNumber"] = S(d, "InvoiceNumber"),
                    ["AddressBookId"] = S(d, "AddressBookId"),
                    ["AddressBookCompanyName"] = S(Partner(r, d, receivable), "Name"),
                    ["InvoiceAmount"] = D(d, "TotalAmount"),
                    ["Balance"] = D(d, "Balance"),
                    ["InvoiceDate"] = G(d, "InvoiceDate"),
                    ["DueDate"] = G(d, "DueDate"),
                    ["Memo"] = S(d, "Notes"),
                    ["Terms"] = S(d, "Terms"),
                    ["PurchaseOrderNumber"] = S(d, "PurchaseOrderNumber"),
                    ["Status"] = new JObject { ["FlaggedValue"] = S(d, "Status") }
                });
            return new JObject { ["Success"] = true, ["Response"] = new JObject { ["Items"] = new JArray(items) }, ["Messages"] = new JArray() };
        }

        private object InvoiceDetails(Req r, string id)
        {
            var receivable = (r.Query["DocumentType"] ?? string.Empty).StartsWith("Receivable", StringComparison.OrdinalIgnoreCase);
            var doc = Find(r, receivable ? Receivables : Payables, id, receivable ? "Invoice" : "Bill");
            var partner = Partner(r, doc, receivable);
            var billTo = (G(doc, "BillToAddress") ?? G(partner, "Address"))?.DeepClone() as JObject;
            if (billTo != null) Put(billTo, "CompanyName", S(partner, "Name"));
            var lines = (G(doc, "LineItems") as JArray ?? new JArray()).OfType<JObject>().Select(l =>
            {
                var line = (JObject)l.DeepClone();
                // The request carries the invoice's tax rate in percent; a line's rate is read as a fraction.
                if (G(line, "TaxPercentage") == null && B(line, "IsTaxable") && G(doc, "TaxPercentage") != null)
                    Put(line, "TaxPercentage", D(doc, "TaxPercentage") / 100m);
                return line;
            });
            return new JObject
            {
                ["Id"] = S(doc, "Id"),
                ["InvoiceId"] = S(doc, "Id"),
                ["InvoiceNumber"] = S(doc, "InvoiceNumber"),
                ["InvoiceDate"] = G(doc, "InvoiceDate"),
                ["DueDate"] = G(doc, "DueDate"),
                ["Terms"] = S(doc, "Terms"),
                ["PurchaseOrderNumber"] = S(doc, "PurchaseOrderNumber"),
                ["TotalAmount"] = D(doc, "TotalAmount"),
                ["Balance"] = D(doc, "Balance"),
                ["PaidAmount"] = D(doc, "TotalAmount") - D(doc, "Balance"),
                ["AddressBookId"] = S(doc, "AddressBookId"),
                ["AddressBookCompanyName"] = S(partner, "Name"),
                ["Details"] = new JObject
                {
                    ["Notes"] = S(doc, "Notes"),
                    ["LineItems"] = new JArray(lines),
                    ["BillToAddress"] = billTo,
                    ["Subtotal"] = G(doc, "SubTotal"),
                    ["TaxAmount"] = G(doc, "TaxAmount"),
                    ["ShippingAmount"] = G(doc, "ShippingAmount"),
                    ["Charges"] = G(doc, "Charges"),
                    ["TradeDiscountAmount"] = G(doc, "TradeDiscountAmount"),
                    ["PrepaidAmount"] = G(doc, "PrepaidAmount")
                }
            };
        }

        /// <summary>Adds the documents of a SyncBillRequest[] / SyncInvoiceRequest[]; one already there for the same
        /// partner and number (and not void) is updated instead, keeping what was paid on it.</summary>
        private object SyncDocuments(Req r, string coll, string partners)
        {
            var requests = BodyArray(r);
            foreach (var q in requests) Find(r, partners, S(q, "AddressBookId"), partners == Vendors ? "Vendor" : "Customer");
            var result = new JArray();
            foreach (var q in requests)
            {
                var docs = Coll(r, coll);
                var doc = docs.OfType<JObject>().FirstOrDefault(d => S(d, "Status") != "Void"
                    && SameId(S(d, "AddressBookId"), S(q, "AddressBookId")) && S(d, "InvoiceNumber") == S(q, "InvoiceNumber"));
                var paid = doc == null ? 0m : D(doc, "TotalAmount") - D(doc, "Balance");
                if (doc == null) docs.Add(doc = new JObject { ["Id"] = NewId(), ["CreatedDate"] = DateTime.Now });
                foreach (var p in q.Properties().Where(p => !p.Name.Equals("Id", StringComparison.OrdinalIgnoreCase))) Put(doc, p.Name, p.Value);
                Put(doc, "Balance", Math.Max(0m, (G(q, "Balance") != null ? D(q, "Balance") : D(q, "TotalAmount")) - paid));
                Settle(doc);
                var response = new JObject { ["Id"] = S(doc, "Id"), ["InvoiceNumber"] = S(doc, "InvoiceNumber") };
                if (coll == Payables) response["AddressBookId"] = S(doc, "AddressBookId");
                result.Add(response);
            }
            return result;
        }

        private object VoidDocuments(Req r, Match m)
        {
            var coll = m.Groups["type"].Value.ToLowerInvariant();
            var ids = (G(r.Body, "Ids") as JArray ?? new JArray()).Select(t => (string)t).ToList();
            var docs = ids.Select(id => Find(r, coll, id, coll == Payables ? "Bill" : "Invoice")).ToList();
            foreach (var doc in docs)
            {
                Put(doc, "Status", "Void");
                Put(doc, "Balance", 0m);
                Put(doc, "VoidJustification", S(r.Body, "Justification"));
            }
            return new JObject { ["Ids"] = new JArray(ids) };
        }

        /// <summary>Sets a document's display status from its balance: Closed when paid off, PartiallyPaid, else New.</summary>
        private static void Settle(JObject doc)
        {
            if (S(doc, "Status") == "Void") return;
            var balance = D(doc, "Balance");
            var total = D(doc, "TotalAmount");
            Put(doc, "Status", balance <= 0 && total > 0 ? "Closed" : balance < total ? "PartiallyPaid" : "New");
        }

        /// <summary>Takes an amount off a document's balance (none when no id is given) and returns the document.</summary>
        private JObject Apply(Req r, string coll, string id, decimal amount)
        {
            if (IsEmptyId(id)) return null;
            var doc = Find(r, coll, id, coll == Payables ? "Bill" : "Invoice");
            Put(doc, "Balance", Math.Min(D(doc, "TotalAmount"), Math.Max(0m, D(doc, "Balance") - amount)));
            Settle(doc);
            return doc;
        }

        // ---- payments ----

        /// <summary>Sends PostPaymentResource[]: each becomes a payment of the vendor, applied to the bills it names.</summary>
        private object SendPayments(Req r)
        {
            var requests = BodyArray(r);
            foreach (var q in requests)
            {
                Find(r, Vendors, S(q, "AddressBookId"), "Vendor");
                if (!IsEmptyId(S(q, "PaymentAccountId"))) Find(r, "paymentAccounts", S(q, "PaymentAccountId"), "Payment account");
                foreach (var x in Lines(q, "Remittance").Where(x => !IsEmptyId(S(x, "BillId")))) Find(r, Payables, S(x, "BillId"), "Bill");
            }
            var result = new JArray();
            foreach (var q in requests)
            {
                var account = IsEmptyId(S(q, "PaymentAccountId")) ? null : Find(r, "paymentAccounts", S(q, "PaymentAccountId"), "Payment account");
                var date = Dt(q, "PaymentDate") ?? DateTime.Now;
                var status = D(account, "NumberRequiredSignatures") > 0 ? "PendingApproval" : date.Date > DateTime.Today ? "Scheduled" : "Closed";
                var remittance = Lines(q, "Remittance").Select(x => Remit(r, S(x, "BillId"), x, D(x, "PaidAmount"), D(x, "DiscountAmount"))).ToList();
                var payment = NewPayment(r, q, S(q, "ReferenceNumber"), "MelvivexPaperCheck", status, remittance);
                Put(payment, "SentDate", status == "Closed" ? (JToken)date : null);
                Put(payment, "ScheduledDate", status == "Scheduled" ? (JToken)date : null);
                Put(payment, "PayeeAddress", G(q, "Address"));
                Put(payment, "PayToTheOrderOf", S(q, "PayToTheOrderOf"));
                Coll(r, "payments").Add(payment);
                result.Add(new JObject
                {
                    ["Id"] = S(payment, "Id"),
                    ["SettlementId"] = S(payment, "SettlementId"),
                    ["ClientReferenceId"] = S(q, "ClientReferenceId"),
                    ["ReferenceNumber"] = S(payment, "CheckNumber"),
                    ["PaymentMethodType"] = "MelvivexPaperCheck",
                    ["Status"] = status,
                    ["Amount"] = D(q, "Amount")
                });
            }
            return result;
        }

        /// <summary>Records a PayablesPaymentModel made outside the service, applied to the bills it names.</summary>
        private object PaymentHistory(Req r)
        {
            var q = r.Body as JObject ?? throw new ApiException(400, "InvalidRequest", "An object is expected.");
            foreach (var x in Lines(q, "InvoiceRemittances").Where(x => !IsEmptyId(S(x, "Id")))) Find(r, Payables, S(x, "Id"), "Bill");
            var remittance = Lines(q, "InvoiceRemittances").Select(x => Remit(r, S(x, "Id"), x, D(x, "AmountApplied") - D(x, "Discount"), D(x, "Discount"))).ToList();
            var payment = NewPayment(r, q, S(q, "ReferenceNumber"), Method(q), "Closed", remittance);
            Put(payment, "SentDate", Dt(q, "PaymentDate") ?? Dt(q, "ReceivedDate") ?? DateTime.Now);
            Put(payment, "IsSync", true);
            Coll(r, "payments").Add(payment);
            return payment;
        }

        private JObject NewPayment(Req r, JObject q, string checkNumber, string method, string status, System.Collections.Generic.List<JObject> remittance)
        {
            var vendor = Find(r, Vendors, S(q, "AddressBookId"), "Vendor");
            var account = IsEmptyId(S(q, "PaymentAccountId")) ? null : Find(r, "paymentAccounts", S(q, "PaymentAccountId"), "Payment account");
            return new JObject
            {
                ["Id"] = NewId(),
                ["SettlementId"] = NewId(),
                ["CheckNumber"] = string.IsNullOrEmpty(checkNumber) ? (1001 + Coll(r, "payments").Count).ToString() : checkNumber,
                ["PaymentMethod"] = method,
                ["SubmitDate"] = DateTime.Now,
                ["Status"] = status,
                ["Vendor"] = S(vendor, "Name"),
                ["VendorId"] = S(vendor, "Id"),
                ["Amount"] = D(q, "Amount"),
                ["Unapplied"] = D(q, "Amount") - remittance.Sum(x => D(x, "AmountPaid")),
                ["Savings"] = 0m,
                ["SavingsPercent"] = 0m,
                ["Fees"] = 0m,
                ["Account"] = S(account, "Name"),
                ["AccountId"] = S(account, "Id") ?? Guid.Empty.ToString(),
                ["SubmittedBy"] = S(r.Session.User, "userName"),
                ["ClientReferenceId"] = S(q, "ClientReferenceId"),
                ["Memo"] = S(q, "Memo"),
                ["Remittance"] = new JArray(remittance)
            };
        }

        /// <summary>One RemittanceItem of a payment, taking paid + discount off the bill it names.</summary>
        private JObject Remit(Req r, string billId, JObject line, decimal paid, decimal discount)
        {
            var previous = IsEmptyId(billId) ? 0m : D(Find(r, Payables, billId, "Bill"), "Balance");
            var bill = Apply(r, Payables, billId, paid + discount);
            return new JObject
            {
                ["Id"] = NewId(),
                ["PayableId"] = bill == null ? null : S(bill, "Id"),
                ["InvoiceNumber"] = S(line, "InvoiceNumber") ?? S(bill, "InvoiceNumber"),
                ["InvoiceAmount"] = bill == null ? paid + discount : D(bill, "TotalAmount"),
                ["InvoiceDate"] = G(line, "InvoiceDate") ?? G(bill, "InvoiceDate"),
                ["DueDate"] = G(bill, "DueDate"),
                ["AmountPaid"] = paid,
                ["Discount"] = discount,
                ["Adjustment"] = 0m,
                ["AmountApplied"] = paid + discount,
                ["PreviousBalance"] = previous,
                ["OpenBalance"] = D(bill, "Balance")
            };
        }

        private object VoidPayment(Req r)
        {
            var payment = FindPayment(r, S(r.Body, "SettlementId"));
            if (S(payment, "Status") != "Void")
            {
                foreach (var x in (G(payment, "Remittance") as JArray ?? new JArray()).OfType<JObject>().Where(x => !IsEmptyId(S(x, "PayableId"))))
                {
                    var bill = Find(r, Payables, S(x, "PayableId"), "Bill");
                    Put(bill, "Balance", Math.Min(D(bill, "TotalAmount"), D(bill, "Balance") + D(x, "AmountApplied")));
                    Settle(bill);
                }
                Put(payment, "Status", "Void");
                Put(payment, "VoidComments", S(r.Body, "Comments"));
            }
            return payment;
        }

        private object ListPayments(Req r, bool skipTake = false)
        {
            var begin = ParseDate(r.Query["startDate"] ?? r.Query["dateRangeStart"]);
            var end = ParseDate(r.Query["endDate"] ?? r.Query["dateRangeEnd"]);
            var status = r.Query["status"];
            var items = Coll(r, "payments").OfType<JObject>()
                .Where(p => InRange(Dt(p, "SentDate") ?? Dt(p, "SubmitDate"), begin, end))
                .Where(p => string.IsNullOrEmpty(status) || status.Equals("All", StringComparison.OrdinalIgnoreCase)
                            || (S(p, "Status") ?? string.Empty).IndexOf(status, StringComparison.OrdinalIgnoreCase) >= 0)
                .ToList();
            if (skipTake) return WebResponse(Page(new JArray(items.Skip(Int(r.Query["Skip"], 0)).Take(Int(r.Query["Take"], int.MaxValue))
                .Select(p => Without(p, "Remittance", "PayeeAddress")))));
            return WebResponse(Paged(r, items, p => Without(p, "Remittance", "PayeeAddress")));
        }

        private static JObject PaymentDetails(Req r, JObject p)
        {
            var remittance = (G(p, "Remittance") as JArray ?? new JArray()).OfType<JObject>().ToList();
            return WebResponse(new JObject
            {
                ["Id"] = S(p, "SettlementId"),
                ["PaymentId"] = S(p, "Id"),
                ["ReferenceNumber"] = S(p, "CheckNumber"),
                ["PaymentMethod"] = S(p, "PaymentMethod"),
                ["Status"] = S(p, "Status"),
                ["Account"] = S(p, "Account"),
                ["PayeeName"] = S(p, "Vendor"),
                ["PayorName"] = S(r.Company, "name"),
                ["AmountPaid"] = D(p, "Amount"),
                ["TotalApplied"] = remittance.Sum(x => D(x, "AmountApplied")),
                ["Discounts"] = remittance.Sum(x => D(x, "Discount")),
                ["Adjustments"] = remittance.Sum(x => D(x, "Adjustment")),
                ["Unapplied"] = D(p, "Unapplied"),
                ["SentDate"] = G(p, "SentDate"),
                ["ScheduledDate"] = G(p, "ScheduledDate"),
                ["IsVoid"] = S(p, "Status") == "Void",
                ["IsSync"] = true,
                ["PayeeAddress"] = G(p, "PayeeAddress"),
                ["Memo"] = S(p, "Memo")
            });
        }

        private JObject FindPayment(Req r, string id) =>
            Coll(r, "payments").OfType<JObject>().FirstOrDefault(p => SameId(S(p, "SettlementId"), id) || SameId(S(p, "Id"), id))
            ?? throw NotFound("Payment", id);

        // ---- payment receipts ----

        private object ListReceipts(Req r)
        {
            var begin = ParseDate(r.Query["startDate"] ?? r.Query["BeginDate"]);
            var end = ParseDate(r.Query["endDate"] ?? r.Query["EndDate"]);
            var all = Coll(r, "receipts").OfType<JObject>().Where(x => InRange(Dt(x, "ReceivedDate") ?? Dt(x, "SentDate"), begin, end)).ToList();
            return Paged(r, all, x => Without(x, "Remittance"));
        }

        private static object ReceiptRemittance(Req r, JObject receipt)
        {
            return Paged(r, (G(receipt, "Remittance") as JArray ?? new JArray()).OfType<JObject>().ToList(), x =>
            {
                var item = (JObject)x.DeepClone();
                foreach (var name in new[] { "Paid", "Discount", "Applied", "Adjustment" })
                    if (G(item, name) == null) Put(item, name, 0m);
                return item;
            });
        }

        /// <summary>Records a ReceivablesPaymentModel as a payment receipt of the customer, applied to the invoices it names.</summary>
        private object SendReceipt(Req r)
        {
            var q = r.Body as JObject ?? throw new ApiException(400, "InvalidRequest", "An object is expected.");
            var customer = Find(r, Customers, S(q, "AddressBookId"), "Customer");
            foreach (var x in Lines(q, "InvoiceRemittances").Where(x => !IsEmptyId(S(x, "Id")))) Find(r, Receivables, S(x, "Id"), "Invoice");
            var remittance = Lines(q, "InvoiceRemittances").Select(x =>
            {
                var applied = D(x, "AmountApplied");
                var invoice = Apply(r, Receivables, S(x, "Id"), applied);
                return new JObject
                {
                    ["Id"] = NewId(),
                    ["RemittanceType"] = "Payor",
                    ["InvoiceNumber"] = S(x, "InvoiceNumber") ?? S(invoice, "InvoiceNumber"),
                    ["InvoiceAmount"] = invoice == null ? applied : D(invoice, "TotalAmount"),
                    ["InvoiceDate"] = G(x, "InvoiceDate") ?? G(invoice, "InvoiceDate"),
                    ["Remittable"] = true,
                    ["Paid"] = applied - D(x, "Discount"),
                    ["Discount"] = D(x, "Discount"),
                    ["Applied"] = applied,
                    ["Adjustment"] = 0m
                };
            }).ToList();
            var amount = D(q, "Amount");
            var appliedTotal = remittance.Sum(x => D(x, "Applied"));
            var receipt = new JObject
            {
                ["Id"] = NewId(),
                ["PaymentId"] = NewId(),
                ["AddressBookId"] = S(customer, "Id"),
                ["PayorCompanyName"] = S(customer, "Name"),
                ["SentDate"] = G(q, "PaymentDate"),
                ["ReceivedDate"] = G(q, "ReceivedDate") ?? G(q, "PaymentDate") ?? DateTime.Now,
                ["PaymentMethod"] = Method(q),
                ["ReferenceNumber"] = S(q, "ReferenceNumber"),
                ["AppliedStatus"] = appliedTotal >= amount ? "Applied" : "PartiallyApplied",
                ["ReceivedStatus"] = "Received",
                ["CompanyType"] = "Sync",
                ["IsVoid"] = false,
                ["PayorRemittanceSummary"] = new JObject
                {
                    ["Paid"] = amount,
                    ["Discount"] = remittance.Sum(x => D(x, "Discount")),
                    ["Applied"] = appliedTotal,
                    ["Adjustment"] = 0m,
                    ["UnappliedAmount"] = Math.Max(0m, amount - remittance.Sum(x => D(x, "Paid")))
                },
                ["Remittance"] = new JArray(remittance)
            };
            Coll(r, "receipts").Add(receipt);
            return Without(receipt, "Remittance");
        }

        // ---- storage, update package ----

        private object GetStored(Req r, string key)
        {
            var value = G(Child(r.Company, "storage"), key) ?? throw NotFound("Stored value", key);
            return new JObject { ["Value"] = value.Type == JTokenType.String ? value : value.ToString(Formatting.None) };
        }

        private object PutStored(Req r, string key)
        {
            var value = G(r.Body, "Value");
            Put(Child(r.Company, "storage"), key, value == null || value.Type == JTokenType.String ? value : value.ToString(Formatting.None));
            return new JObject { ["Value"] = value };
        }

        private object PackageFile()
        {
            var file = S(_package, "file");
            var path = file == null ? null : Path.Combine(_seedDirectory, file);
            if (path == null || !File.Exists(path)) throw NotFound("Package file", file ?? "(none)");
            return new Reply { Status = 200, ContentType = "application/octet-stream", Body = File.ReadAllBytes(path) };
        }

        // ---- helpers ----

        private static string Id(Match m) => Uri.UnescapeDataString(m.Groups["id"].Value);

        private static JArray Coll(Req r, string name) => Children(r.Company, name);

        private static JArray Children(JObject o, string name)
        {
            if (!(G(o, name) is JArray list)) Put(o, name, list = new JArray());
            return list;
        }

        private static JObject Child(JObject o, string name)
        {
            if (!(G(o, name) is JObject child)) Put(o, name, child = new JObject());
            return child;
        }

        private static JObject Find(Req r, string coll, string id, string what) =>
            Coll(r, coll).OfType<JObject>().FirstOrDefault(o => SameId(S(o, "Id"), id)) ?? throw NotFound(what, id);

        private static JObject Partner(Req r, JObject doc, bool receivable) =>
            Coll(r, receivable ? Customers : Vendors).OfType<JObject>().FirstOrDefault(c => SameId(S(c, "Id"), S(doc, "AddressBookId")));

        private static ApiException NotFound(string what, string id) => new ApiException(404, "NotFound", $"{what} {id} was not found.");

        private static System.Collections.Generic.List<JObject> BodyArray(Req r) =>
            (r.Body as JArray ?? throw new ApiException(400, "InvalidRequest", "An array is expected.")).OfType<JObject>().ToList();

        private static System.Collections.Generic.IEnumerable<JObject> Lines(JToken o, string name) => (G(o, name) as JArray ?? new JArray()).OfType<JObject>();

        /// <summary>The payment method named by PaymentMethodType (an enum name, or its number when sent as one).</summary>
        private static string Method(JObject q) => G(q, "PaymentMethodType")?.ToString() ?? "Other";

        private static void SetGiven(JObject o, string name, string value)
        {
            if (value != null) Put(o, name, value);
        }

        private static bool InRange(DateTime? date, DateTime? begin, DateTime? end)
        {
            var day = (date ?? DateTime.Today).Date;
            return (!begin.HasValue || day >= begin.Value.Date) && (!end.HasValue || day <= end.Value.Date);
        }

        private static JObject Without(JObject o, params string[] names)
        {
            var copy = (JObject)o.DeepClone();
            foreach (var p in copy.Properties().Where(p => names.Contains(p.Name, StringComparer.OrdinalIgnoreCase)).ToList()) p.Remove();
            return copy;
        }

        /// <summary>The page of the items that the query's page and pageSize (500 by default) ask for.</summary>
        private static JObject Paged(Req r, System.Collections.Generic.List<JObject> all, Func<JObject, JToken> item)
        {
            var page = Math.Max(1, Int(r.Query["page"], 1));
            var size = Math.Max(1, Int(r.Query["pageSize"], 500));
            return new JObject { ["Items"] = new JArray(all.Skip((page - 1) * size).Take(size).Select(item)), ["TotalCount"] = all.Count, ["Page"] = page, ["PageSize"] = size };
        }

        private static JObject Page(JToken items) => new JObject { ["Items"] = items ?? new JArray(), ["TotalCount"] = (items as JArray)?.Count ?? 0 };

        private static JObject WebResponse(JToken response) => new JObject { ["Success"] = true, ["Response"] = response };
    }
}
