// Stand-in for a QuickBooks Desktop company file: answers qbXML message sets from records kept in
// memory. It knows no record types; the rules below work on element names alone:
// - XxxAddRq stores <XxxAdd> as <XxxRet> with a new ListID (records that have a Name; with their
//   Sublevel below a ParentRef) or TxnID, EditSequence and times; child elements named ...Add become ...Ret; references (...Ref) are
//   checked and completed; transactions get Amount/AmountDue/OpenAmount/IsPaid from their lines
//   (an applied PaymentAmount comes back as Amount; invoices also get Subtotal and BalanceRemaining),
//   and amounts applied to another transaction (AppliedToTxn) reduce its OpenAmount.
// - XxxModRq replaces the given fields of the record named by ListID/TxnID and EditSequence.
// - XxxQueryRq returns the XxxRet records that match every filter of the request (a RefNumberFilter
//   by its MatchCriterion; ItemQueryRq: items of every kind; TermsQueryRq: terms of both kinds); credit memos also get Subtotal and
//   CreditRemaining, vendor credits CreditAmount.
// Status codes and texts follow QuickBooks: 0 OK, 1 nothing found, 31xx/3200 errors.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace Interop.QBFC11
{
    internal sealed class CompanyFile
    {
        private static readonly Dictionary<string, CompanyFile> Files = new Dictionary<string, CompanyFile>(StringComparer.OrdinalIgnoreCase);
        private static readonly string[] IgnoredFilters = { "IncludeLineItems", "IncludeLinkedTxns", "IncludeRetElement", "OwnerID", "MaxReturned" };

        private readonly List<XElement> _records = new List<XElement>();
        private static int _lastId;

        public static CompanyFile Open(string path)
        {
            lock (Files)
            {
                if (!Files.TryGetValue(path, out var file))
                {
                    Files[path] = file = new CompanyFile();
                }

                return file;
            }
        }

        public XDocument Process(XDocument request)
        {
            var responses = new XElement("QBXMLMsgsRs");
            lock (_records)
            {
                foreach (var rq in request.Root.Element("QBXMLMsgsRq").Elements())
                {
                    responses.Add(Answer(rq));
                }
            }

            return new XDocument(new XElement("QBXML", responses));
        }

        private XElement Answer(XElement rq)
        {
            var name = rq.Name.LocalName;
            var rs = new XElement(name.Substring(0, name.Length - 1) + "s", new XAttribute("requestID", (string)rq.Attribute("requestID") ?? "0"));
            var kind = new[] { "QueryRq", "AddRq", "ModRq" }.FirstOrDefault(name.EndsWith);
            try
            {
                if (kind == null)
                {
                    throw new QbError(3250, "This feature is not enabled or not available in this version of QuickBooks.");
                }

                var entity = name.Substring(0, name.Length - kind.Length);
                if (kind == "QueryRq")
                {
                    Query(entity, rq, rs);
                }
                else
                {
                    var body = rq.Element(entity + kind.Substring(0, 3));
                    var record = kind == "AddRq" ? Add(entity, body) : Modify(entity, body);
                    rs.Add(new XElement(record));
                    SetStatus(rs, 0, "Info", "Status OK");
                }
            }
            catch (QbError error)
            {
                SetStatus(rs, error.Code, "Error", error.Message);
            }

            return rs;
        }

        private XElement Add(string entity, XElement body)
        {
            if (body == null)
            {
                throw new QbError(3000, $"The request does not hold a {entity}Add element.");
            }

            var name = (string)body.Element("Name");
            if (name != null && Records(entity).Any(r => string.Equals((string)r.Element("Name"), name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new QbError(3100, $"The name \"{name}\" of the list element is already in use.");
            }

            var now = Now();
            var record = new XElement(entity + "Ret",
                new XElement(name != null ? "ListID" : "TxnID", $"{Interlocked.Increment(ref _lastId):X}-{DateTime.Now.Ticks / TimeSpan.TicksPerSecond}"),
                new XElement("TimeCreated", now),
                new XElement("TimeModified", now),
                new XElement("EditSequence", NextEditSequence()));
            record.Add(body.Elements().Select(ToRet));
            if (name != null)
            {
                record.SetElementValue("FullName", name);
                // Nested lists (customers and their jobs, accounts, items) give each record its depth.
                var parent = Records(entity).FirstOrDefault(r => (string)r.Element("ListID") == (string)record.Element("ParentRef")?.Element("ListID"));
                record.Add(new XElement("Sublevel", parent == null ? 0 : (int)parent.Element("Sublevel") + 1));
                if (record.Element("IsActive") == null)
                {
                    record.Add(new XElement("IsActive", "true"));
                }
            }
            else
            {
                AddTotals(record);

                // A check is addressed to its payee as the payee's record holds the address.
                var payeeId = (string)record.Element("PayeeEntityRef")?.Element("ListID");
                var payeeAddress = _records.FirstOrDefault(r => payeeId != null && (string)r.Element("ListID") == payeeId)?.Element("VendorAddress");
                if (payeeAddress != null && record.Element("Address") == null)
                {
                    record.Add(new XElement("Address", payeeAddress.Elements()));
                }
            }

            _records.Add(record);
            return record;
        }

        private XElement Modify(string entity, XElement body)
        {
            var id = body?.Elements().FirstOrDefault(e => e.Name == "ListID" || e.Name == "TxnID");
            var record = id == null ? null : Records(entity).FirstOrDefault(r => (string)r.Element(id.Name) == id.Value);
            if (record == null)
            {
                throw new QbError(3120, $"Object \"{id?.Value}\" specified in the request cannot be found.");
            }

            var editSequence = (string)body.Element("EditSequence");
            if (editSequence != (string)record.Element("EditSequence"))
            {
                throw new QbError(3200, $"The provided edit sequence \"{editSequence}\" is out-of-date.");
            }

            var changes = body.Elements().Where(e => e != id && e.Name != "EditSequence").Select(ToRet).ToList();
            foreach (var change in changes)
            {
                record.Elements(change.Name).Remove();
            }

            record.Add(changes);
            record.SetElementValue("TimeModified", Now());
            record.SetElementValue("EditSequence", NextEditSequence());
            return record;
        }

        private void Query(string entity, XElement rq, XElement rs)
        {
            var found = Records(entity).Where(r => rq.Elements().GroupBy(e => e.Name.LocalName).All(filter => Matches(r, filter.Key, filter.ToList()))).ToList();
            var max = (int?)rq.Element("MaxReturned");
            if (max.HasValue)
            {
                found = found.Take(max.Value).ToList();
            }

            var include = rq.Elements("IncludeRetElement").Select(e => e.Value).ToList();
            var withLines = (string)rq.Element("IncludeLineItems") == "true";
            var withLinks = (string)rq.Element("IncludeLinkedTxns") == "true";
            foreach (var record in found)
            {
                var copy = new XElement(record.Name, record.Elements().Where(e =>
                    (include.Count == 0 || include.Contains(e.Name.LocalName))
                    && (withLines || !(e.Name.LocalName.EndsWith("LineRet") || e.Name.LocalName.EndsWith("LineGroupRet")))
                    && (withLinks || e.Name != "LinkedTxn")));
                rs.Add(copy);
            }

            rs.Add(new XAttribute("retCount", found.Count));
            if (rq.Attribute("iterator") != null)
            {
                rs.Add(new XAttribute("iteratorRemainingCount", 0), new XAttribute("iteratorID", Guid.NewGuid().ToString("B")));
            }

            if (found.Count == 0)
            {
                SetStatus(rs, 1, "Info", "A query request did not find a matching object in QuickBooks");
            }
            else
            {
                SetStatus(rs, 0, "Info", "Status OK");
            }
        }

        private static bool Matches(XElement record, string filter, List<XElement> values)
        {
            if (IgnoredFilters.Contains(filter))
            {
                return true;
            }

            var value = values[0].Value;
            switch (filter)
            {
                case "ActiveStatus":
                    return value == "All" || ((string)record.Element("IsActive") != "false") == (value == "ActiveOnly");
                case "PaidStatus":
                    return value == "All" || ((string)record.Element("IsPaid") == "true") == (value == "PaidOnly");
                case "FromModifiedDate":
                case "ToModifiedDate":
                    return InRange(record, "TimeModified", filter, value);
                case "NameFilter":
                    var fullName = (string)record.Element("FullName") ?? string.Empty;
                    var part = (string)values[0].Element("Name") ?? string.Empty;
                    switch ((string)values[0].Element("MatchCriterion"))
                    {
                        case "StartsWith": return fullName.StartsWith(part, StringComparison.OrdinalIgnoreCase);
                        case "EndsWith": return fullName.EndsWith(part, StringComparison.OrdinalIgnoreCase);
                        default: return fullName.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
                    }
            }

            if (filter == "RefNumberFilter")
            {
                // The record's RefNumber starts with, holds or ends with the given one.
                var refNumber = (string)record.Element("RefNumber") ?? string.Empty;
                var wantedNumber = (string)values[0].Element("RefNumber") ?? string.Empty;
                switch ((string)values[0].Element("MatchCriterion"))
                {
                    case "StartsWith": return refNumber.StartsWith(wantedNumber, StringComparison.OrdinalIgnoreCase);
                    case "EndsWith": return refNumber.EndsWith(wantedNumber, StringComparison.OrdinalIgnoreCase);
                    default: return refNumber.IndexOf(wantedNumber, StringComparison.OrdinalIgnoreCase) >= 0;
                }
            }

            if (filter.EndsWith("DateRangeFilter"))
            {
                var field = filter == "ModifiedDateRangeFilter" ? "TimeModified" : "TxnDate";
                return values[0].Elements().All(bound => InRange(record, field, bound.Name.LocalName, bound.Value));
            }

            if (filter.EndsWith("Filter"))
            {
                // EntityFilter, AccountFilter and the like: the record refers to one of the given
                // ListIDs or FullNames.
                var wanted = values.SelectMany(v => v.Elements()).Select(e => e.Value).ToList();
                return record.Elements().Where(e => e.Name.LocalName.EndsWith("Ref"))
                    .Any(r => r.Elements().Any(e => (e.Name == "ListID" || e.Name == "FullName") && wanted.Contains(e.Value)));
            }

            // A plain element (ListID, TxnID, FullName, RefNumber, AccountType, ...) matches the
            // record's element of that name; repeated elements are alternatives.
            var own = (string)record.Element(filter);
            return values.Any(v => v.Value == own);
        }

        private static bool InRange(XElement record, string field, string bound, string value)
        {
            var own = (string)record.Element(field);
            if (own == null)
            {
                return false;
            }

            var date = DateTime.Parse(own, CultureInfo.InvariantCulture);
            var limit = DateTime.Parse(value, CultureInfo.InvariantCulture);
            if (bound.StartsWith("From"))
            {
                return date >= limit;
            }

            // A bare date as upper bound takes in the whole day.
            return value.Length == 10 ? date < limit.AddDays(1) : date <= limit;
        }

        private XElement ToRet(XElement element)
        {
            var name = element.Name.LocalName;
            if (name.EndsWith("Add") || name.EndsWith("Mod"))
            {
                name = name.Substring(0, name.Length - 3) + "Ret";
            }
            else if (name == "PaymentAmount")
            {
                // An amount applied to another transaction comes back as its Amount.
                name = "Amount";
            }

            var ret = new XElement(name, element.Elements().Any() ? (object)element.Elements().Select(ToRet) : element.Value);
            if (name.EndsWith("Ref"))
            {
                CompleteReference(ret);
            }

            if (name == "AppliedToTxnRet")
            {
                var txnId = (string)ret.Element("TxnID");
                var appliedTo = FindTransaction(txnId) ?? throw new QbError(3120, $"Object \"{txnId}\" specified in the request cannot be found.");
                ret.AddFirst(new XElement("TxnType", appliedTo.Name.LocalName.Replace("Ret", string.Empty)));
                ret.Add(new XElement("RefNumber", (string)appliedTo.Element("RefNumber")), new XElement("TxnDate", (string)appliedTo.Element("TxnDate")));
            }

            return ret;
        }

        private void CompleteReference(XElement reference)
        {
            var listId = (string)reference.Element("ListID");
            var fullName = (string)reference.Element("FullName");
            var target = _records.FirstOrDefault(r => r.Element("ListID") != null
                && (listId != null ? (string)r.Element("ListID") == listId : string.Equals((string)r.Element("FullName"), fullName, StringComparison.OrdinalIgnoreCase)));
            if (target == null)
            {
                throw new QbError(3140, $"There is an invalid reference to QuickBooks {reference.Name.LocalName.Replace("Ref", string.Empty)} \"{listId ?? fullName}\". QuickBooks error message: Invalid argument. The specified record does not exist in the list.");
            }

            reference.SetElementValue("ListID", (string)target.Element("ListID"));
            reference.SetElementValue("FullName", (string)target.Element("FullName"));
        }

        private void AddTotals(XElement transaction)
        {
            var lineAmounts = transaction.Elements().Where(e => e.HasElements)
                .SelectMany(e => e.Elements("Amount"))
                .Select(a => Amount(a.Value)).ToList();
            if (lineAmounts.Count == 0)
            {
                return;
            }

            var total = lineAmounts.Sum();
            if (transaction.Element("Amount") == null)
            {
                transaction.Add(new XElement("Amount", Format(total)));
            }

            transaction.Add(new XElement("AmountDue", Format(total)), new XElement("OpenAmount", Format(total)), new XElement("IsPaid", "false"));
            if (transaction.Name == "InvoiceRet")
            {
                // An invoice gives its total as Subtotal (no sales tax) and what is still owed as
                // BalanceRemaining; payments applied to it lower that and add to AppliedAmount.
                transaction.Add(new XElement("Subtotal", Format(total)), new XElement("SalesTaxTotal", Format(0m)),
                    new XElement("AppliedAmount", Format(0m)), new XElement("BalanceRemaining", Format(total)));
            }
            else if (transaction.Name == "CreditMemoRet")
            {
                transaction.Add(new XElement("Subtotal", Format(total)), new XElement("CreditRemaining", Format(total)));
            }
            else if (transaction.Name == "VendorCreditRet")
            {
                transaction.Add(new XElement("CreditAmount", Format(total)));
            }

            foreach (var applied in transaction.Elements("AppliedToTxnRet"))
            {
                var paid = FindTransaction((string)applied.Element("TxnID"));
                if (paid?.Element("OpenAmount") == null)
                {
                    continue;
                }

                var open = Amount(paid.Element("OpenAmount").Value) - Amount((string)applied.Element("Amount")) - Amount((string)applied.Element("DiscountAmount"));
                paid.SetElementValue("OpenAmount", Format(open));
                paid.SetElementValue("IsPaid", open <= 0 ? "true" : "false");
                if (paid.Element("BalanceRemaining") != null)
                {
                    paid.SetElementValue("BalanceRemaining", Format(open));
                    paid.SetElementValue("AppliedAmount", Format(Amount(paid.Element("AppliedAmount").Value) - Amount((string)applied.Element("Amount")) - Amount((string)applied.Element("DiscountAmount"))));
                }

                paid.SetElementValue("EditSequence", NextEditSequence());
                paid.Add(new XElement("LinkedTxn",
                    new XElement("TxnID", (string)transaction.Element("TxnID")),
                    new XElement("TxnType", transaction.Name.LocalName.Replace("Ret", string.Empty)),
                    new XElement("TxnDate", (string)transaction.Element("TxnDate")),
                    new XElement("RefNumber", (string)transaction.Element("RefNumber")),
                    new XElement("LinkType", "AMTTYPE"),
                    new XElement("Amount", Format(-Amount((string)applied.Element("Amount"))))));
            }
        }

        private XElement FindTransaction(string txnId)
        {
            return txnId == null ? null : _records.FirstOrDefault(r => (string)r.Element("TxnID") == txnId);
        }

        private IEnumerable<XElement> Records(string entity)
        {
            // An ItemQuery answers with the items of every kind (ItemServiceRet, ItemInventoryRet, ...),
            // a TermsQuery with the terms of both kinds (StandardTermsRet, DateDrivenTermsRet).
            return _records.Where(r => r.Name.LocalName == entity + "Ret"
                || entity == "Item" && r.Name.LocalName.StartsWith("Item") && r.Name.LocalName.EndsWith("Ret")
                || entity == "Terms" && r.Name.LocalName.EndsWith("TermsRet"));
        }

        private string NextEditSequence()
        {
            return Interlocked.Increment(ref _lastId).ToString(CultureInfo.InvariantCulture);
        }

        private static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
        }

        private static decimal Amount(string text)
        {
            return string.IsNullOrEmpty(text) ? 0m : decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        private static string Format(decimal amount)
        {
            return amount.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private static void SetStatus(XElement rs, int code, string severity, string message)
        {
            rs.SetAttributeValue("statusCode", code);
            rs.SetAttributeValue("statusSeverity", severity);
            rs.SetAttributeValue("statusMessage", message);
        }

        private sealed class QbError : Exception
        {
            public QbError(int code, string message) : base(message)
            {
                Code = code;
            }

            public int Code { get; }
        }
    }
}
