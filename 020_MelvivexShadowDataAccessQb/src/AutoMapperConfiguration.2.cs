using System;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using ExpenseLine = Melvivex.Shadow.Domain.Sync.ExpenseLine;
using InvoiceLineItem = Melvivex.Shadow.Domain.Sync.InvoiceLineItem;

namespace Melvivex.Shadow.DataAccess.Qb
{
    using Sync = Melvivex.Shadow.Domain.Sync;

    public partial class AutoMapperConfiguration : Profile
    {
        /// <summary>
        /// Every map is registered through the static Mapper rather than the profile's own
        /// CreateMap, so all of them go into the global configuration and are shared by every
        /// Mapper.Map call in the process, not just the ones that use this profile.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        protected override void Configure()
        {
            // Reads a package address into the sync model, from Addr1 through Addr4. Line5 and
            // Country are not set by this map.
            Mapper.CreateMap<Address, Sync.Address>()
                .ForMember(x => x.Line1, y => y.MapFrom(z => z.Addr1))
                .ForMember(x => x.Line2, y => y.MapFrom(z => z.Addr2))
                .ForMember(x => x.Line3, y => y.MapFrom(z => z.Addr3))
                .ForMember(x => x.Line4, y => y.MapFrom(z => z.Addr4))
                .ForMember(x => x.StateProvince, y => y.MapFrom(z => z.State));

            // The package list id becomes ClientReferenceId.
            Mapper.CreateMap<SalesTaxCodeRet, TaxCode>()
                .ForMember(x => x.ClientReferenceId, y => y.MapFrom(z => z.ListID));

            // The default taxable and non-taxable code references both map to TaxCode by id and
            // full name.
            Mapper.CreateMap<DefaultTaxableSalesTaxCodeRef, TaxCode>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListID))
                .ForMember(d => d.Name, s => s.MapFrom(z => z.FullName));

