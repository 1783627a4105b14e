/*
 * Static helpers in the AutoMapper profile convert between QuickBooks XML schema objects and the
 * sync domain model. Addresses move up or down one line depending on whether the first line
 * repeats the trading partner's name. Payment receipts get a shared AR account and a memo holding
 * any reference number that is too long. Invoice and credit memo lines are flattened out of
 * groups, zero amounts are dropped, and descriptions are capped at 240 characters. The only shared
 * state is the reference length limit.
 */
using System;
using System.Globalization;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Address = Melvivex.Shadow.Domain.Qb.XmlSchema.Address;
using TradingPartner = Melvivex.Shadow.Domain.Sync.TradingPartner;

namespace Melvivex.Shadow.DataAccess.Qb
{
    public partial class AutoMapperConfiguration : Profile
    {
        /// <summary>
        /// AssignOriginalReferenceNumberToReceiptMemo copies any reference longer than this into
        /// the memo.
        /// </summary>
        const int QuickBooksMaximumReceiptRefNumCharacters = 20;

        /// <summary>
        /// When Address1 repeats the company or partner name, that line is dropped and Address2 to
        /// Address5 move up to Line1 to Line4. Otherwise Address1 to Address4 map directly and
        /// Address5 is ignored. A null address yields an empty domain address, not null.
        /// </summary>
        static Domain.Sync.Address ResolveQuickBooksAddress(Address address, string companyName, string name)
        {
            if (address == null) return new Domain.Sync.Address();
            if (FirstAddressLineIsTradingPartnerName(address.Address1, companyName, name))
            {
                return new Domain.Sync.Address
                    {
                        City = address.City,
                        Line1 = address.Address2,
                        Line2 = address.Address3,
                        Line3 = address.Address4,
                        Line4 = address.Address5,
                        Country = address.Country,
                        PostalCode = address.PostalCode,
                        StateProvince = address.StateOrProvince
                    };
            }
            return new Domain.Sync.Address
                {
                    City = address.City,
                    Line1 = address.Address1,
                    Line2 = address.Address2,
                    Line3 = address.Address3,
                    Line4 = address.Address4,
                    PostalCode = address.PostalCode,
                    StateProvince = address.StateOrProvince,
                    Country = address.Country
                };
        }

        /// <summary>
        /// This is the reverse of ResolveQuickBooksAddress. If Line1 already holds a name, the
        /// lines copy straight across. Otherwise a name line is put first (CompanyName, or
        /// DisplayName when CompanyName is null or empty) and Line1 to Line4 shift to Address2 to
        /// Address5.
        /// </summary>
        static Address ResolveMelvivexTradingPartnerAddress(TradingPartner tradingPartner)
        {
            if (tradingPartner?.BillingAddress == null) return new Address();
            if (FirstAddressLineIsTradingPartnerName(tradingPartner.BillingAddress?.Line1, tradingPartner.CompanyName, tradingPartner.Name))
            {
                return new Address
                {
                    City = tradingPartner.BillingAddress.City,
                    Address1 = tradingPartner.BillingAddress.Line1,
                    Address2 = tradingPartner.BillingAddress.Line2,
                    Address3 = tradingPartner.BillingAddress.Line3,
                    Address4 = tradingPartner.BillingAddress.Line4,
                    Country = tradingPartner.BillingAddress.Country,
                    PostalCode = tradingPartner.BillingAddress.PostalCode,
                    StateOrProvince = tradingPartner.BillingAddress.StateProvince
                };
            }
            return new Address
            {
                City = tradingPartner.BillingAddress.City,
                Address1 = !string.IsNullOrEmpty(tradingPartner.CompanyName) ? tradingPartner.CompanyName : tradingPartner.DisplayName,
                Address2 = tradingPartner.BillingAddress.Line1,
                Address3 = tradingPartner.BillingAddress.Line2,
                Address4 = tradingPartner.BillingAddress.Line3,
                Address5 = tradingPartner.BillingAddress.Line4,
                Country = tradingPartner.BillingAddress.Country,
                PostalCode = tradingPartner.BillingAddress.PostalCode,
                StateOrProvince = tradingPartner.BillingAddress.StateProvince
            };
        }

        /// <summary>
        /// The comparison ignores case and surrounding whitespace. Because of the null-conditional
        /// operators, a null first line counts as a match when either name is null: a null Address1
        /// with a null companyName returns true.
        /// </summary>
        static bool FirstAddressLineIsTradingPartnerName(string firstAddressLine, string companyName, string entityName)
        {
            return firstAddressLine?.ToLower().Trim() == companyName?.ToLower().Trim() 
                || firstAddressLine?.ToLower().Trim() == entityName?.ToLower().Trim();
        }

        /// <summary>
        /// Amounts are formatted with two decimals in the current culture, so 12.5 becomes "12.50".
        /// Each credit's RefId is used as the credit transaction id.
        /// </summary>
        static SetCredit[] MapInboundPayableRemittanceCreditMemos(Remittance remittance)
        {
            return remittance.AppliedCredits.Select(x => new SetCredit
            {
                AppliedAmount = x.AppliedAmount.ToString("0.00"),
                CreditTxnID = new SetCreditCreditTxnID { Value = x.RefId }
            }).ToArray();
        }

