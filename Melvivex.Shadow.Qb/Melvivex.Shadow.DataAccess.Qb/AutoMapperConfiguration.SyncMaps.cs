/*
 * Defines, in one AutoMapper profile constructor, the conversions between the accounting package's
 * XML schema types and the sync domain model. Read maps turn response records (the types ending in
 * Ret, and references ending in Ref) into vendor, customer, invoice, bill, payment, account, tax
 * and item models, mostly carrying the package ListId or TransactionId into ClientReferenceId.
 * Write maps go the other way into the Add request types, passing dates through ToQuickBooksDate
 * and formatting several amounts as invariant-culture strings. The maps build on each other: when
 * a member's source and destination types have their own map here, such as an address, a customer
 * reference or a list of lines, AutoMapper runs that map for it. So Sync.Invoice to InvoiceAdd
 * pulls in the line, customer, account and tax-rate maps, and InvoiceAdd to CreditMemoAdd then
 * reuses the finished invoice request. The constructor keeps no state; the maps take effect once
 * the profile is added to a mapper configuration.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using AutoMapper;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Address = Melvivex.Shadow.Domain.Qb.XmlSchema.Address;
using ExpenseLine = Melvivex.Shadow.Domain.Sync.ExpenseLine;
using InvoiceLineItem = Melvivex.Shadow.Domain.Sync.InvoiceLineItem;

namespace Melvivex.Shadow.DataAccess.Qb
{
    using Sync = Melvivex.Shadow.Domain.Sync;

    public partial class AutoMapperConfiguration : Profile
    {
        /// <summary>
        /// The maps of this profile; Mapper.Initialize adds them to the one static configuration
        /// that every Mapper.Map call in the process uses.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        public AutoMapperConfiguration()
        {
            // Only the renamed members are listed; members whose names match on both sides, such
            // as Country, are copied by AutoMapper's name convention. Read maps below that map a
            // schema Address onto a sync address member go through this map.
            CreateMap<Address, Sync.Address>()
                .ForMember(x => x.Line1, y => y.MapFrom(z => z.Address1))
                .ForMember(x => x.Line2, y => y.MapFrom(z => z.Address2))
                .ForMember(x => x.Line3, y => y.MapFrom(z => z.Address3))
                .ForMember(x => x.Line4, y => y.MapFrom(z => z.Address4))
                .ForMember(x => x.StateProvince, y => y.MapFrom(z => z.StateOrProvince));

            // ListId becomes ClientReferenceId, and the TaxCode to SalesTaxCodeRef map turns it
            // back into ListId, so a tax code read here can be written onto a line by the same id.
            CreateMap<SalesTaxCodeRet, TaxCode>()
                .ForMember(x => x.ClientReferenceId, y => y.MapFrom(z => z.ListId));

            // A reference carries an id and a full name, so the TaxCode built from it has
            // ClientReferenceId from ListId and Name from FullName rather than the full tax code
            // record.
            CreateMap<DefaultTaxableSalesTaxCodeRef, TaxCode>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListId))
                .ForMember(d => d.Name, s => s.MapFrom(z => z.FullName));

            // Same rule as the default taxable reference: ListId into ClientReferenceId and
            // FullName into Name.
            CreateMap<DefaultNonTaxableSalesTaxCodeRef, TaxCode>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListId))
                .ForMember(d => d.Name, s => s.MapFrom(z => z.FullName));

            // The response has the contact fields flat, so a new Contact is built from FirstName,
            // LastName and Email; Vendor to VendorAdd flattens them back. Id and LinkStatus are
            // ignored, so a new Vendor keeps their defaults and a mapped-onto Vendor keeps its own
            // values.
            CreateMap<VendorRet, Vendor>()
                .ForMember(x => x.Name, y => y.MapFrom(z => z.Name))
                .ForMember(x => x.CompanyName, y => y.MapFrom(z => z.CompanyName))
                .ForMember(x => x.Contact, y => y.MapFrom(z => new Contact { FirstName = z.FirstName, LastName = z.LastName, Email = z.Email }))
                .ForMember(x => x.PayToTheOrderOf, y => y.MapFrom( z=> z.NameOnCheck))
                .ForMember(x => x.BillingAddress, y => y.MapFrom(z => z.VendorAddress))
                .ForMember(x => x.Id, y => y.Ignore())
                .ForMember(x => x.LinkStatus, y => y.Ignore())
                .ForMember(x => x.ClientReferenceId, y => y.MapFrom(z => z.ListId));

            // Writes an address back using Line1 through Line4.
            CreateMap<Sync.Address, Address>()
                .ForMember(x => x.Address1, y => y.MapFrom(z => z.Line1))
                .ForMember(x => x.Address2, y => y.MapFrom(z => z.Line2))
                .ForMember(x => x.Address3, y => y.MapFrom(z => z.Line3))
                .ForMember(x => x.Address4, y => y.MapFrom(z => z.Line4))
                .ForMember(x => x.StateOrProvince, y => y.MapFrom(z => z.StateProvince))
                .ForMember(x => x.Country, y => y.MapFrom(z => z.Country));

            // Builds a vendor add request. BillingAddress goes through the Sync.Address to Address
            // map, and the names and email come from the vendor's contact.
            CreateMap<Vendor, VendorAdd>()
                .ForMember(x => x.Name, y => y.MapFrom(z => z.Name))
                .ForMember(x => x.CompanyName, y => y.MapFrom(z => z.CompanyName))
                .ForMember(x => x.Contact, y => y.Ignore())
                .ForMember(x => x.FirstName, y => y.MapFrom(z => z.Contact.FirstName))
                .ForMember(x => x.LastName, y => y.MapFrom(z => z.Contact.LastName))
                .ForMember(x => x.VendorAddress, y => y.MapFrom(z => z.BillingAddress))
                .ForMember(x => x.Phone, y => y.MapFrom(z => z.Phone))
                .ForMember(x => x.Email, y => y.MapFrom(z => z.Contact.Email))
                .ForMember(x => x.NameOnCheck, y => y.MapFrom(z => z.PayToTheOrderOf));

            // Contact is filled from the names and email. Malformed is set when QuickBooks could not
            // return the customer in full.
            CreateMap<CustomerRet, Customer>()
                .ForMember(d => d.Name, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.CompanyName, s => s.MapFrom(z => z.CompanyName))
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListId))
                .ForMember(d => d.BillingAddress, s => s.MapFrom(z => z.BillAddress))
                .ForMember(d => d.ShippingAddress, s => s.MapFrom(z => z.ShipAddress))
                .ForMember(d => d.Malformed, s => s.MapFrom(z => z.Malformed))
                .ForMember(d => d.Contact, s => s.MapFrom(z => new Contact { FirstName = z.FirstName, LastName = z.LastName, Email = z.Email }))
                .ForMember(d => d.Phone, s => s.MapFrom(z => z.Phone));

            // VendorItemNumber is read from ItemRef.ListId, so a line without an item reference
            // has nothing to supply it.
            CreateMap<InvoiceLineRet, InvoiceLineItem>()
                .ForMember(d => d.Description, s => s.MapFrom(z => z.Desc))
                .ForMember(d => d.UnitPrice, s => s.MapFrom(z => z.Rate))
                .ForMember(d => d.TotalAmount, s => s.MapFrom(z => z.Amount))
                .ForMember(d => d.VendorItemNumber, s => s.MapFrom(z => z.ItemRef.ListId))
                .ForMember(d => d.Quantity, s => s.MapFrom(z => z.Quantity));

            // Uses the same member rules as the InvoiceLineRet map, so credit memo lines land in
            // the same InvoiceLineItem model. Amounts are copied as they stand; no sign is changed
            // on this read path.
            CreateMap<CreditMemoLineRet, InvoiceLineItem>()
                .ForMember(d => d.Description, s => s.MapFrom(z => z.Desc))
                .ForMember(d => d.UnitPrice, s => s.MapFrom(z => z.Rate))
                .ForMember(d => d.TotalAmount, s => s.MapFrom(z => z.Amount))
                .ForMember(d => d.VendorItemNumber, s => s.MapFrom(z => z.ItemRef.ListId))
                .ForMember(d => d.Quantity, s => s.MapFrom(z => z.Quantity));

            // Used by the invoice and credit memo read maps for Customer; the Customer it gives
            // holds the reference's ListId as ClientReferenceId and its FullName as Name, not the
            // customer's full record.
            CreateMap<CustomerRef, Customer>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListId))
                .ForMember(d => d.Name, s => s.MapFrom(z => z.FullName));

            // TotalAmount is not read from the response. It is the sum of subtotal and sales tax,
            // so a subtotal of 100 with 8.25 tax gives 108.25. Line items come from
            // Lines through the InvoiceLineRet map.
            CreateMap<InvoiceRet, Sync.Invoice>()
                .ForMember(d => d.InvoiceNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.DocumentDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.BalanceRemaining, s => s.MapFrom(z => z.BalanceRemaining))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo))
                .ForMember(d => d.Terms, s => s.MapFrom(z => z.TermsRef))
                .ForMember(d => d.PurchaseOrderNumber, s => s.MapFrom(z => z.PONumber))
                .ForMember(d => d.TaxPercentage, s => s.MapFrom(z => z.ItemSalesTaxRef))
                .ForMember(d => d.TaxAmount, s => s.MapFrom(z => z.SalesTaxTotal))
                .ForMember(d => d.DueDate, s => s.MapFrom(z => z.DueDate))
                .ForMember(d => d.Subtotal, s => s.MapFrom(z => z.Subtotal))
                .ForMember(d => d.TotalAmount, s => s.MapFrom(z => z.Subtotal+z.SalesTaxTotal))
                .ForMember(d => d.Customer, s => s.MapFrom(z => z.CustomerRef))
                .ForMember(d => d.Project, s => s.MapFrom(z => z.TemplateRef))
                .ForMember(d => d.ShipToAddress, s => s.MapFrom(z => z.ShipAddress))
                .ForMember(d => d.ShippingMethod, s => s.MapFrom(z => z.ShipMethodRef))
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TransactionId))
                .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef))
                .ForMember(d => d.LineItems, s => s.MapFrom(z => z.Lines));

            // Code takes the ListId and Name the FullName; the invoice, credit memo, bill, vendor
            // credit and payment read maps use this for their Currency member.
            CreateMap<CurrencyRef, Currency>()
                .ForMember(d => d.Name, s => s.MapFrom(z => z.FullName))
                .ForMember(d => d.Code, s => s.MapFrom(z => z.ListId));

            // A credit memo is read into the same Invoice model as an invoice, with the same
            // totals rule (Subtotal + SalesTaxTotal). Only the line source differs,
            // Lines, which uses the CreditMemoLineRet map.
            CreateMap<CreditMemoRet, Sync.Invoice>()
                .ForMember(d => d.InvoiceNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.DocumentDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.BalanceRemaining, s => s.MapFrom(z => z.CreditRemaining))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo))
                .ForMember(d => d.Terms, s => s.MapFrom(z => z.TermsRef))
                .ForMember(d => d.PurchaseOrderNumber, s => s.MapFrom(z => z.PONumber))
                .ForMember(d => d.TaxPercentage, s => s.MapFrom(z => z.ItemSalesTaxRef))
                .ForMember(d => d.TaxAmount, s => s.MapFrom(z => z.SalesTaxTotal))
                .ForMember(d => d.DueDate, s => s.MapFrom(z => z.DueDate))
                .ForMember(d => d.Subtotal, s => s.MapFrom(z => z.Subtotal))
                .ForMember(d => d.TotalAmount, s => s.MapFrom(z => z.Subtotal+z.SalesTaxTotal))
                .ForMember(d => d.Customer, s => s.MapFrom(z => z.CustomerRef))
                .ForMember(d => d.Project, s => s.MapFrom(z => z.TemplateRef))
                .ForMember(d => d.ShipToAddress, s => s.MapFrom(z => z.ShipAddress))
                .ForMember(d => d.ShippingMethod, s => s.MapFrom(z => z.ShipMethodRef))
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TransactionId))
                .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef))
                .ForMember(d => d.LineItems, s => s.MapFrom(z => z.Lines));

            // Unlike most read maps here, the id keeps its name as ListId; the GlAccount to
            // AccountRef map reads it back from ListId.
            CreateMap<AccountRet, GlAccount>()
                .ForMember(d => d.Name, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.AccountNumber, s => s.MapFrom(z => z.AccountNumber))
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ListId));

            // The same account record read as a credit card account keeps only the two listed
            // members plus any that match by name.
            CreateMap<AccountRet, CreditCardAccount>()
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ListId))
                .ForMember(d => d.Name, s => s.MapFrom(z => z.Name));
            // No members are configured, so only members with the same name on AccountRet and
            // ARAccount are copied; the rest keep their defaults.
            CreateMap<AccountRet, ARAccount>();
            // DisplayName comes from FullName and the id goes into ClientReferenceId, which the
            // BankAccount to BankAccountRef and CreditCardAccountRef maps write back as ListId.
            CreateMap<AccountRet, BankAccount>()
                .ForMember(d => d.DisplayName, s => s.MapFrom(b => b.FullName))
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(b => b.ListId));
            
            // Convention only: members with matching names are copied. The ExpenseLineRet map uses
            // this for GlAccount.
            CreateMap<AccountRef, GlAccount>();
            // Name goes out as FullName alongside ListId; the ExpenseLine to ExpenseLineAdd map
            // uses this for AccountRef.
            CreateMap<Sync.GlAccount, AccountRef>()
                .ForMember(d => d.FullName, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ListId));

            // The BillRet and VendorCreditRet maps use this for Vendor, giving a Vendor with the
            // reference's id and full name.
            CreateMap<VendorRef, Sync.Vendor>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListId))
                .ForMember(d => d.Name, s => s.MapFrom(z => z.FullName));

            // Amount is formatted with the invariant culture, so 12.5 is written as 12.5 even
            // where the thread culture uses a decimal comma. GlAccount and PackageClass go out
            // through the GlAccount to AccountRef and PackageClass to ClassRef maps.
            CreateMap<ExpenseLine, ExpenseLineAdd>()
                .ForMember(d => d.Amount, s => s.MapFrom(z => z.Amount.ToString(CultureInfo.InvariantCulture)))
                .ForMember(d => d.AccountRef, s => s.MapFrom(z => z.GlAccount))
                .ForMember(d => d.ClassRef, s => s.MapFrom(z => z.PackageClass))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Description));

            // Memo is passed through Convert.ToString before it becomes Description, and
            // AccountRef is read through the AccountRef to GlAccount map.
            CreateMap<ExpenseLineRet, Sync.ExpenseLine>()
                .ForMember(d => d.Description, s => s.MapFrom(z => Convert.ToString( z.Memo)))
                .ForMember(d => d.GlAccount, s => s.MapFrom(z => z.AccountRef));

            // TotalAmount is the bill's AmountDue and BalanceDue its OpenAmount. Terms reads
            // TermsRef.FullName through a member chain; AutoMapper's expression MapFrom checks
            // such chains for null, so a bill without terms gets a null Terms.
            CreateMap<BillRet, Sync.Bill>()
                .ForMember(d => d.Vendor, s => s.MapFrom(z => z.VendorRef))
                .ForMember(d => d.DocumentDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.TotalAmount, s => s.MapFrom(z => z.AmountDue))
                .ForMember(d => d.BalanceDue, s => s.MapFrom(z => z.OpenAmount))
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TransactionId))
                .ForMember(d => d.Description, s => s.MapFrom(z => z.Memo))
                .ForMember(d => d.Terms, s => s.MapFrom(z => z.TermsRef.FullName))
                .ForMember(d => d.HasIneligibleTransactions, s => s.MapFrom(z => z.IsTaxIncluded))
                .ForMember(d => d.InvoiceNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef))
                .ForMember(d => d.IsPaid, s => s.MapFrom(z => z.IsPaid));

            // FullName is ignored, so the reference is written by ListId alone, which the name
            // convention copies from the ARAccount.
            CreateMap<ARAccount, ARAccountRef>()
                .ForMember(d => d.FullName, s => s.Ignore());
            // Name is ignored, so an ARAccount read from a reference has only its ListId set.
            CreateMap<ARAccountRef, ARAccount>()
                .ForMember(d => d.Name, s => s.Ignore())
                .ForMember(d => d.ListId, s => s.MapFrom(a => a.ListId));

            // The reference goes by id alone: ClientReferenceId becomes ListId and FullName stays
            // unset, so a customer with no ClientReferenceId gives a reference with no id.
            CreateMap<Sync.Customer, CustomerRef>()
                .ForMember(d => d.FullName,
                           s => s.Ignore())
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId));
            // Writes a tax code onto a line by id only; InvoiceLineItem to InvoiceLineAdd uses
            // this for SalesTaxCodeRef.
            CreateMap<TaxCode, SalesTaxCodeRef>()
                .ForMember(d => d.FullName, s => s.Ignore())
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId));

            // The package's tax rate goes into Rate and its ListId into ClientReferenceId, the id
            // the TaxRate to ItemSalesTaxRef map writes back.
            CreateMap<ItemSalesTaxRet, TaxRate>()
                .ForMember(d=>d.ClientReferenceId, s=>s.MapFrom(z=>z.ListId))
                .ForMember(d=>d.Rate, s=>s.MapFrom(z=>z.TaxRate));    

            // This, the TaxGroup map and the ITaxRate map all give an id-only ItemSalesTaxRef from
            // ClientReferenceId.
            CreateMap<TaxRate, ItemSalesTaxRef>()
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId))
                .ForMember(d => d.FullName, s => s.Ignore());    

            // A tax group is written the same way as a single rate: ListId from ClientReferenceId,
            // no FullName.
            CreateMap<TaxGroup, ItemSalesTaxRef>()
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId))
                .ForMember(d => d.FullName, s => s.Ignore());   

            // An invoice holds its rate as ITaxRate, which AutoMapper 8 maps by that declared type.
            CreateMap<ITaxRate, ItemSalesTaxRef>()
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId))
                .ForMember(d => d.FullName, s => s.Ignore());

            // Builds the line amount from quantity and unit price, so Quantity 3 × UnitPrice 20.0
            // gives Amount 60. A non-taxable line gets a TaxAmount of 0, a taxable one its own
            // TaxAmount.
            CreateMap<InvoiceLineItem, InvoiceLineAdd>()
                .ForMember(d => d.Amount, s => s.MapFrom(z => z.Quantity*z.UnitPrice))
                .ForMember(d => d.TaxAmount, s => s.MapFrom(z => z.IsTaxable? z.TaxAmount.GetValueOrDefault():0))
                .ForMember(d => d.IsTaxable, s => s.MapFrom(z => z.IsTaxable))
                .ForMember(d => d.SalesTaxCodeRef, s => s.MapFrom(z => z.TaxCode))
                .ForMember(d => d.Desc, s => s.MapFrom(z => z.Description))
                .ForMember(d => d.ItemRef, s => s.MapFrom(z => z.PackageItem));

            // ItemRef is mapped from the whole item object, so AutoMapper converts the item record
            // itself into the reference type; the line's tax code is copied from the item's
            // SalesTaxCodeRef. Other line members are filled only where names match.
            CreateMap<ItemInventoryRet, InvoiceLineAdd>()
                .ForMember(d => d.SalesTaxCodeRef, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemRef, s => s.MapFrom(z => z));

            // Same rules as the inventory item map: the line's item reference and tax code come
            // from the service item record.
            CreateMap<ItemServiceRet, InvoiceLineAdd>()
                .ForMember(d => d.SalesTaxCodeRef, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemRef, s => s.MapFrom(z => z));

            // ItemSalesTaxRef is filled from TaxRate through the TaxRate or TaxGroup maps to
            // ItemSalesTaxRef. Items come from LineItems through the InvoiceLineItem to
            // InvoiceLineAdd map.
            CreateMap<Sync.Invoice, InvoiceAdd>()
                .ForMember(d => d.ARAccountRef, s => s.MapFrom(z=>z.ARAccount))
                .ForMember(d => d.CustomerRef, s => s.MapFrom(z => z.Customer))
                .ForMember(d => d.Items, s => s.MapFrom(z => z.LineItems))
                .ForMember(d => d.ShipAddress, s => s.MapFrom(z => z.ShipToAddress))
                .ForMember(d => d.BillAddress, s => s.MapFrom(z => z.BillToAddress))
                .ForMember(d => d.DueDate, s => s.MapFrom(z => z.DueDate.ToQuickBooksDate()))
                .ForMember(d => d.TxnDate, s => s.MapFrom(z => z.DocumentDate.ToQuickBooksDate()))
                .ForMember(d => d.RefNumber, s => s.MapFrom(z => z.InvoiceNumber))
                .ForMember(d => d.ItemSalesTaxRef, s => s.MapFrom(z => z.TaxRate))
                .ForMember(d => d.PONumber, s => s.MapFrom(z => z.PurchaseOrderNumber));
            // Turns a finished invoice request into a credit memo request member by member, so the
            // chain is Sync.Invoice to InvoiceAdd to CreditMemoAdd. When the invoice's Items hold
            // InvoiceLineAdd values, they go through the InvoiceLineAdd to CreditMemoLineAdd map,
            // which flips each line amount.
            CreateMap<InvoiceAdd, CreditMemoAdd>()
                .ForMember(d => d.CustomerRef, s => s.MapFrom(z => z.CustomerRef))
                .ForMember(d => d.ClassRef, s => s.MapFrom(z => z.ClassRef))
                .ForMember(d => d.ARAccountRef, s => s.MapFrom(z => z.ARAccountRef))
                .ForMember(d => d.TemplateRef, s => s.MapFrom(z => z.TemplateRef))
                .ForMember(d => d.TxnDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.RefNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.BillAddress, s => s.MapFrom(z => z.BillAddress))
                .ForMember(d => d.ShipAddress, s => s.MapFrom(z => z.ShipAddress))
                .ForMember(d => d.IsPending, s => s.MapFrom(z => z.IsPending))
                .ForMember(d => d.PONumber, s => s.MapFrom(z => z.PONumber))
                .ForMember(d => d.TermsRef, s => s.MapFrom(z => z.TermsRef))
                .ForMember(d => d.DueDate, s => s.MapFrom(z => z.DueDate))
                .ForMember(d => d.SalesRepRef, s => s.MapFrom(z => z.SalesRepRef))
                .ForMember(d => d.FOB, s => s.MapFrom(z => z.FOB))
                .ForMember(d => d.ShipDate, s => s.MapFrom(z => z.ShipDate))
                .ForMember(d => d.ShipMethodRef, s => s.MapFrom(z => z.ShipMethodRef))
                .ForMember(d => d.ItemSalesTaxRef, s => s.MapFrom(z => z.ItemSalesTaxRef))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo))
                .ForMember(d => d.CustomerMsgRef, s => s.MapFrom(z => z.CustomerMsgRef))
                .ForMember(d => d.IsToBePrinted, s => s.MapFrom(z => z.IsToBePrinted))
                .ForMember(d => d.IsToBeEmailed, s => s.MapFrom(z => z.IsToBeEmailed))
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.IsTaxIncluded))
                .ForMember(d => d.CustomerSalesTaxCodeRef, s => s.MapFrom(z => z.CustomerSalesTaxCodeRef))
                .ForMember(d => d.Other, s => s.MapFrom(z => z.Other))
                .ForMember(d => d.Items, s => s.MapFrom(z => z.Items))
                .ForMember(d => d.defMacro, s => s.MapFrom(z => z.defMacro));

            // Amount is negated, so a line of Quantity 3 at 20.0, which is 60 on the invoice
            // request, becomes -60 here; TaxAmount, Quantity and the other members are copied
            // unchanged. Item and ItemElementName are copied together so the element name still
            // matches the value it names.
            CreateMap<InvoiceLineAdd, CreditMemoLineAdd>()
                .ForMember(d => d.ItemRef, s => s.MapFrom(z => z.ItemRef))
                .ForMember(d => d.Desc, s => s.MapFrom(z => z.Desc))
                .ForMember(d => d.Quantity, s => s.MapFrom(z => z.Quantity))
                .ForMember(d => d.UnitOfMeasure, s => s.MapFrom(z => z.UnitOfMeasure))
                .ForMember(d => d.Item, s => s.MapFrom(z => z.Item))
                .ForMember(d => d.ItemElementName, s => s.MapFrom(z => z.ItemElementName))
                .ForMember(d => d.ClassRef, s => s.MapFrom(z => z.ClassRef))
                .ForMember(d => d.Amount, s => s.MapFrom(z => -z.Amount))
                .ForMember(d => d.TaxAmount, s => s.MapFrom(z => z.TaxAmount))
                .ForMember(d => d.ServiceDate, s => s.MapFrom(z => z.ServiceDate))
                .ForMember(d => d.SalesTaxCodeRef, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.IsTaxable, s => s.MapFrom(z => z.IsTaxable))
                .ForMember(d => d.OverrideItemAccountRef, s => s.MapFrom(z => z.OverrideItemAccountRef))
                .ForMember(d => d.Other1, s => s.MapFrom(z => z.Other1))
                .ForMember(d => d.Other2, s => s.MapFrom(z => z.Other2))
                .ForMember(d => d.defMacro, s => s.MapFrom(z => z.defMacro));    

            // APAccountRef, TermsRef and the lines are set by the caller. IsTaxIncluded comes from
            // HasIneligibleTransactions, mirroring the read map for BillRet.
            CreateMap<Sync.Bill, BillAdd>()
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.HasIneligibleTransactions))
                .ForMember(d => d.TxnDate, s => s.MapFrom(z => z.DocumentDate.ToQuickBooksDate()))
                .ForMember(d => d.DueDate, s => s.MapFrom(z => z.DueDate.ToQuickBooksDate()))
                .ForMember(d => d.RefNumber, s => s.MapFrom(z => z.InvoiceNumber))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Description));

            // A vendor credit is read into the Bill model, with the credit amount as TotalAmount.
            // Description is ignored, so it keeps whatever value the Bill already had.
            CreateMap<VendorCreditRet, Sync.Bill>()
                .ForMember(d => d.Vendor, s => s.MapFrom(z => z.VendorRef))
                .ForMember(d => d.DocumentDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.TotalAmount, s => s.MapFrom(z => z.CreditAmount))
                .ForMember(d => d.BalanceDue, s => s.MapFrom(z => z.OpenAmount))
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TransactionId))
                .ForMember(d => d.Description, s => s.Ignore())
                .ForMember(d => d.HasIneligibleTransactions, s => s.MapFrom(z => z.IsTaxIncluded))
                .ForMember(d => d.InvoiceNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef));

            // ItemElementName is set to the constant RefNumber because Item is a choice member, and
            // the XML serializer names the element from this value. It has to match what Item
            // holds, which is the check number. The applied bills are set by the caller.
            CreateMap<Payment, BillPaymentCheckAdd>()
                .ForMember(d => d.PayeeEntityRef, s => s.MapFrom(z => z.Vendor))
                .ForMember(d => d.BankAccountRef, s => s.MapFrom(z => z.BankAccount))
                .ForMember(d => d.Item, s => s.MapFrom(z => z.CheckNumber.LeftTruncateWithEllipsis(11)))
                .ForMember(d => d.TxnDate, s => s.MapFrom(z => z.DocumentDate.ToQuickBooksDate()))
                .ForMember(d => d.ItemElementName, s => s.MapFrom(z => ItemChoiceType18.RefNumber))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo));

            // The account comes from BankAccount through the BankAccount to CreditCardAccountRef
            // map. RefNumber is a plain member here and takes PaymentTransactionId, not the check
            // number.
            CreateMap<Payment, BillPaymentCreditCardAdd>()
                .ForMember(d => d.PayeeEntityRef, s => s.MapFrom(z => z.Vendor))
                .ForMember(d => d.TxnDate, s => s.MapFrom(z => z.DocumentDate.ToQuickBooksDate()))
                .ForMember(d => d.CreditCardAccountRef, s => s.MapFrom(z => z.BankAccount))
                .ForMember(d => d.RefNumber, s => s.MapFrom(z => z.PaymentTransactionId))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo));

            // TxnID wraps Bill.ClientReferenceId, so each remittance's Bill has to carry the
            // package transaction id of the bill being paid. Amounts use the format 0.00 with the
            // invariant culture, so 1234.5 becomes 1234.50. PaymentAmount is the part left after
            // credits; the credits go in SetCredit through the AppliedCredit to SetCredit map.
            CreateMap<Remittance, AppliedToTxnAdd>()
                .ForMember(d => d.TxnID, s => s.MapFrom(z => new AppliedToTxnAddTxnID { Value = z.Bill.ClientReferenceId }))
                .ForMember(d => d.DiscountAmount, s => s.MapFrom(z => z.Discount.ToString("0.00", CultureInfo.InvariantCulture)))
                .ForMember(d => d.PaymentAmount, s => s.MapFrom(z => z.AppliedRemainingAfterCredits.ToString("0.00", CultureInfo.InvariantCulture)))
                .ForMember(d => d.SetCredit, s => s.MapFrom(z => z.AppliedCredits));

            // ClientReferenceId and PaymentTransactionId both take TransactionId, and DocumentDate
            // and CheckDate both take TxnDate. IsPrinted is the inverse of IsToBePrinted, so a
            // check still queued for printing reads as not printed. IsVoid is true only for a
            // non-null memo containing VOID in that exact case; a memo with void in lower case
            // gives false.
            CreateMap<BillPaymentCheckRet, Payment>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TransactionId))
                .ForMember(d => d.CheckNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.Remittances, s => s.MapFrom(z => z.AppliedToTxnRet))
                .ForMember(d => d.Amount, s => s.MapFrom(z => z.Amount))
                .ForMember(d => d.PaymentMethod, s => s.MapFrom(z => "Check"))
                .ForMember(d => d.DocumentDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.PayeeAddress, s => s.MapFrom(z => z.Address))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo))
                .ForMember(d => d.CheckDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.PaymentTransactionId, s => s.MapFrom(z => z.TransactionId))
                .ForMember(d => d.PaymentEditSequence, s => s.MapFrom(z => z.EditSequence))
                .ForMember(d => d.PaymentType, s => s.MapFrom(z => PaymentType.Bill))
                .ForMember(d => d.IsPrinted, s => s.MapFrom(z => !z.IsToBePrinted))
                .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef))
                .ForMember(d => d.IsVoid, s => s.MapFrom(z => z.Memo != null && z.Memo.Contains("VOID")));

            // Each bill a payment applies to becomes a remittance line of the payment.
            CreateMap<AppliedToTxnRet, Remittance>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TxnID))
                .ForMember(d => d.InvoiceNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.InvoiceDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.AmountPaid, s => s.MapFrom(z => z.Amount))
                .ForMember(d => d.AppliedAmount, s => s.MapFrom(z => z.Amount))
                .ForMember(d => d.Discount, s => s.MapFrom(z => z.DiscountAmount))
                .ForMember(d => d.Bill, s => s.MapFrom(z => new Sync.Bill { ClientReferenceId = z.TxnID, InvoiceNumber = z.RefNumber, TotalAmount = z.Amount }));

            // A payment is written to the vendor and to the bank or card account by their list ids.
            CreateMap<Vendor, PayeeEntityRef>()
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId))
                .ForMember(d => d.FullName, s => s.Ignore());
            // Payment to BillPaymentCheckAdd uses this for BankAccountRef, writing the account by
            // ClientReferenceId as ListId with no FullName.
            CreateMap<BankAccount, BankAccountRef>()
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId))
                .ForMember(d => d.FullName, s => s.Ignore());
            // The same BankAccount model is written as a credit card account reference for Payment
            // to BillPaymentCreditCardAdd, again by id only.
            CreateMap<BankAccount, CreditCardAccountRef>()
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId))
                .ForMember(d => d.FullName, s => s.Ignore());

            // Follows the check payment read map with PaymentMethod fixed to Credit Card.
            // PayeeAddress, IsPrinted and IsVoid are not configured here, so they are filled only
            // where the response has members of the same name.
            CreateMap<BillPaymentCreditCardRet, Payment>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TransactionId))
                .ForMember(d => d.CheckNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.Remittances, s => s.MapFrom(z => z.AppliedToTxnRet))
                .ForMember(d => d.Amount, s => s.MapFrom(z => z.Amount))
                .ForMember(d => d.PaymentMethod, s => s.MapFrom(z => "Credit Card"))
                .ForMember(d => d.DocumentDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo))
                .ForMember(d => d.CheckDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.PaymentTransactionId, s => s.MapFrom(z => z.TransactionId))
                .ForMember(d => d.PaymentEditSequence, s => s.MapFrom(z => z.EditSequence))
                .ForMember(d => d.PaymentType, s => s.MapFrom(z => PaymentType.Bill))
                .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef));

            // A plain check is marked PaymentType.Check where the bill payment maps use
            // PaymentType.Bill, and Remittances is not configured. IsPrinted and IsVoid follow the
            // same rules as the bill payment check map.
            CreateMap<CheckRet, Payment>()
               .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TransactionId))
               .ForMember(d => d.CheckNumber, s => s.MapFrom(z => z.RefNumber))
               .ForMember(d => d.Amount, s => s.MapFrom(z => z.Amount))
               .ForMember(d => d.PaymentMethod, s => s.MapFrom(z => "Check"))
               .ForMember(d => d.DocumentDate, s => s.MapFrom(z => z.TxnDate))
               .ForMember(d => d.PayeeAddress, s => s.MapFrom(z => z.Address))
               .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo))
               .ForMember(d => d.CheckDate, s => s.MapFrom(z => z.TxnDate))
               .ForMember(d => d.PaymentTransactionId, s => s.MapFrom(z => z.TransactionId))
               .ForMember(d => d.PaymentEditSequence, s => s.MapFrom(z => z.EditSequence))
               .ForMember(d => d.PaymentType, s => s.MapFrom(z => PaymentType.Check))
               .ForMember(d => d.IsPrinted, s => s.MapFrom(z => !z.IsToBePrinted))
               .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef))
               .ForMember(d => d.IsVoid, s => s.MapFrom(z => z.Memo != null && z.Memo.Contains("VOID")));

            // No members are configured; FirstName, LastName and Email, which the Customer to
            // CustomerAdd map fills on CustomerAdd, are copied to Contact by name.
            CreateMap<CustomerAdd, Contact>();
            // Each item kind below maps onto the one PackageItem model with ListId as
            // ClientReferenceId; PackageItem to ItemRef writes that id back as ListId.
            CreateMap<ItemNonInventoryRet, PackageItem>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListId))
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemType, s => s.MapFrom(z=>z.SalesTaxCodeRef));

            // Same member rules as the non-inventory item map.
            CreateMap<ItemInventoryRet, PackageItem>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListId))
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemType, s => s.MapFrom(z => z.SalesTaxCodeRef));

            // Same member rules as the non-inventory item map, for service items.
            CreateMap<ItemServiceRet, PackageItem>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListId))
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemType, s => s.MapFrom(z => z.SalesTaxCodeRef));

            // Same member rules as the non-inventory item map, for other charge items.
            CreateMap<ItemOtherChargeRet, PackageItem>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListId))
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemType, s => s.MapFrom(z => z.SalesTaxCodeRef));

            // Same member rules as the non-inventory item map, for assembly items; with these five
            // maps each item kind read from the package yields a PackageItem.
            CreateMap<ItemInventoryAssemblyRet, PackageItem>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListId))
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemType, s => s.MapFrom(z => z.SalesTaxCodeRef));    
         
            // Reverses the CustomerRet read map: the Contact's names and email are flattened onto
            // CustomerAdd, and CustomerAdd.Contact is ignored. Only BillingAddress is written;
            // ShippingAddress has no mapping here.
            CreateMap<Customer, CustomerAdd>()
                .ForMember(d => d.Name, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.CompanyName, s => s.MapFrom(z => z.CompanyName))
                .ForMember(d => d.Phone, s => s.MapFrom(z => z.Phone))
                .ForMember(d => d.Email, s => s.MapFrom(z => z.Contact.Email))
                .ForMember(d => d.FirstName, s => s.MapFrom(z => z.Contact.FirstName))
                .ForMember(d => d.LastName, s => s.MapFrom(z => z.Contact.LastName))
                .ForMember(d => d.BillAddress, s => s.MapFrom(z => z.BillingAddress))
                .ForMember(d => d.Contact, s => s.Ignore());

            // BillableStatus is always Billable, but the serializer emits it only when
            // BillableStatusSpecified is set. The GL account goes out as the override account for
            // the item.
            CreateMap<ExpenseLine, ItemLineAdd>()
                .ForMember(d => d.ItemRef, s => s.MapFrom(z => z.PackageItem))
                .ForMember(d => d.Amount, s => s.MapFrom(z => z.Amount.ToString(CultureInfo.InvariantCulture)))
                .ForMember(d => d.Desc, s => s.MapFrom(z => z.Description))
                .ForMember(d => d.Quantity, s => s.MapFrom(z => z.Quantity.ToString(CultureInfo.InvariantCulture)))
                .ForMember(d => d.Cost, s => s.MapFrom(z => z.UnitCost.ToString(CultureInfo.InvariantCulture)))
                .ForMember(d => d.ClassRef, s => s.MapFrom(z => z.PackageClass))
                .ForMember(d => d.BillableStatus, s => s.MapFrom(z => BillableStatus.Billable))
                .ForMember(d => d.OverrideItemAccountRef, s => s.MapFrom(z => z.GlAccount));

            // Unlike most references built here, FullName is filled too, from Name. The
            // InvoiceLineItem to InvoiceLineAdd and ExpenseLine to ItemLineAdd maps use this for
            // ItemRef.
            CreateMap<PackageItem, ItemRef>()
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId))
                .ForMember(d => d.FullName, s=> s.MapFrom(z => z.Name));

            // The class's ListId is stored as AccountingPackageId rather than ClientReferenceId.
            CreateMap<ClassRet, Sync.PackageClass>()
                .ForMember(d => d.Name, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.AccountingPackageId, s => s.MapFrom(z => z.ListId));

            // Reads AccountingPackageId back as ListId and Name as FullName; the expense and item
            // line write maps use this for ClassRef.
            CreateMap<Sync.PackageClass, ClassRef>()
                .ForMember(d => d.FullName, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.AccountingPackageId));

            // RefNumber is filled from the reference (check) number, and TxnDate from the document date.
            CreateMap<PaymentReceipt, ReceivePaymentAdd>()
               .ForMember(d => d.CustomerRef,
                          s => s.MapFrom(z => z.Customer))
                          .ForMember(d => d.TxnDate,s => s.MapFrom(z => z.DocumentDate.ToQuickBooksDate()))
                          .ForMember(d => d.RefNumber, s => s.MapFrom(z => z.ReferenceNumber))
                          .ForMember(d => d.TotalAmount, s => s.MapFrom(z => z.Amount.ToString("0.00", CultureInfo.InvariantCulture)));

            // CreditTxnID is the credit memo's package id, held in RefId.
            CreateMap<AppliedCredit, SetCredit>()
                .ForMember(d => d.CreditTxnID, s=>s.MapFrom(z=>new SetCreditCreditTxnID { Value = z.RefId }))
                .ForMember(d => d.AppliedAmount, s=>s.MapFrom(z=>z.AppliedAmount.ToString("0.00", CultureInfo.InvariantCulture)));
        }

    }
}