            Mapper.CreateMap<DefaultNonTaxableSalesTaxCodeRef, TaxCode>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListID))
                .ForMember(d => d.Name, s => s.MapFrom(z => z.FullName));

            // Id and LinkStatus are ignored, so they keep the values the program assigned. The
            // package list id becomes ClientReferenceId.
            Mapper.CreateMap<VendorRet, Vendor>()
                .ForMember(x => x.Name, y => y.MapFrom(z => z.Name))
                .ForMember(x => x.CompanyName, y => y.MapFrom(z => z.CompanyName))
                .ForMember(x => x.Contact, y => y.MapFrom(z => z.Contact))
                .ForMember(x => x.PayToTheOrderOf, y => y.MapFrom( z=> z.PayToTheOrderOf))
                .ForMember(x => x.BillingAddress, y => y.MapFrom(z => z.VendorAddress))
                .ForMember(x => x.Id, y => y.Ignore())
                .ForMember(x => x.LinkStatus, y => y.Ignore())
                .ForMember(x => x.ClientReferenceId, y => y.MapFrom(z => z.ListID));

            // Writes an address back using Line1 through Line5.
            Mapper.CreateMap<Sync.Address, Address>()
                .ForMember(x => x.Address1, y => y.MapFrom(z => z.Line1))
                .ForMember(x => x.Address2, y => y.MapFrom(z => z.Line2))
                .ForMember(x => x.Address3, y => y.MapFrom(z => z.Line3))
                .ForMember(x => x.Address4, y => y.MapFrom(z => z.Line4))
                .ForMember(x => x.Address5, y => y.MapFrom(z => z.Line5))
                .ForMember(x => x.StateOrProvince, y => y.MapFrom(z => z.StateProvince))
                .ForMember(x => x.Country, y => y.MapFrom(z => z.Country));

            // Builds a vendor add request. BillingAddress goes through the Sync.Address to Address
            // map, and IsWithheldEligible is sent as the 1099 eligibility flag.
            Mapper.CreateMap<Vendor, VendorAdd>()
                .ForMember(x => x.IsActive, y => y.MapFrom(z => z.IsActive))
                .ForMember(x => x.Name, y => y.MapFrom(z => z.Name))
                .ForMember(x => x.CompanyName, y => y.MapFrom(z => z.CompanyName))
                .ForMember(x => x.Contact, y => y.MapFrom(z => z.Contact))
                .ForMember(x => x.FirstName, y => y.MapFrom(z => z.FirstName))
                .ForMember(x => x.LastName, y => y.MapFrom(z => z.LastName))
                .ForMember(x => x.VendorAddress, y => y.MapFrom(z => z.BillingAddress))
                .ForMember(x => x.Phone, y => y.MapFrom(z => z.Phone))
                .ForMember(x => x.Email, y => y.MapFrom(z => z.Email))
                .ForMember(x => x.VendorTypeRef, y => y.MapFrom(z => z.VendorType))
                .ForMember(x => x.Salutation, y => y.MapFrom(z => z.Salutation))
                .ForMember(x => x.MiddleName, y => y.MapFrom(z => z.MiddleName))
                .ForMember(x => x.Suffix, y => y.MapFrom(z => z.Suffix))
                .ForMember(x => x.Mobile, y => y.MapFrom(z => z.Mobile))
                .ForMember(x => x.Pager, y => y.MapFrom(z => z.Pager))
                .ForMember(x => x.AltPhone, y => y.MapFrom(z => z.AlternatePhone))
                .ForMember(x => x.Fax, y => y.MapFrom(z => z.FacsimilePhone))
                .ForMember(x => x.AltContact, y => y.MapFrom(z => z.AlternateContact))
                .ForMember(x => x.NameOnCheck, y => y.MapFrom(z => z.PayToTheOrderOf))
                .ForMember(x => x.AccountNumber, y => y.MapFrom(z => z.AccountNumber))
                .ForMember(x => x.Notes, y => y.MapFrom(z => z.Notes))
                .ForMember(x => x.CreditLimit, y => y.MapFrom(z => z.CreditLimit))
                .ForMember(x => x.VendorTaxIdent, y => y.MapFrom(z => z.TaxpayerId))
                .ForMember(x => x.IsVendorEligibleFor1099, y => y.MapFrom(z => z.IsWithheldEligible))
                .ForMember(x => x.OpenBalance, y => y.MapFrom(z => z.OpenBalance))
                .ForMember(x => x.OpenBalanceDate, y => y.MapFrom(z => z.OpenBalanceDate))
                .ForMember(x => x.BillingRateRef, y => y.MapFrom(z => z.BillingRate))
                .ForMember(x => x.TermsRef, y => y.MapFrom(z => z.PaymentTerms));

            // This repeats the Address to Sync.Address pair with Line1 and Line2 only.
            Mapper.CreateMap<Address, Sync.Address>()
                .ForMember(d => d.Line1, s => s.MapFrom(z => z.Addr1))
                .ForMember(d => d.Line2, s => s.MapFrom(z => z.Addr2));

            // Contact is filled from Name as well as Name itself. Malformed takes IsInsufficient.
            Mapper.CreateMap<CustomerRet, Customer>()
                .ForMember(d => d.Name, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.CompanyName, s => s.MapFrom(z => z.CompanyName))
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListID))
                .ForMember(d => d.BillingAddress, s => s.MapFrom(z => z.BillAddress))
                .ForMember(d => d.ShippingAddress, s => s.MapFrom(z => z.ShipAddress))
                .ForMember(d => d.Malformed, s => s.MapFrom(z => z.IsInsufficient))
                .ForMember(d => d.Contact, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.Phone, s => s.MapFrom(z => z.Phone));

            // VendorItemNumber is read from ItemRef.ListID, so a line without an item reference
            // has nothing to supply it.
            Mapper.CreateMap<InvoiceLineRet, InvoiceLineItem>()
                .ForMember(d => d.Description, s => s.MapFrom(z => z.Desc))
                .ForMember(d => d.UnitPrice, s => s.MapFrom(z => z.Rate))
                .ForMember(d => d.TotalAmount, s => s.MapFrom(z => z.Amount))
                .ForMember(d => d.VendorItemNumber, s => s.MapFrom(z => z.ItemRef.ListID))
                .ForMember(d => d.Quantity, s => s.MapFrom(z => z.Quantity));

            // Same field rules as the invoice line map, for credit memo lines.
            Mapper.CreateMap<CreditMemoLineRet, InvoiceLineItem>()
                .ForMember(d => d.Description, s => s.MapFrom(z => z.Desc))
                .ForMember(d => d.UnitPrice, s => s.MapFrom(z => z.Rate))
                .ForMember(d => d.TotalAmount, s => s.MapFrom(z => z.Amount))
                .ForMember(d => d.VendorItemNumber, s => s.MapFrom(z => z.ItemRef.ListID))
                .ForMember(d => d.Quantity, s => s.MapFrom(z => z.Quantity));

            // A customer reference fills only the id and the name.
            Mapper.CreateMap<CustomerRef, Customer>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListID))
                .ForMember(d => d.Name, s => s.MapFrom(z => z.FullName));

            // TotalAmount is not read from the response. It is the sum of subtotal and sales tax,
            // so a subtotal of 100 with 8.25 tax gives 108.25. Line items come from
            // InvoiceLineRetArray through the InvoiceLineRet map.
            Mapper.CreateMap<InvoiceRet, Sync.Invoice>()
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
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TxnID))
                .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef))
                .ForMember(d => d.LineItems, s => s.MapFrom(z => z.InvoiceLineRetArray));

            // The currency list id is stored as the currency Code.
            Mapper.CreateMap<CurrencyRef, Currency>()
                .ForMember(d => d.Name, s => s.MapFrom(z => z.FullName))
                .ForMember(d => d.Code, s => s.MapFrom(z => z.ListID));

            // A credit memo is read into the same Invoice model as an invoice, with the same
            // totals rule (Subtotal + SalesTaxTotal). Only the line source differs,
            // CreditMemoLineRetArray, which uses the CreditMemoLineRet map.
            Mapper.CreateMap<CreditMemoRet, Sync.Invoice>()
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
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TxnID))
                .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef))
                .ForMember(d => d.LineItems, s => s.MapFrom(z => z.CreditMemoLineRetArray));

            // GlAccount keeps the package list id in ListId and not in ClientReferenceId.
            Mapper.CreateMap<AccountRet, GlAccount>()
                .ForMember(d => d.Name, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.AccountNumber, s => s.MapFrom(z => z.AccountNumber))
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ListID));

            Mapper.CreateMap<AccountRet, CreditCardAccount>()
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ListID))
                .ForMember(d => d.Name, s => s.MapFrom(z => z.Name));
            // This map relies entirely on AutoMapper's matching by member name.
            Mapper.CreateMap<AccountRet, ARAccount>();
            // Bank accounts use the full name for display and the list id as ClientReferenceId.
            Mapper.CreateMap<AccountRet, BankAccount>()
                .ForMember(d => d.DisplayName, s => s.MapFrom(b => b.FullName))
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(b => b.ListID));
            
            // This map relies entirely on AutoMapper's matching by member name.
            Mapper.CreateMap<AccountRef, GlAccount>();
            // Name is sent as FullName, and ListId is carried across unchanged.
            Mapper.CreateMap<Sync.GlAccount, AccountRef>()
                .ForMember(d => d.FullName, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ListId));

            // A vendor reference fills only the id and the name.
            Mapper.CreateMap<VendorRef, Sync.Vendor>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListID))
                .ForMember(d => d.Name, s => s.MapFrom(z => z.FullName));

            // Expense lines go out with the GL account as AccountRef and the package class as
            // ClassRef.
            Mapper.CreateMap<ExpenseLine, ExpenseLineAdd>()
                .ForMember(d => d.Amount, s => s.MapFrom(z => z.Amount))
                .ForMember(d => d.AccountRef, s => s.MapFrom(z => z.GlAccount))
                .ForMember(d => d.ClassRef, s => s.MapFrom(z => z.PackageClass))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Description));

            // Memo goes through Convert.ToString, so Description receives Memo's string form
            // whatever type Memo holds.
            Mapper.CreateMap<ExpenseLineRet, Sync.ExpenseLine>()
                .ForMember(d => d.Description, s => s.MapFrom(z => Convert.ToString( z.Memo)))
                .ForMember(d => d.GlAccount, s => s.MapFrom(z => z.AccountRef));

            // HasIneligibleTransactions holds the response's IsTaxIncluded; Sync.Bill to BillAdd
            // writes it back to the same field.
            Mapper.CreateMap<BillRet, Sync.Bill>()
                .ForMember(d => d.Vendor, s => s.MapFrom(z => z.VendorRef))
                .ForMember(d => d.DocumentDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.TotalAmount, s => s.MapFrom(z => z.AmountDue))
                .ForMember(d => d.BalanceDue, s => s.MapFrom(z => z.OpenAmount))
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TxnID))
                .ForMember(d => d.Description, s => s.MapFrom(z => z.Memo))
                .ForMember(d => d.Terms, s => s.MapFrom(z => z.TermsRef))
                .ForMember(d => d.HasIneligibleTransactions, s => s.MapFrom(z => z.IsTaxIncluded))
                .ForMember(d => d.InvoiceNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef))
                .ForMember(d => d.IsPaid, s => s.MapFrom(z => z.IsPaid))
                .ForMember(d => d.PurchaseOrderNumber, s => s.MapFrom(z => z.PONumber));

            // References written back to the package carry only the list id. FullName is ignored
            // so it is never filled from the model.
            Mapper.CreateMap<ARAccount, ARAccountRef>()
                .ForMember(d => d.FullName, s => s.Ignore());
            // The account name is ignored, so it is left as it was on the target.
            Mapper.CreateMap<ARAccountRef, ARAccount>()
                .ForMember(d => d.Name, s => s.Ignore())
                .ForMember(d => d.ListId, s => s.MapFrom(a => a.ListID));

            // A customer is referenced by its ClientReferenceId. FullName stays unset.
            Mapper.CreateMap<Sync.Customer, CustomerRef>()
                .ForMember(d => d.FullName,
                           s => s.Ignore())
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId));
            // A tax code is referenced by its ClientReferenceId. FullName stays unset.
            Mapper.CreateMap<TaxCode, SalesTaxCodeRef>()
                .ForMember(d => d.FullName, s => s.Ignore())
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId));

            // TaxRate is copied as given, and the line tax calculation divides it by 100.
            Mapper.CreateMap<ItemSalesTaxRet, TaxRate>()
                .ForMember(d=>d.ClientReferenceId, s=>s.MapFrom(z=>z.ListID))
                .ForMember(d=>d.Rate, s=>s.MapFrom(z=>z.TaxRate));    

            // A single rate and a group both map to the same ItemSalesTaxRef, using only
            // ClientReferenceId.
            Mapper.CreateMap<TaxRate, ItemSalesTaxRef>()
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId))
                .ForMember(d => d.FullName, s => s.Ignore());    

            Mapper.CreateMap<TaxGroup, ItemSalesTaxRef>()
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId))
                .ForMember(d => d.FullName, s => s.Ignore());   

            // Builds the line amount and line tax from quantity, unit price and the line's rate.
            // For example, Quantity 3 × UnitPrice 20.0 gives Amount 60, and a Rate of 8 gives
            // TaxAmount 60 × (8 / 100) = 4.8. Rate is divided as a double so a whole-number rate
            // is not truncated by integer division. The conditional reads TaxRate only when
            // IsTaxable is true, so a non-taxable line can have no TaxRate and still gets a
            // TaxAmount of 0.
            Mapper.CreateMap<InvoiceLineItem, InvoiceLineAdd>()
                .ForMember(d => d.Amount, s => s.MapFrom(z => ((double)z.Quantity)*z.UnitPrice))
                .ForMember(d => d.TaxAmount, s => s.MapFrom(z => z.IsTaxable? (((double)z.Quantity)*z.UnitPrice)*((double)z.TaxRate.Rate/100):0))
                .ForMember(d => d.IsTaxable, s => s.MapFrom(z => z.IsTaxable))
                .ForMember(d => d.SalesTaxCodeRef, s => s.MapFrom(z => z.TaxRate))
                .ForMember(d => d.Desc, s => s.MapFrom(z => z.Description))
                .ForMember(d => d.ItemRef, s => s.MapFrom(z => z.PackageItem));

            // ItemRef is mapped from the whole item record, so the item's own fields supply the
            // reference.
            Mapper.CreateMap<ItemInventoryRet, InvoiceLineAdd>()
                .ForMember(d => d.IsTaxable, s => s.MapFrom(z => z.IsTaxIncluded))
                .ForMember(d => d.SalesTaxCodeRef, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemRef, s => s.MapFrom(z => z));

            // ItemRef is mapped from the whole item record, as in the inventory item map.
            Mapper.CreateMap<ItemServiceRet, InvoiceLineAdd>()
                .ForMember(d => d.IsTaxable, s => s.MapFrom(z => z.IsTaxIncluded))
                .ForMember(d => d.SalesTaxCodeRef, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemRef, s => s.MapFrom(z => z));

            // ItemSalesTaxRef is filled from TaxCode through the TaxRate or TaxGroup maps to
            // ItemSalesTaxRef. Items come from LineItems through the InvoiceLineItem to
            // InvoiceLineAdd map.
            Mapper.CreateMap<Sync.Invoice, InvoiceAdd>()
                .ForMember(d => d.ARAccountRef, s => s.MapFrom(z=>z.ArAccount))
                .ForMember(d => d.CustomerRef, s => s.MapFrom(z => z.Customer))
                .ForMember(d => d.Items, s => s.MapFrom(z => z.LineItems))
                .ForMember(d => d.ShipAddress, s => s.MapFrom(z => z.ShipToAddress))
                .ForMember(d => d.BillAddress, s => s.MapFrom(z => z.BillTo))
                .ForMember(d => d.DueDate, s => s.MapFrom(z => z.DueDate))
                .ForMember(d => d.TxnDate, s => s.MapFrom(z => z.DocumentDate))
                .ForMember(d => d.RefNumber, s => s.MapFrom(z => z.InvoiceNumber))
                .ForMember(d => d.ItemSalesTaxRef, s => s.MapFrom(z => z.TaxCode))
                .ForMember(d => d.PONumber, s => s.MapFrom(z => z.PurchaseOrderNumber));
            // Lets a credit memo be built from an already mapped InvoiceAdd, so the invoice rules
            // above apply to both. Items go through the InvoiceLineAdd to CreditMemoLineAdd map
            // below, which is where each line amount changes sign.
            Mapper.CreateMap<InvoiceAdd, CreditMemoAdd>()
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
                .ForMember(d => d.DiscountLineAdd, s => s.MapFrom(z => z.DiscountLineAdd))
                .ForMember(d => d.SalesTaxLineAdd, s => s.MapFrom(z => z.SalesTaxLineAdd))
                .ForMember(d => d.ShippingLineAdd, s => s.MapFrom(z => z.ShippingLineAdd))
                .ForMember(d => d.defMacro, s => s.MapFrom(z => z.defMacro));

            // Turns an invoice line into a credit memo line field by field. Amount changes sign
            // here, so a 60 invoice line becomes -60 on the credit memo. Every other field,
            // including TaxAmount, is copied as it stands.
            Mapper.CreateMap<InvoiceLineAdd, CreditMemoLineAdd>()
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
                .ForMember(d => d.CreditCardTxnInfo, s => s.MapFrom(z => z.CreditCardTxnInfo))
                .ForMember(d => d.DataExt, s => s.MapFrom(z => z.DataExt))
                .ForMember(d => d.defMacro, s => s.MapFrom(z => z.defMacro));    

            // APAccountRef, TermsRef and SalesTaxCodeRef are filled through whatever maps exist
            // for their model types. IsTaxIncluded comes from HasIneligibleTransactions, mirroring
            // the read map for BillRet.
            Mapper.CreateMap<Sync.Bill, BillAdd>()
                .ForMember(d => d.APAccountRef, s => s.MapFrom(z=>z.ApAccount))
                .ForMember(d => d.TermsRef, s => s.MapFrom(z => z.Terms))
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.HasIneligibleTransactions))
                .ForMember(d => d.SalesTaxCodeRef, s => s.MapFrom(z => z.SalesTaxCode))
                .ForMember(d => d.TxnDate, s => s.MapFrom(z => z.DocumentDate))
                .ForMember(d => d.DueDate, s => s.MapFrom(z => z.DueDate))
                .ForMember(d => d.RefNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Description))
                .ForMember(d => d.ExpenseLineAdd, s => s.MapFrom(z => z.ExpenseLineAdd));

            // A vendor credit is read into the Bill model. TotalAmount is Subtotal +
            // SalesTaxTotal, so 50 + 4 gives 54. Description is ignored, so it keeps whatever
            // value the Bill already had.
            Mapper.CreateMap<VendorCreditRet, Sync.Bill>()
                .ForMember(d => d.Vendor, s => s.MapFrom(z => z.VendorRef))
                .ForMember(d => d.DocumentDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.TotalAmount, s => s.MapFrom(z => z.Subtotal+z.SalesTaxTotal))
                .ForMember(d => d.BalanceDue, s => s.MapFrom(z => z.OpenAmount))
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TxnID))
                .ForMember(d => d.Description, s => s.Ignore())
                .ForMember(d => d.Terms, s => s.MapFrom(z => z.TermsRef))
                .ForMember(d => d.HasIneligibleTransactions, s => s.MapFrom(z => z.IsTaxIncluded))
                .ForMember(d => d.InvoiceNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef))
                .ForMember(d => d.PurchaseOrderNumber, s => s.MapFrom(z => z.PONumber));

            // ItemElementName is set to the constant AppliedToTxnAdd because Item is a choice
            // member, and the XML serializer names the element from this value. It has to match
            // what Item holds, which is the remittances mapped through the Remittance to
            // AppliedToTxnAdd map.
            Mapper.CreateMap<Payment, BillPaymentCheckAdd>()
                .ForMember(d => d.PayeeEntityRef, s => s.MapFrom(z => z.Vendor))
                .ForMember(d => d.BankAccountRef, s => s.MapFrom(z => z.BankAccount))
                .ForMember(d => d.Item, s => s.MapFrom(z => z.Remittances))
                .ForMember(d => d.TxnDate, s => s.MapFrom(z => z.DocumentDate))
                .ForMember(d => d.ItemElementName, s => s.MapFrom(z => ItemChoiceType.AppliedToTxnAdd))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo));

            // PaymentTransactionId is sent as the RefNumber. The card account reference comes from
            // the payment's BankAccount.
            Mapper.CreateMap<Payment, BillPaymentCreditCardAdd>()
                .ForMember(d => d.PayeeEntityRef, s => s.MapFrom(z => z.Vendor))
                .ForMember(d => d.TxnDate, s => s.MapFrom(z => z.DocumentDate))
                .ForMember(d => d.CreditCardAccountRef, s => s.MapFrom(z => z.BankAccount))
                .ForMember(d => d.RefNumber, s => s.MapFrom(z => z.PaymentTransactionId))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo));

            // TxnID is taken from the bill's ClientReferenceId, which is the package TxnID stored
            // when the bill was read. A bill that was never read from the package has no usable id
            // here.
            Mapper.CreateMap<Remittance, AppliedToTxnAdd>()
                .ForMember(d => d.TxnID, s => s.MapFrom(z => z.Bill.ClientReferenceId))
                .ForMember(d => d.DiscountAmount, s => s.MapFrom(z => z.Discount))
                .ForMember(d => d.PaymentAmount, s => s.MapFrom(z => z.AmountToPay))
                .ForMember(d => d.SetCredit, s => s.MapFrom(z => z.AppliedCredit));

            // Reads a bill payment made by check. ClientReferenceId and PaymentTransactionId both
            // take TxnID, and EditSequence is kept in PaymentEditSequence for later modify
            // requests.
            Mapper.CreateMap<BillPaymentCheckRet, Payment>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TxnID))
                .ForMember(d => d.CheckNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.Remittances, s => s.MapFrom(z => z.AppliedToTxnRetArray))
                .ForMember(d => d.Amount, s => s.MapFrom(z => z.Amount))
                .ForMember(d => d.PaymentMethod, s => s.MapFrom(z => z.PaymentMethodRef))
                .ForMember(d => d.DocumentDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.PayeeAddress, s => s.MapFrom(z => z.PayeeEntityRefAddressBlock))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo))
                .ForMember(d => d.CheckDate, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.PaymentTransactionId, s => s.MapFrom(z => z.TxnID))
                .ForMember(d => d.PaymentEditSequence, s => s.MapFrom(z => z.EditSequence))
                .ForMember(d => d.PaymentType, s => s.MapFrom(z => z.Currency.FullName))
                .ForMember(d => d.IsPrinted, s => s.MapFrom(z => z.IsToBePrinted))
                .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef))
                .ForMember(d => d.Status, s => s.MapFrom(z => z.ExternalGUID))
                .ForMember(d => d.IsVoid, s => s.MapFrom(z => z.AppliedToTxnRetArray != null));

            // Reads a bill payment made by credit card, with the same field rules as the check
            // payment except that there is no payee address, IsPrinted or IsVoid.
            Mapper.CreateMap<BillPaymentCreditCardRet, Payment>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TxnID))
                .ForMember(d => d.CheckNumber, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.Remittances, s => s.MapFrom(z => z.AppliedToTxnRetArray))
                .ForMember(d => d.Amount, s => s.MapFrom(z => z.Amount))
                .ForMember(d => d.PaymentMethod, s => s.MapFrom(z => z.PaymentMethodRef))
                .ForMember(d => d.DocumentDate, s => s.MapFrom(z => z.TxnDate))
                .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo))
                .ForMember(d => d.CheckDate, s => s.MapFrom(z => z.RefNumber))
                .ForMember(d => d.PaymentTransactionId, s => s.MapFrom(z => z.TxnID))
                .ForMember(d => d.PaymentEditSequence, s => s.MapFrom(z => z.EditSequence))
                .ForMember(d => d.PaymentType, s => s.MapFrom(z => z.Currency.FullName))
                .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef))
                .ForMember(d => d.Status, s => s.MapFrom(z => z.ExternalGUID));

            // Reads a check into the Payment model using the same rules as a bill payment check.
            Mapper.CreateMap<CheckRet, Payment>()
               .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.TxnID))
               .ForMember(d => d.CheckNumber, s => s.MapFrom(z => z.RefNumber))
               .ForMember(d => d.Remittances, s => s.MapFrom(z => z.AppliedToTxnRetArray))
               .ForMember(d => d.Amount, s => s.MapFrom(z => z.Amount))
               .ForMember(d => d.PaymentMethod, s => s.MapFrom(z => z.PaymentMethodRef))
               .ForMember(d => d.DocumentDate, s => s.MapFrom(z => z.TxnDate))
               .ForMember(d => d.PayeeAddress, s => s.MapFrom(z => z.PayeeEntityRefAddressBlock))
               .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo))
               .ForMember(d => d.CheckDate, s => s.MapFrom(z => z.RefNumber))
               .ForMember(d => d.PaymentTransactionId, s => s.MapFrom(z => z.TxnID))
               .ForMember(d => d.PaymentEditSequence, s => s.MapFrom(z => z.EditSequence))
               .ForMember(d => d.PaymentType, s => s.MapFrom(z => z.Currency.FullName))
               .ForMember(d => d.IsPrinted, s => s.MapFrom(z => z.IsToBePrinted))
               .ForMember(d => d.Currency, s => s.MapFrom(z => z.CurrencyRef))
               .ForMember(d => d.Status, s => s.MapFrom(z => z.ExternalGUID))
               .ForMember(d => d.IsVoid, s => s.MapFrom(z => z.AppliedToTxnRetArray != null));

            // This map relies entirely on AutoMapper's matching by member name.
            Mapper.CreateMap<CustomerAdd, Contact>();
            // IsTaxIncluded and ItemType are both mapped from SalesTaxCodeRef and rely on
            // AutoMapper converting that reference to each member's type. The same pattern repeats
            // for the other item kinds below.
            Mapper.CreateMap<ItemNonInventoryRet, PackageItem>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListID))
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemType, s => s.MapFrom(z=>z.SalesTaxCodeRef));

            Mapper.CreateMap<ItemInventoryRet, PackageItem>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListID))
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemType, s => s.MapFrom(z => z.SalesTaxCodeRef));

            Mapper.CreateMap<ItemServiceRet, PackageItem>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListID))
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemType, s => s.MapFrom(z => z.SalesTaxCodeRef));

            Mapper.CreateMap<ItemOtherChargeRet, PackageItem>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListID))
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemType, s => s.MapFrom(z => z.SalesTaxCodeRef));

            Mapper.CreateMap<ItemInventoryAssemblyRet, PackageItem>()
                .ForMember(d => d.ClientReferenceId, s => s.MapFrom(z => z.ListID))
                .ForMember(d => d.IsTaxIncluded, s => s.MapFrom(z => z.SalesTaxCodeRef))
                .ForMember(d => d.ItemType, s => s.MapFrom(z => z.SalesTaxCodeRef));    
         
            // Only names, phone, email, contact and billing address are mapped explicitly. Other
            // members depend on matching by name.
            Mapper.CreateMap<Customer, CustomerAdd>()
                .ForMember(d => d.Name, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.CompanyName, s => s.MapFrom(z => z.CompanyName))
                .ForMember(d => d.Phone, s => s.MapFrom(z => z.Phone))
                .ForMember(d => d.Email, s => s.MapFrom(z => z.Email))
                .ForMember(d => d.FirstName, s => s.MapFrom(z => z.FirstName))
                .ForMember(d => d.LastName, s => s.MapFrom(z => z.LastName))
                .ForMember(d => d.BillAddress, s => s.MapFrom(z => z.BillingAddress))
                .ForMember(d => d.Contact, s => s.MapFrom(z => z.Contact));

            // BillableStatus is always Billable. Whether the serializer emits it depends on
            // BillableStatusSpecified, which follows the line's Billable flag. The GL account goes
            // out as the override account for the item.
            Mapper.CreateMap<ExpenseLine, ItemLineAdd>()
                .ForMember(d => d.ItemRef, s => s.MapFrom(z => z.PackageItem))
                .ForMember(d => d.Amount, s => s.MapFrom(z => z.Amount))
                .ForMember(d => d.Desc, s => s.MapFrom(z => z.Description))
                .ForMember(d => d.Quantity, s => s.MapFrom(z => z.Quantity))
                .ForMember(d => d.UnitOfMeasure, s => s.MapFrom(z => z.UnitOfMeasure))
                .ForMember(d => d.Cost, s => s.MapFrom(z => z.UnitCost))
                .ForMember(d => d.TaxAmount, s => s.MapFrom(z => z.TaxAmount))
                .ForMember(d => d.CustomerRef, s => s.MapFrom(z => z.Customer))
                .ForMember(d => d.ClassRef, s => s.MapFrom(z => z.PackageClass))
                .ForMember(d => d.SalesTaxCodeRef, s => s.MapFrom(z => z.TaxCode))
                .ForMember(d => d.BillableStatus, s => s.MapFrom(z => BillableStatus.Billable))
                .ForMember(d => d.BillableStatusSpecified, s => s.MapFrom(z => z.Billable))
                .ForMember(d => d.OverrideItemAccountRef, s => s.MapFrom(z => z.GlAccount))
                .ForMember(d => d.LinkToTxn, s => s.MapFrom(z => z.LinkToTxn));

            // An item reference carries both the list id and the name.
            Mapper.CreateMap<PackageItem, ItemRef>()
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.ClientReferenceId))
                .ForMember(d => d.FullName, s=> s.MapFrom(z => z.Name));

            // The package list id is stored as AccountingPackageId. The ClassRef map below writes
            // it back.
            Mapper.CreateMap<ClassRet, Sync.PackageClass>()
                .ForMember(d => d.Name, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.AccountingPackageId, s => s.MapFrom(z => z.ListID));

            // The class is written back by the AccountingPackageId it was read with.
            Mapper.CreateMap<Sync.PackageClass, ClassRef>()
                .ForMember(d => d.FullName, s => s.MapFrom(z => z.Name))
                .ForMember(d => d.ListId, s => s.MapFrom(z => z.AccountingPackageId));

            // RefNumber is filled from PaymentMethod, and TxnDate from AppliedDate.
            Mapper.CreateMap<PaymentReceipt, ReceivePaymentAdd>()
               .ForMember(d => d.CustomerRef,
                          s => s.MapFrom(z => z.Customer))
                          .ForMember(d => d.TxnDate,s => s.MapFrom(z => z.AppliedDate))
                          .ForMember(d => d.RefNumber, s => s.MapFrom(z => z.PaymentMethod))
                          .ForMember(d => d.TotalAmount, s => s.MapFrom(z => z.TotalAmount))
                          .ForMember(d => d.Memo, s => s.MapFrom(z => z.Memo))
                          .ForMember(d => d.ARAccountRef, s => s.MapFrom(z=> z.ArAccount));

            // CreditTxnID is the credit memo's ClientReferenceId, so the credit memo must already
            // carry its package id.
            Mapper.CreateMap<AppliedCredit, SetCredit>()
                .ForMember(d => d.CreditTxnID, s=>s.MapFrom(z=>z.CreditMemo.ClientReferenceId))
                .ForMember(d => d.AppliedAmount, s=>s.MapFrom(z=>z.Amount));
        }

    }
}