        /// <summary>
        /// A missing or zero quantity counts as one unit. Negative quantities pass through
        /// unchanged.
        /// </summary>
        static decimal SetLineItemQuantity(decimal? quantity)
        {
            if (!quantity.HasValue || quantity.Value == 0.00M)
            {
                return 1;
            }

            return quantity.Value;
        }

        static ARAccountRef ResolvePaymentReceiptArAccount(PaymentReceipt receipt)
        {
            if (!receipt.Remittance.Any()) return null;
            var invoices = receipt.Remittance.Where(x => x.RemittanceType == RemittanceType.Invoice).ToList();
            // Selects each invoice's AR account list id, including null when the invoice or its
            // account is missing. Unless all invoice remittances share exactly one value, including
            // when there are no invoice remittances at all, no account reference is returned.
            var resolveArAccounts = invoices.Select(x => x.Invoice?.ARAccount?.ListId).Distinct().ToList();
            if (resolveArAccounts.Count != 1) return null;
            // The single shared value may itself be null when no invoice has an account, which
            // gives a reference with a null ListId.
            return new ARAccountRef
            {
                ListId = resolveArAccounts.Single()
            };
        }

        /// <summary>
        /// A 25-character reference yields "Reference Number: " followed by the full reference. A
        /// reference of 20 characters or fewer, or a null one, yields an empty string, because the
        /// lifted comparison with null is false.
        /// </summary>
        static string AssignOriginalReferenceNumberToReceiptMemo(PaymentReceipt receipt)
        {
            if (receipt.ReferenceNumber?.Length > QuickBooksMaximumReceiptRefNumCharacters)
            {
                return string.Format("Reference Number: {0}", receipt.ReferenceNumber);
            }
            return string.Empty;
        }

        /// <summary>
        /// "Client:Job" yields "Job", and "Client:Phase:Job" yields "Job". A name with no colon, or
        /// a null name, yields an empty string.
        /// </summary>
        static string GetProjectName(CustomerRef customerRef)
        {
            var result = (customerRef.FullName ?? string.Empty).Split(':');
            if (result.Length < 2) return string.Empty;
            return result.Last();
        }

        /// <summary>
        /// DateTime.MinValue is treated as no service date. The date is written as a short date in
        /// the current culture, and Other1 and Other2 are added with a space before each.
        /// </summary>
        static string BuildInvoiceDescription(InvoiceLineRet lineItem)
        {
            var itemDescription = lineItem.Desc;
            if (lineItem.ServiceDate.HasValue && lineItem.ServiceDate.Value != DateTime.MinValue)
            {
                itemDescription += string.Format(" Serviced: {0}", lineItem.ServiceDate.Value.ToShortDateString());
            }
            if (!string.IsNullOrEmpty(lineItem.Other1)) itemDescription = itemDescription + " " + lineItem.Other1;
            if (!string.IsNullOrEmpty(lineItem.Other2)) itemDescription = itemDescription + " " + lineItem.Other2;

            return itemDescription.TruncateWithEllipsis(240);
        }

        /// <summary>
        /// Desc here defaults to empty, and ServiceDate is a string. It is parsed in the current
        /// culture only to check it, then the raw text is appended. Text that cannot be parsed
        /// makes Convert.ToDateTime throw.
        /// </summary>
        static string BuildCreditMemoDescription(CreditMemoLineRet lineItem)
        {
            var itemDescription = lineItem.Desc ?? string.Empty;
            if (!string.IsNullOrWhiteSpace(lineItem.ServiceDate) && Convert.ToDateTime(lineItem.ServiceDate, CultureInfo.CurrentCulture) > DateTime.MinValue)
            {
                itemDescription += string.Format(" Serviced: {0}", lineItem.ServiceDate);
            }
            if (!string.IsNullOrEmpty(lineItem.Other1)) itemDescription = itemDescription + " " + lineItem.Other1;
            if (!string.IsNullOrEmpty(lineItem.Other2)) itemDescription = itemDescription + " " + lineItem.Other2;

            return itemDescription.TruncateWithEllipsis(240);
        }

        /// <summary>
        /// Top-level lines come first, then lines inside groups. Items of the other kind become
        /// empty placeholders, and the zero-amount filter removes them because a null Amount counts
        /// as 0. Union also drops duplicates under the type's equality.
        /// </summary>
        static System.Collections.Generic.IEnumerable<InvoiceLineRet> MapInvoiceItems(InvoiceRet invoice)
        {
            var items = (invoice.Items ?? new object[] { });
            return items.Select(i => i as InvoiceLineRet ?? new InvoiceLineRet())
                .Union(items.SelectMany(i => (i as InvoiceLineGroupRet ?? new InvoiceLineGroupRet()).InvoiceLineRet))
                .Where(i => i.Amount.GetValueOrDefault() != 0.00M);
        }

        /// <summary>
        /// This follows the same pattern as MapInvoiceItems, but Amount is compared after
        /// ToDecimal.
        /// </summary>
        static System.Collections.Generic.IEnumerable<CreditMemoLineRet> MapCustomerCreditItems(CreditMemoRet credit)
        {
            var items = (credit.Items ?? new object[] { });
            return items.Select(i => i as CreditMemoLineRet ?? new CreditMemoLineRet())
                .Union(items.SelectMany(i => (i as CreditMemoLineGroupRet ?? new CreditMemoLineGroupRet()).CreditMemoLineRet))
                .Where(i => i.Amount.ToDecimal() != 0.00M);
        }
    }
}
