/*
 * Registers the AutoMapper maps that carry data between the Sync domain types and the Vp data
 * models, resources and request types, in both directions. The constructor first runs
 * CreatePaymentRequestModelMap and then adds the vendor, bank account, contact, address, customer,
 * invoice, bill and line-item maps. Most maps rename members or choose a fallback inline. Tax
 * percentages, remittance filtering and ids, contact names and payment-method codes come from
 * private static helpers that the resolver lambdas call. Several resolvers reach into nested
 * objects such as Vendor.Contact or Customer.BillingAddress without null checks, so callers must
 * fill those before mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using System.Diagnostics.CodeAnalysis;
using Melvivex.Shadow.DataAccess.Vp.DataModel;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.DataAccess.Vp.Extensions;
using Address = Melvivex.Shadow.Domain.Sync.Address;
using Bill = Melvivex.Shadow.Domain.Sync.Bill;
using Customer = Melvivex.Shadow.Domain.Sync.Customer;
using OutboundInvoiceStatus = Melvivex.Shadow.Domain.Vp.DataModel.OutboundInvoiceStatus;
using BankAccount = Melvivex.Shadow.Domain.Sync.BankAccount;
using Payment = Melvivex.Shadow.Domain.Sync.Payment;
using PaymentData = Melvivex.Shadow.Domain.Vp.DataModel.PaymentData;
using Remittance = Melvivex.Shadow.Domain.Sync.Remittance;
using RemittanceItem = Melvivex.Shadow.Domain.Vp.DataModel.RemittanceItem;
using Vendor = Melvivex.Shadow.Domain.Sync.Vendor;
using PaymentReceiptResource = Melvivex.Api.PaymentReceiptResource;

namespace Melvivex.Shadow.DataAccess.Vp
{
    /// <summary>
    /// SuppressMessage applies only to the element it decorates, so the class, the constructor and
    /// CreatePaymentRequestModelMap each carry their own copy.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
    public class AutoMapperConfiguration: Profile
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        public AutoMapperConfiguration()
        {
            #region Sync.Payment

            // Payment request, post-payment, remittance and receivables maps are registered here
            // through a separate method, before the rest of this profile.
            CreatePaymentRequestModelMap();

            // Vendor and BankAccount are not set by this map, so the code that maps a PaymentData
            // must fill them afterwards. PaymentMethod and IsVoid are not copied members; they
            // come from PaymentMethodDisplayName() and IsVoid(), called on the source.
            CreateMap<PaymentData, Payment>()
                .ForMember(d => d.ClientReferenceId, o => o.MapFrom(x => x.ClientReferenceId))
                .ForMember(d => d.Vendor, o => o.Ignore())
                .ForMember(d => d.BankAccount, o => o.Ignore())
                .ForMember(d => d.Status, o => o.MapFrom(x => x.Status))
                .ForMember(d => d.DocumentDate, o => o.MapFrom(x => x.SentDate))         /* Dummy data, does not exist on source object of VPC.  Should be omit once VPC is capable of providing this info. */
                .ForMember(d => d.CheckDate, o => o.MapFrom(x => x.SentDate))            /* Dummy data, does not exist on source object of VPC.  Should be omit once VPC is capable of providing this info. */
                .ForMember(d => d.PaymentMethod, o => o.MapFrom(x => x.PaymentMethodDisplayName()))
                .ForMember(d => d.IsVoid, o => o.MapFrom(x => x.IsVoid())); /* Dummy data, does not exist on source object of VPC.  Should be omit once VPC is capable of providing this info. */
            #endregion Sync.Payment

            #region Sync.Remittance
            // Only AppliedAmount is named here, from AmountApplied. Every other Remittance member
            // is filled by AutoMapper's same-name convention, so renaming a member on either side
            // silently leaves it unmapped.
            CreateMap<RemittanceItem, Remittance>() // Just outright avoid bloviating out the mapping. 
                .ForMember(d => d.AppliedAmount, o => o.MapFrom(x => x.AmountApplied));
            #endregion

            #region Sync.Vendor
            // The source Name fills both Name and CompanyName, so a vendor mapped here and later
            // mapped back by the reverse map below keeps the same name. Contact and Address are
            // converted through the plain Contact and Address maps registered further down.
            CreateMap<Melvivex.Shadow.Domain.Vp.DataModel.Vendor, Vendor>()
            .ForMember(d => d.Id, o => o.MapFrom(r => r.Id))
            .ForMember(d => d.Name, o => o.MapFrom(r => r.Name))
            .ForMember(d => d.CompanyName, o => o.MapFrom(r => r.Name))
            .ForMember(d => d.Contact, o => o.MapFrom(r => r.Contact))
            .ForMember(d => d.BillingAddress, o => o.MapFrom(r => r.Address))
            .ForMember(d => d.Phone, o => o.MapFrom(r => r.Phone))
            .ForMember(d => d.ClientReferenceId, o => o.MapFrom(r => r.ClientReferenceId));

            // Name prefers CompanyName and falls back to Name when CompanyName is null or empty.
            // For example, CompanyName "" and Name "Ann" give "Ann", while CompanyName "Acme"
            // gives "Acme" whatever Name holds.
            CreateMap<Vendor, Melvivex.Shadow.Domain.Vp.DataModel.Vendor>()
                .ForMember(d => d.Name, o => o.MapFrom((c, dest) => string.IsNullOrEmpty(c.CompanyName) ? c.Name : c.CompanyName))
                .ForMember(d => d.Address, o => o.MapFrom(c => c.BillingAddress));
            #endregion Sync.Vendor

            #region Sync.BankAccount
            // The account's Name becomes DisplayName. Id, ClientReferenceId and the signature
            // count are copied as they are.
            CreateMap<PaymentAccountData, BankAccount>()
                .ForMember(d => d.Id, o => o.MapFrom(i => i.Id))
                .ForMember(d => d.ClientReferenceId, o => o.MapFrom(i => i.ClientReferenceId))
                .ForMember(d => d.DisplayName, o => o.MapFrom(i => i.Name))
                .ForMember(d => d.NumberRequiredSignatures, o => o.MapFrom(i => i.NumberRequiredSignatures));
            #endregion

            #region Sync.Invoice

            // Invoice statuses turn into strings by their enum member name.
            CreateMap<OutboundInvoiceStatus, string>().ConvertUsing(src => src.ToString());
            #endregion Sync.Invoice

            #region Sync.Contact, Sync.Address, Domain.Vp.DataModel.Contact, Domain.Vp.DataModel.Address

            // These four maps are pure convention, matching members by name. The vendor maps above
            // use them to convert nested Contact and Address values in each direction.
            CreateMap<Melvivex.Shadow.Domain.Vp.DataModel.Contact, Melvivex.Shadow.Domain.Sync.Contact>();
            CreateMap<Melvivex.Shadow.Domain.Vp.DataModel.Address, Melvivex.Shadow.Domain.Sync.Address>();
            CreateMap<Melvivex.Shadow.Domain.Sync.Contact, Melvivex.Shadow.Domain.Vp.DataModel.Contact>();
            CreateMap<Melvivex.Shadow.Domain.Sync.Address, Melvivex.Shadow.Domain.Vp.DataModel.Address>();

            #endregion
            #region Sync.ExpenseLine

            // GlAccount is ignored and must be set after mapping. ItemNumber takes the customer's
            // item number when it is non-empty and otherwise the vendor's. For example,
            // CustomerItemNumber "" and VendorItemNumber "V-7" give "V-7".
            CreateMap<InvoiceLineItemModel, ExpenseLine>()
                .ForMember(d => d.GlAccount, o => o.Ignore())
                .ForMember(d => d.Amount, o => o.MapFrom(r => r.TotalAmount))
                .ForMember(d => d.Description, o => o.MapFrom(r => r.Description))
                .ForMember(d => d.Quantity, o => o.MapFrom(r => r.Quantity))
                .ForMember(d => d.UnitCost, o => o.MapFrom(r => r.UnitPrice))
                .ForMember(d => d.ItemNumber, o => o.MapFrom((r, dest) => !string.IsNullOrEmpty(r.CustomerItemNumber) ? r.CustomerItemNumber : r.VendorItemNumber));
            #endregion Sync.ExpenseLine

            #region Domain.Vp.DataModel.Shared -> Map
            // A pure convention map, so every ContactModel member must match a Contact member by
            // name to be filled.
            CreateMap<Melvivex.Shadow.Domain.Vp.DataModel.Contact, Melvivex.Shadow.DataAccess.Vp.DataModel.ContactModel>();
            #endregion Domain.Vp.DataModel.Shared -> Map

            #region Sync.Customer -> MelvivexCustomer
            // Name uses the same CompanyName-then-Name fallback as the vendor map. Address is
            // taken from BillingAddress.
            CreateMap<Customer, MelvivexCustomer>()
                .ForMember(d => d.Name, o => o.MapFrom((c, dest) => string.IsNullOrEmpty(c.CompanyName) ? c.Name : c.CompanyName))
                .ForMember(d => d.Address, o => o.MapFrom(c => c.BillingAddress))
                .ForMember(d => d.Contact, o => o.MapFrom(c => c.Contact));
            #endregion Sync.Customer -> MelvivexCustomer

            #region MelvivexCustomer -> CompanyModel, NetworkAddressBookModel
            // Each address member is guarded on its own, so a customer with no Address gives a
            // CompanyModel whose address fields are all null instead of a throw. Country is never
            // set by this map, and Relationship is always Customer.
            CreateMap<MelvivexCustomer, CompanyModel>()
                .ForMember(d => d.AddressBookId, o => o.MapFrom(r => r.Id))
                .ForMember(d => d.Name, o => o.MapFrom(r => r.Name))
                .ForMember(d => d.Address1, o => o.MapFrom((r, dest) => r.Address != null ? r.Address.Line1 : null))
                .ForMember(d => d.Address2, o => o.MapFrom((r, dest) => r.Address != null ? r.Address.Line2 : null))
                .ForMember(d => d.Address3, o => o.MapFrom((r, dest) => r.Address != null ? r.Address.Line3 : null))
                .ForMember(d => d.Address4, o => o.MapFrom((r, dest) => r.Address != null ? r.Address.Line4 : null))
                .ForMember(d => d.City, o => o.MapFrom((r, dest) => r.Address != null ? r.Address.City : null))
                .ForMember(d => d.State, o => o.MapFrom((r, dest) => r.Address != null ? r.Address.StateProvince : null))
                .ForMember(d => d.Country, o => o.Ignore())
                .ForMember(d => d.PostalCode, o => o.MapFrom((r, dest) => r.Address != null ? r.Address.PostalCode : null))
                .ForMember(d => d.Phone, o => o.MapFrom(r => r.Phone))
                .ForMember(d => d.Relationship, o => o.MapFrom(r => AddressBookRelationship.Customer));

            // Company is built from the whole customer through the CompanyModel map above. The
            // condition skips every member whose source value is null, so when mapping onto an
            // existing model, the values it already holds are kept for any member the customer
            // leaves null.
            CreateMap<MelvivexCustomer, NetworkAddressBookModel>()
                .ForMember(d => d.AddressBookId, o => o.MapFrom(r => r.Id))
                .ForMember(d => d.Company, o => o.MapFrom(r => r))
                .ForMember(d => d.ClientReferenceId, o => o.MapFrom(r => r.ClientReferenceId))
                .ForAllMembers(d => d.Condition((source, destination, member) => member != null));
            #endregion MelvivexCustomer -> CompanyModel, NetworkAddressBookModel

            #region InvoiceResource, InvoiceModel -> Sync.Bill
            // MelvivexStatuses is always a one-element array. A null Status gives an array holding
            // a single null, not an empty array. A missing InvoiceDate falls back to DateTime.Now,
            // which is local time when the map runs. AfterMap writes into destination.Vendor, so
            // Vendor must be non-null once member mapping is done, or this throws.
            CreateMap<InvoiceResource, Bill>()
                .ForMember(b => b.MelvivexStatuses, o => o.MapFrom((i, dest) => new[] { i.Status != null ? i.Status.FlaggedValue.ToString() : null }))
                .ForMember(b => b.BalanceDue, o => o.MapFrom(r => r.Balance))
                .ForMember(b => b.TotalAmount, o => o.MapFrom(r => r.InvoiceAmount))
                .ForMember(b => b.DocumentDate, o => o.MapFrom(i => i.InvoiceDate.HasValue ? i.InvoiceDate.Value : DateTime.Now))
                .AfterMap((source, destination) => destination.Vendor.Id = source.AddressBookId);

            // ExpenseLines come from Details.LineItems through the InvoiceLineItemModel to
            // ExpenseLine map, so every expense line arrives without a GlAccount. MelvivexStatuses
            // is ignored, and the AfterMap has the same non-null Vendor requirement as the
            // InvoiceResource map.
            CreateMap<InvoiceModel, Bill>()
                .ForMember(b => b.DocumentDate, o => o.MapFrom(i => i.InvoiceDate))
                .ForMember(b => b.InvoiceNumber, o => o.MapFrom(i => i.InvoiceNumber))
                .ForMember(b => b.Id, o => o.MapFrom(i => i.InvoiceId))
                .ForMember(b => b.BalanceDue, o => o.MapFrom(r => r.Balance))
                .ForMember(b => b.DueDate, o => o.MapFrom(i => i.DueDate))
                .ForMember(b => b.ExpenseLines, o => o.MapFrom(i => i.Details.LineItems))
                .ForMember(b => b.Terms, o => o.MapFrom(i => i.Terms))
                .ForMember(b => b.TotalAmount, o => o.MapFrom(i => i.TotalAmount))
                .ForMember(b => b.MelvivexStatuses, o => o.Ignore())
                .AfterMap((source, destination) => destination.Vendor.Id = source.AddressBookId);
            #endregion InvoiceResource, InvoiceModel -> Sync.Bill

            #region Domain.Vp.DataModel.InvoiceLineItemModel -> InvoiceLineItem
            // A line counts as taxable when it has a nonzero tax amount of either sign, or a tax
            // percentage above zero. For example, TaxAmount null with TaxPercentage 0.0825 gives
            // true, TaxAmount -1.00 gives true, and TaxAmount null with TaxPercentage -0.05 gives
            // false.
            CreateMap<InvoiceLineItemModel, Melvivex.Shadow.Domain.Sync.InvoiceLineItem>()
                .ForMember(d => d.IsTaxable, o => o.MapFrom((r, dest) => ((r.TaxAmount.HasValue ? r.TaxAmount.Value != 0.00M : false) || (r.TaxPercentage.HasValue ? r.TaxPercentage.Value > 0.00M : false))));
            #endregion Domain.Vp.DataModel.InvoiceLineItemModel -> InvoiceLineItem

            // Customer is built fresh with only Id and Name, so no contact, phone or address
            // reaches the invoice from here. Memo falls back to an empty string when Details is
            // null. TaxPercentage is reduced from the line items by GetTaxPercentage.
            CreateMap<Melvivex.Shadow.Domain.Vp.DataModel.InvoiceModel, Melvivex.Shadow.Domain.Sync.Invoice>()
                .ForMember(d => d.DocumentDate, o => o.MapFrom(i => i.InvoiceDate))
                .ForMember(d => d.Customer, o => o.MapFrom((r, dest) => new Customer { Id = r.AddressBookId, Name = r.AddressBookCompanyName }))
                .ForMember(d => d.BillToAddress, o => o.MapFrom((r, dest) =>
                {
                    // Returns null when details or the bill-to address are missing, so a partial
                    // invoice does not fail the whole map.
                    if (r.Details == null || r.Details.BillToAddress == null) {return null;}
                    // The bill-to lines shift down by one so the company name fits in Line1.
                    // Source Line1 and Line2 move to Line2 and Line3, and source Line3 and Line4
                    // share Line4, joined by a space. For example, "Suite 5" and null give "Suite
                    // 5 " with a trailing space, and two nulls give a single space.
                    return new Address
                    {
                        City = r.Details.BillToAddress.City,
                        PostalCode = r.Details.BillToAddress.PostalCode,
                        StateProvince = r.Details.BillToAddress.StateProvince,
                        Line1 = r.Details.BillToAddress.CompanyName,
                        Line2 = r.Details.BillToAddress.Line1,
                        Line3 = r.Details.BillToAddress.Line2,
                        Line4 = string.Format("{0} {1}", r.Details.BillToAddress.Line3, r.Details.BillToAddress.Line4)
                    };
                }))
                .ForMember(d => d.Id, o => o.MapFrom(i => i.InvoiceId))
                .ForMember(d => d.BalanceRemaining, o => o.MapFrom(r => r.Balance))
                .ForMember(d => d.AppliedAmount, o => o.MapFrom(i => i.PaidAmount))
                .ForMember(d => d.Memo, o => o.MapFrom((r, dest) => r.Details != null ? r.Details.Notes : string.Empty))
                .ForMember(d => d.TaxPercentage, o => o.MapFrom((r, dest) => GetTaxPercentage(r)))
                .ForMember(d => d.TotalAmount, o => o.MapFrom((r, dest) => r.TotalAmount))
                .ForMember(d => d.LineItems, o => o.MapFrom(i => i.Details.LineItems));


            // A pure convention map from the payment destination address to the Sync address.
            CreateMap<PaymentDestinationAddress, Address>();

            #region Sync.Bill -> SyncBillRequest
            // Balance is filled from TotalAmount, not from BalanceDue. EmailAddress reads
            // Vendor.Contact.Email, and Notes come from Description.
            CreateMap<Bill, SyncBillRequest>()
                .ForMember(d => d.AddressBookId, o => o.MapFrom(r => r.Vendor.Id))
                .ForMember(d => d.Balance, o => o.MapFrom(r => r.TotalAmount))
                .ForMember(d => d.InvoiceStatus, o => o.MapFrom(r => "Finalized")) // vpx always map this to finalized which will be a temp status until vendor send it. 
                .ForMember(d => d.EmailAddress, o => o.MapFrom(r => r.Vendor.Contact.Email))
                .ForMember(d => d.InvoiceDate, o => o.MapFrom(r => r.DocumentDate))
                .ForMember(d => d.Notes, o => o.MapFrom(r => r.Description));
            #endregion Sync.Bill -> SyncBillRequest

            #region PaymentReceiptResource -> PaymentReceiptHeader
            // The receipt's ReferenceNumber becomes CheckNumber, and every other header member is
            // matched by name.
            CreateMap<PaymentReceiptResource, PaymentReceiptHeader>()
                .ForMember(b => b.CheckNumber, o => o.MapFrom(i => i.ReferenceNumber));
            #endregion PaymentReceiptResource -> PaymentReceiptHeader

            #region Sync.InvoiceLineItem -> SyncInvoiceLineItemRequest

            // LineNumber and SortOrder are left unset, and every other member is matched by name.
            CreateMap<Melvivex.Shadow.Domain.Sync.InvoiceLineItem, SyncInvoiceLineItemRequest>()
                .ForMember(d => d.LineNumber, o => o.Ignore())
                .ForMember(d => d.SortOrder, o => o.Ignore());
            #endregion Sync.InvoiceLineItem -> SyncInvoiceLineItemRequest

            #region Sync.Invoice -> SyncInvoiceRequest

            // InvoiceStatus is always UnPublished, and Balance is taken from TotalAmount.
            // BillToAddress is built from Customer.BillingAddress and Customer.Contact with no
            // null check. Customer, its BillingAddress and its Contact must therefore all be set,
            // or mapping throws. EmailAddress needs Customer.Contact as well.
            CreateMap<Melvivex.Shadow.Domain.Sync.Invoice, SyncInvoiceRequest>()
                .ForMember(d => d.AddressBookId, o => o.MapFrom((r, dest) => r.Customer.Id))
                .ForMember(d => d.InvoiceDate, o => o.MapFrom(r => r.DocumentDate))
                .ForMember(d => d.Balance, o => o.MapFrom(r => r.TotalAmount))
                .ForMember(d => d.Notes, o => o.MapFrom(r => r.Memo))
                .ForMember(d => d.InvoiceStatus, o => o.MapFrom(r => OutboundInvoiceStatus.UnPublished))
                .ForMember(d => d.SubTotal, o => o.MapFrom(r => r.Subtotal))
                .ForMember(d => d.ShipToAddress, o => o.MapFrom((r, dest) => 
                { 
                    // A missing ship-to address yields null. The contact name and phone still come
                    // from Customer, so Customer and its Contact must be set whenever an address
                    // is present.
                    if (r.ShipToAddress == null) {return null;}
                    // Only the street, city, state and postal fields come from ShipToAddress.
                    // Contact name and phone belong to the customer, so ship-to and bill-to carry
                    // the same contact.
                    return new SyncInvoiceAddressRequest
                    {
                        City = r.ShipToAddress.City,
                        ContactName = JoinContactName(r.Customer.Contact.FirstName, r.Customer.Contact.LastName),
                        Line1 = r.ShipToAddress.Line1,
                        Line2 = r.ShipToAddress.Line2,
                        Line3 = r.ShipToAddress.Line3,
                        Line4 = r.ShipToAddress.Line4,
                        PhoneNumber = r.Customer.Phone,
                        StateProvince = r.ShipToAddress.StateProvince,
                        PostalCode = r.ShipToAddress.PostalCode
                    };
                }))
                .ForMember(d => d.BillToAddress, o => o.MapFrom((r, dest) =>
                new SyncInvoiceAddressRequest
                {
                    City = r.Customer.BillingAddress.City,
                    ContactName = JoinContactName(r.Customer.Contact.FirstName, r.Customer.Contact.LastName),
                    Line1 = r.Customer.BillingAddress.Line1,
                    Line2 = r.Customer.BillingAddress.Line2,
                    Line3 = r.Customer.BillingAddress.Line3,
                    Line4 = r.Customer.BillingAddress.Line4,
                    PhoneNumber = r.Customer.Phone,
                    StateProvince = r.Customer.BillingAddress.StateProvince,
                    PostalCode = r.Customer.BillingAddress.PostalCode
                }))
                .ForMember(d => d.EmailAddress, o => o.MapFrom(r => r.Customer.Contact.Email));
            #endregion Sync.Invoice -> SyncInvoiceRequest
        }

        

        /// <summary>
        /// Reduces the line items' tax rates to one invoice-level percentage. The line rate is a
        /// fraction, scaled by 100 and rounded to two places, so 0.0825 gives 8.25. A result of 0
        /// stands for no tax, no line items, or conflicting rates, so callers cannot tell these
        /// cases apart.
        /// </summary>
        private static decimal GetTaxPercentage(InvoiceModel model)
        {
            // A null model or missing details yields 0 rather than throwing, because the invoice
            // map calls this for every invoice.
            if (model == null || model.Details == null)
            {
                return 0.00M;
            }

            // An empty or null line list also yields 0, and this check keeps the query below from
            // running on null.
            if(model.Details.LineItems == null || !model.Details.LineItems.Any())
            {
                // Lines whose rate is zero or null are then filtered out, so an invoice can pass
                // this check and still end with no rates to compare.
                return 0.00M;
            }

            //note: we need to round because percentage is not 100% accurate
            decimal[] percentages = model.Details.LineItems.Where(i => i.TaxPercentage.GetValueOrDefault() != 0.0M)
                .Select(i => Math.Round((i.TaxPercentage.GetValueOrDefault() * 100), 2))
                .Distinct() //note: send percentage that has distinct values only.
                .ToArray();

            // After Distinct, more than one value means the lines disagree, for example 8.25 and
            // 5.00, and the result is 0. With exactly one value that value is returned. With none,
            // because every line had a zero or null rate, SingleOrDefault gives 0.
            return percentages.Count() > 1
                ? 0.00M //note: 0 decimal value means error. We do not support different tax percentages for now.
                : percentages.SingleOrDefault();
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        private void CreatePaymentRequestModelMap()
        {
            // PaymentId is left unset. PaymentDate comes from CheckDate, and PaymentMethodType is
            // always MelvivexAch, whatever the payment's own method is. The nested AddressBook
            // carries only the vendor's email, so Vendor.Contact must be set, and
            // ShouldUpdateAddressBook is always false.
            CreateMap<Payment, PaymentRequestModel>()
                .ForMember(d => d.PaymentId, o => o.Ignore())
                .ForMember(d => d.ClientReferenceId, o => o.MapFrom(r => r.ClientReferenceId))
                .ForMember(d => d.AddressBookId, o => o.MapFrom(r => r.Vendor.Id))
                .ForMember(d => d.PaymentAccountId, o => o.MapFrom(r => r.BankAccount.Id))
                .ForMember(d => d.Amount, o => o.MapFrom(r => r.Amount))
                .ForMember(d => d.PaymentDate, o => o.MapFrom(r => r.CheckDate))
                .ForMember(d => d.PaymentMethodType, o => o.MapFrom(r => PaymentMethodTypeDto.MelvivexAch))
                .ForMember(d => d.Memo, o => o.MapFrom(r => r.Memo))
                .ForMember(d => d.MailingAddress, o => o.MapFrom(r => r.PayeeAddress))
                .ForMember(d => d.InvoiceRemittances, o => o.MapFrom(r => r.Remittances))
                .ForMember(d => d.AddressBook, o => o.MapFrom((r, dest) => new NetworkAddressBook
                {
                    Contact = new NetworkContact()
                    {
                        Email = r.Vendor.Contact.Email
                    }
                }))
                .ForMember(d => d.ShouldUpdateAddressBook, o => o.MapFrom(r => false))
                .ForMember(d => d.ClientReferenceId, o => o.MapFrom(r => r.PaymentTransactionId));


            // PayToTheOrderOf prefers the vendor's own value and falls back to DisplayName when it
            // is null or empty. Address and Remittance go through the static Mapper instead of
            // this mapping's context, so the address and remittance maps below must also be loaded
            // in the static configuration for these members to resolve.
            CreateMap<Payment, PostPaymentResource>()
                .ForMember(d => d.ClientReferenceId, o => o.MapFrom(r => r.ClientReferenceId))
                .ForMember(d => d.AddressBookId, o => o.MapFrom(r => r.Vendor.Id))
                .ForMember(d => d.PaymentAccountId, o => o.MapFrom(r => r.BankAccount.Id))
                .ForMember(d => d.ReferenceNumber, o => o.MapFrom(r => r.CheckNumber))
                .ForMember(d => d.PaymentDate, o => o.MapFrom(r => r.CheckDate))
                .ForMember(d => d.PayToTheOrderOf, o => o.MapFrom((r, dest) => string.IsNullOrEmpty(r.Vendor.PayToTheOrderOf) ? r.Vendor.DisplayName : r.Vendor.PayToTheOrderOf))
                .ForMember(d => d.Address, o => o.MapFrom((r, dest) => Mapper.Map<PostPaymentResourceAddress>(r.PayeeAddress)))
                .ForMember(d => d.Amount, o => o.MapFrom(r => r.Amount))
                .ForMember(d => d.Memo, o => o.MapFrom(r => r.Memo))
                .ForMember(d => d.EmailAddress, o => o.MapFrom(r => r.Vendor.Contact.Email))
                .ForMember(d => d.Remittance, o => o.MapFrom((r, dest) => Mapper.Map<PostPaymentResourceRemittance[]>(r.Remittances)));

            // StateProvince becomes State. Country has no explicit mapping here.
            CreateMap<Address, PostPaymentResourceAddress>()
                .ForMember(d => d.Line1, o => o.MapFrom(r => r.Line1))
                .ForMember(d => d.Line2, o => o.MapFrom(r => r.Line2))
                .ForMember(d => d.Line3, o => o.MapFrom(r => r.Line3))
                .ForMember(d => d.Line4, o => o.MapFrom(r => r.Line4))
                .ForMember(d => d.City, o => o.MapFrom(r => r.City))
                .ForMember(d => d.State, o => o.MapFrom(r => r.StateProvince))
                .ForMember(d => d.PostalCode, o => o.MapFrom(r => r.PostalCode));

            // An Id equal to Guid.Empty is sent as a null BillId, so a remittance not linked to a
            // bill carries no bill id. PaidAmount comes from AmountPaid, GrossAmount from
            // AppliedAmount, and DiscountAmount from Discount. Memo is left unset.
            CreateMap<Remittance, PostPaymentResourceRemittance>()
                .ForMember(d => d.BillId, o => o.MapFrom((r, dest) => r.Id == default(Guid) ? (Guid?) null : r.Id))
                .ForMember(d => d.InvoiceNumber, o => o.MapFrom(r => r.InvoiceNumber))
                .ForMember(d => d.InvoiceDate, o => o.MapFrom(r => r.InvoiceDate))
                .ForMember(d => d.PaidAmount, o => o.MapFrom(r => r.AmountPaid))
                .ForMember(d => d.GrossAmount, o => o.MapFrom(r => r.AppliedAmount))
                .ForMember(d => d.DiscountAmount, o => o.MapFrom(r => r.Discount))
                .ForMember(d => d.Memo, o => o.Ignore());

            #region Sync.BillingAddress -> MailingAddressModel

            // Line1 to Line4 become Address1 to Address4, and StateProvince becomes State. Unlike
            // the PostPaymentResourceAddress map, Country is copied here.
            CreateMap<Melvivex.Shadow.Domain.Sync.Address, MailingAddressModel>()
                .ForMember(d => d.Address1, o => o.MapFrom(r => r.Line1))
                .ForMember(d => d.Address2, o => o.MapFrom(r => r.Line2))
                .ForMember(d => d.Address3, o => o.MapFrom(r => r.Line3))
                .ForMember(d => d.Address4, o => o.MapFrom(r => r.Line4))
                .ForMember(d => d.City, o => o.MapFrom(r => r.City))
                .ForMember(d => d.Country, o => o.MapFrom(r => r.Country))
                .ForMember(d => d.PostalCode, o => o.MapFrom(r => r.PostalCode))
                .ForMember(d => d.State, o => o.MapFrom(r => r.StateProvince));

            #endregion Sync.BillingAddress -> MailingAddressModel

            // AmountApplied comes from AppliedAmount and GrossAmount from AmountPaid. IsVpx is
            // always false.
            CreateMap<Melvivex.Shadow.Domain.Sync.Remittance, PaymentInvoiceReferenceModel>()
                .ForMember(d => d.ClientReferenceId, o => o.MapFrom(r => r.ClientReferenceId))
                .ForMember(d => d.AmountApplied, o => o.MapFrom(r => r.AppliedAmount))
                .ForMember(d => d.GrossAmount, o => o.MapFrom(r => r.AmountPaid))
                .ForMember(d => d.Discount, o => o.MapFrom(r => r.Discount))
                .ForMember(d => d.Id, o => o.MapFrom(r => r.Id))
                .ForMember(d => d.InvoiceDate, o => o.MapFrom(r => r.InvoiceDate))
                .ForMember(d => d.InvoiceNumber, o => o.MapFrom(r => r.InvoiceNumber))
                .ForMember(d => d.IsVpx, o => o.MapFrom(r => false));

            #region Payment Receipt -> Receivables Payment Model

            // Only remittances kept by RemittanceAppliesInvoiceOrCreditMemo are sent.
            // ShowInUnappliedPayments instead compares Amount with the sum over every remittance,
            // filtered or not. For example, Amount 100 with applied amounts 60 and 30 gives 90, so
            // the payment shows as unapplied. Both PaymentDate and ReceivedDate take DocumentDate.
            // A null PaymentMethod throws in MapPaymentMethodTypeDto.
            CreateMap<PaymentReceipt, ReceivablesPaymentModel>()
                .ForMember(d => d.AddressBookId, o => o.MapFrom(r => r.Customer.Id))
                .ForMember(d => d.Amount, o => o.MapFrom(r => r.Amount))
                .ForMember(d => d.InvoiceRemittances, o => o.MapFrom((r, dest) => Mapper.Map<PaymentReceiptInvoiceReferenceModel[]>(RemittanceAppliesInvoiceOrCreditMemo(r))))
                .ForMember(d => d.PaymentDate, o => o.MapFrom(r => r.DocumentDate))
                .ForMember(d => d.PaymentMethodType, o => o.MapFrom((r, dest) => MapPaymentMethodTypeDto(r.PaymentMethod)))
                .ForMember(d => d.ReceivedDate, o => o.MapFrom(r => r.DocumentDate))
                .ForMember(d => d.ReferenceNumber, o => o.MapFrom(r => r.ReferenceNumber))
                .ForMember(d => d.ShowInUnappliedPayments, o => o.MapFrom((r, dest) => r.Amount > r.Remittance.Sum(x => x.AppliedAmount)));

            // AmountApplied and GrossAmount both take AppliedAmount, so the gross amount never
            // includes the discount. Id comes from ResolveRemittanceId, which reads the Invoice
            // reference for invoices and credit memos.
            CreateMap<PaymentReceiptRemittance, PaymentReceiptInvoiceReferenceModel>()
                .ForMember(d => d.AmountApplied, o => o.MapFrom(r => r.AppliedAmount))
                .ForMember(d => d.GrossAmount, o => o.MapFrom(r => r.AppliedAmount))
                .ForMember(d => d.Discount, o => o.MapFrom(r => r.Discount))
                .ForMember(d => d.IsVpx, o => o.MapFrom(r => false))
                .ForMember(d => d.Id, o => o.MapFrom((r, dest) => ResolveRemittanceId(r)))
                .ForMember(d => d.InvoiceNumber, o => o.MapFrom(r => r.InvoiceNumber))
                .ForMember(d => d.InvoiceDate, o => o.MapFrom(r => r.InvoiceDate));

            #endregion Payment Receipt -> Receivables Payment Model

            #region Payment -> Payables Payment Model

            // Every remittance is sent unfiltered, through the Sync.Remittance map above and the
            // static Mapper. ShowInUnappliedPayments is always false, and ReferenceNumber carries
            // the check number.
            CreateMap<Payment, PayablesPaymentModel>()
                .ForMember(d => d.AddressBookId, o => o.MapFrom(r => r.Vendor.Id))
                .ForMember(d => d.Amount, o => o.MapFrom(r => r.Amount))
                .ForMember(d => d.InvoiceRemittances, o => o.MapFrom((r, dest) => Mapper.Map<PaymentInvoiceReferenceModel[]>(r.Remittances)))
                .ForMember(d => d.PaymentDate, o => o.MapFrom(r => r.DocumentDate))
                .ForMember(d => d.PaymentMethodType, o => o.MapFrom((r, dest) => MapPaymentMethodTypeDto(r.PaymentMethod)))
                .ForMember(d => d.ReceivedDate, o => o.MapFrom(r => r.DocumentDate))
                .ForMember(d => d.ReferenceNumber, o => o.MapFrom(r => r.CheckNumber))
                .ForMember(d => d.ShowInUnappliedPayments, o => o.MapFrom(r => false));

            #endregion Payment -> Payables Payment Model
        }

        /// <summary>
        /// Keeps only remittances that move the balance in the expected direction: invoices with a
        /// positive applied amount and credit memos with a negative one. Zero amounts and every
        /// other remittance type are dropped, so they never reach the receivables payment request.
        /// </summary>
        private static IEnumerable<PaymentReceiptRemittance> RemittanceAppliesInvoiceOrCreditMemo(PaymentReceipt r)
        {
            // For example, an invoice applying 50 is kept and one applying 0 is dropped. A credit
            // memo applying -20 is kept and one applying 20 is dropped. A null Remittance
            // collection throws here.
            return r.Remittance.Where(x => ((x.RemittanceType == RemittanceType.Invoice) && (x.AppliedAmount > 0.00M)) || ((x.RemittanceType == RemittanceType.CreditMemo) && (x.AppliedAmount < 0.00M)));
        }

        /// <summary>
        /// string.Join treats a null part as empty, so ("Ann", null) gives "Ann " and trims to
        /// "Ann". If both parts are null or blank, the result is an empty string, never null.
        /// </summary>
        private static string JoinContactName(string firstName, string lastName)
        {
            // string.Join always inserts the separator, so two null names give a single space,
            // which the whitespace check below turns into an empty string.
            var maybeName = string.Join(" ", firstName, lastName);
            return string.IsNullOrWhiteSpace(maybeName) ? string.Empty : maybeName.Trim();
        }

        /// <summary>
        /// Invoices and credit memos both take their id from the Invoice reference, so that
        /// reference must be set for those types. Every other type maps to Guid.Empty.
        /// </summary>
        private static Guid ResolveRemittanceId(PaymentReceiptRemittance remittance)
        {
            // The switch tests only the type. An invoice or credit memo whose Invoice reference is
            // null throws here, and does not fall through to Guid.Empty.
            switch (remittance.RemittanceType)
            {
                case RemittanceType.Invoice: return remittance.Invoice.Id;
                case RemittanceType.CreditMemo: return remittance.Invoice.Id;
                default: return Guid.Empty;
            }
        }
        /// <summary>
        /// Matching ignores case because the name is lowercased first. Any unlisted name, including
        /// an empty one, falls back to OutOfBandOther, as cash and gift card do. A null name throws on ToLower.
        /// </summary>
        private static PaymentMethodTypeDto MapPaymentMethodTypeDto(string originalPaymentMethod)
        {
            // For example, "Visa" lowercases to "visa" and maps to OutOfBandCreditCard, while
            // "Bitcoin" matches no case and maps to OutOfBandOther.
            switch (originalPaymentMethod.ToLower())
            {
                // Cash has no code of its own and shares OutOfBandOther with unlisted methods.
                case "cash": return PaymentMethodTypeDto.OutOfBandOther;
                case "check": return PaymentMethodTypeDto.OutOfBandCheck;
                // The four card brands listed here, American Express, Discover, Mastercard and
                // Visa, and the generic "credit card" name all map to OutOfBandCreditCard.
                case "american express": return PaymentMethodTypeDto.OutOfBandCreditCard;
                case "discover": return PaymentMethodTypeDto.OutOfBandCreditCard;
                case "mastercard": return PaymentMethodTypeDto.OutOfBandCreditCard;
                case "visa": return PaymentMethodTypeDto.OutOfBandCreditCard;
                // A debit card maps to OutOfBandEft, the same code as "eft", not to the credit
                // card code.
                case "debit card": return PaymentMethodTypeDto.OutOfBandEft;
                case "gift card": return PaymentMethodTypeDto.OutOfBandOther;
                case "eft": return PaymentMethodTypeDto.OutOfBandEft;
                // ACH and wire each have a code of their own, apart from EFT.
                case "ach": return PaymentMethodTypeDto.OutOfBandAch;
                case "wire": return PaymentMethodTypeDto.OutOfBandWire;
                case "credit card": return PaymentMethodTypeDto.OutOfBandCreditCard;
                // Any name not listed above, including an empty string, falls back here.
                default: return PaymentMethodTypeDto.OutOfBandOther;
            }
        }
    }
}
