/*
 * Registers the AutoMapper maps that move invoice, customer, contact and address data between the
 * sync domain models, the screen view models, the Vp data models, the QuickBooks XML customer
 * record and the per-invoice send summary. Several maps build their nested members through other
 * maps here, matched by source and destination type. For example, the
 * sync-customer-to-MelvivexCustomer map builds its contact through the sync-customer-to-Contact
 * map. The sync-customer-to-NetworkAddressBook map builds its company and contact through the
 * NetworkCompany and NetworkContact maps.
 */
namespace Melvivex.Shadow.Client.Invoices.Infrastructure
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using AutoMapper;
    using Client.Invoices.Domain;
    using Client.Invoices.ViewModels;
    using Core.Extensions;
    using Shadow.Domain.Qb.XmlSchema;
    using Shadow.Domain.Vp.DataModel;
    using SyncInvoice = Shadow.Domain.Sync.Invoice;

    /// <summary>
    /// This type describes some model mappings for the Invoices package.
    /// </summary>
    public class InvoicesProfile : Profile
    {
        /// <summary>
        /// Creates the maps of this profile.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        public InvoicesProfile()
        {
            // The view model wraps the whole source invoice rather than copying its fields, and
            // the selection flag is left at its default.
            CreateMap<SyncInvoice, InvoiceViewModel>()
                .ForMember(d => d.Invoice, o => o.MapFrom(r => r))
                .ForMember(d => d.Selected, o => o.Ignore());

            // Every member is ignored, so mapping a single view model back gives an empty invoice.
            // Whole results go through the WorkflowResult converter, which takes each wrapped
            // invoice instead.
            CreateMap<InvoiceViewModel, SyncInvoice>()
                .ForAllMembers(o => o.Ignore());

            // Only the wrapped invoices and the status are copied back. The screen-only selection
            // flag is dropped with each view model.
            // Converted as a whole, so the selected invoices themselves are handed on (AutoMapper 8
            // would build the result through its constructor from blank copies).
            CreateMap<Shadow.Client.Common.ViewModels.WorkflowResult<InvoiceViewModel[]>
                    , Shadow.Client.Common.ViewModels.WorkflowResult<SyncInvoice[]>>()
                    .ConvertUsing(r => new Shadow.Client.Common.ViewModels.WorkflowResult<SyncInvoice[]>(r.Status, r.Result.Select(x => x.Invoice).ToArray()));

            // Used by the MelvivexCustomer-to-sync-customer map to build the sync contact.
            CreateMap<Contact, Shadow.Domain.Sync.Contact>();

            // The one Name feeds both Name and CompanyName. Shipping address and pay-to are left
            // unset.
            CreateMap<MelvivexCustomer, Shadow.Domain.Sync.Customer>()
                    .ForMember(d => d.Id, o => o.MapFrom(r => r.Id))
                    .ForMember(d => d.Name, o => o.MapFrom(r => r.Name))
                    .ForMember(d => d.CompanyName, o => o.MapFrom(r => r.Name))
                    .ForMember(d => d.Contact, o => o.MapFrom(r => r.Contact))
                    .ForMember(d => d.BillingAddress, o => o.MapFrom(r => r.Address))
                    .ForMember(d => d.ShippingAddress, o => o.Ignore())
                    .ForMember(d => d.Phone, o => o.MapFrom(r => r.Phone))
                    .ForMember(d => d.ClientReferenceId, o => o.MapFrom(r => r.ClientReferenceId))
                    .ForMember(d => d.PayToTheOrderOf, o => o.Ignore());

            // The email passes through ParseValidEmail before it is stored on the contact.
            CreateMap<Shadow.Domain.Sync.Customer, Contact>()
                    .ForMember(d => d.Email, o => o.MapFrom(r => r.Contact.Email.ParseValidEmail()));

            // Company name wins when present. CompanyName "Acme" with Name "Jo" gives "Acme", and
            // an empty CompanyName gives "Jo". The contact is built from the whole customer.
            CreateMap<Shadow.Domain.Sync.Customer, MelvivexCustomer>()
                    .ForMember(d => d.Id, o => o.MapFrom(r => r.Id))
                    .ForMember(d => d.Name, o => o.MapFrom((r, d) => !string.IsNullOrEmpty(r.CompanyName) ? r.CompanyName : r.Name))
                    .ForMember(d => d.Contact, o => o.MapFrom(r => r));

            // The XML record never supplies the Id. Other members match by name.
            CreateMap<CustomerRet, MelvivexCustomer>()
                .ForMember(d => d.Id, o => o.Ignore());

            // Maps in both directions by matching member names.
            CreateMap<Shadow.Domain.Sync.Address, Shadow.Domain.Vp.DataModel.Address>();
            CreateMap<Shadow.Domain.Vp.DataModel.Address, Shadow.Domain.Sync.Address>();

            // The purchase-order fields and Type are not taken from the sync line and stay unset.
            CreateMap<Shadow.Domain.Sync.InvoiceLineItem, SyncInvoiceLineItemRequest>()
                .ForMember(d => d.PurchaseOrderLineNumber, o => o.Ignore())
                .ForMember(d => d.PurchaseOrderNumber, o => o.Ignore())
                .ForMember(d => d.Type, o => o.Ignore());

            CreateMap<Shadow.Domain.Sync.Contact, Shadow.Domain.Vp.DataModel.NetworkContact>();
            // Flattens the billing address into the company's own address fields. Relationship is
            // always Supplier.
            CreateMap<Shadow.Domain.Sync.Customer, NetworkCompany>()
                    .ForMember(d => d.Address1, o => o.MapFrom(r => r.BillingAddress.Line1))
                    .ForMember(d => d.Address2, o => o.MapFrom(r => r.BillingAddress.Line2))
                    .ForMember(d => d.City, o => o.MapFrom(r => r.BillingAddress.City))
                    .ForMember(d => d.State, o => o.MapFrom(r => r.BillingAddress.StateProvince))
                    .ForMember(d => d.PostalCode, o => o.MapFrom(r => r.BillingAddress.PostalCode))
                    .ForMember(d => d.Relationship, o => o.MapFrom(r => AddressBookRelationship.Supplier));
            // The customer's Id becomes the address book Id, and the company comes from the
            // NetworkCompany map.
            CreateMap<Shadow.Domain.Sync.Customer, NetworkAddressBook>()
                    .ForMember(d => d.AddressBookId, o => o.MapFrom(r => r.Id))
                    .ForMember(d => d.ClientReferenceId, o => o.MapFrom(r => r.ClientReferenceId))
                    .ForMember(d => d.Company, o => o.MapFrom(r => r))
                    .ForMember(d => d.Contact, o => o.MapFrom(r => r.Contact));

            // Count is fixed at 1, so summing summaries counts invoices. HasReceiptApplied is true
            // whenever the balance differs from the total, for example total 100 with balance 40.
            // Succeeded is left for the caller to set.
            CreateMap<SyncInvoice, SendInvoiceResult>()
                .ForMember(d => d.CustomerJobName, o => o.MapFrom((r, d) => r.CustomerJob?.Name))
                .ForMember(d => d.Succeeded, o => o.Ignore())
                .ForMember(d => d.InvoiceNumber, o => o.MapFrom(r => r.InvoiceNumber))
                .ForMember(d => d.CustomerName, o => o.MapFrom((r, d) => r.Customer?.Name))
                .ForMember(d => d.Amount, o => o.MapFrom(r => r.TotalAmount))
                .ForMember(d => d.InvoiceDate, o => o.MapFrom(r => r.DocumentDate))
                .ForMember(d => d.DueDate, o => o.MapFrom(r => r.DueDate))
                .ForMember(d => d.Count, o => o.MapFrom(r => 1))
                .ForMember(d => d.HasReceiptApplied, o => o.MapFrom((r, d) => r.BalanceRemaining != r.TotalAmount));
        }
    }
}
