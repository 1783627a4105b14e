/*
 * Builds the AutoMapper profile that converts QuickBooks XML records (customers, vendors,
 * addresses, sales tax codes, item groups, invoice and credit memo lines) into domain sync types,
 * and some domain types back. A static, lazily created Mapper holds a configuration made from this
 * profile alone, so callers share one instance instead of building their own. Configure registers
 * every map. Address resolution, line quantity and line descriptions are handed to the helpers
 * ResolveQuickBooksAddress, ResolveMelvivexTradingPartnerAddress, SetLineItemQuantity,
 * BuildInvoiceDescription and BuildCreditMemoDescription.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.DataAccess.Qb.Mapping;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Invoicing;
using Address = Melvivex.Shadow.Domain.Sync.Address;
using QbAddress = Melvivex.Shadow.Domain.Qb.XmlSchema.Address;
namespace Melvivex.Shadow.DataAccess.Qb
{
    public partial class AutoMapperConfiguration : Profile
    {
        /// <summary>
        /// Cached mapper; it stays null until the Mapper property is first read.
        /// </summary>
        private static Mapper mapper;

        public static IMapper Mapper 
        {
            get
            {
                // Only a read that finds the field still null builds the configuration, and
                // building it runs Configure below; later reads reuse the cached mapper.
                if (mapper == null)
                {
                    var config = new MapperConfiguration(cfg =>
                    {
                        cfg.AddProfile(new AutoMapperConfiguration());
                    });

                    mapper = new Mapper(config);
                }
                return mapper;
            }
        }

        /// <summary>
        /// AutoMapper calls Configure when the profile is added in the Mapper getter; any member
        /// not named in a map is matched by name convention.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
        protected override void Configure()
        {
            // Bill and ship addresses are resolved from the QuickBooks address plus the customer's
            // company name and name. Contact is assembled from the flat first name, last name and
            // email fields, with email passed through ParseValidEmail. ReverseMap also registers
            // Customer to CustomerRet, inverting the simple MapFrom members.
            CreateMap<CustomerRet, Customer>()
                .ForMember(r => r.Name, o => o.MapFrom(v => v.FullName))
                .ForMember(r => r.CompanyName, o => o.MapFrom(v => v.CompanyName))
                .ForMember(r => r.ListId, o => o.MapFrom(v => v.ListId))
                .ForMember(r => r.BillAddress, o => o.ResolveUsing(r => ResolveQuickBooksAddress(r.BillAddress, r.CompanyName, r.Name)))
                .ForMember(r => r.ShipAddress, o => o.ResolveUsing(r => ResolveQuickBooksAddress(r.ShipAddress, r.CompanyName, r.Name)))
                .ForMember(r => r.Phone, o => o.MapFrom(v => v.Phone))
                .ForMember(r => r.Malformed, o => o.MapFrom(v => v.Malformed))
                .ForMember(r => r.Contact, o => o.MapFrom(v => new Contact { FirstName = v.FirstName, LastName = v.LastName, Email = v.Email.ParseValidEmail() }))
                .ReverseMap();

            // QuickBooks numbered lines Address1 to Address4 become Line1 to Line4; the remaining
            // members map by name.
            CreateMap<QbAddress, Address>()
                .ForMember(v => v.Line1, o => o.MapFrom(v => v.Address1))
                .ForMember(v => v.Line2, o => o.MapFrom(v => v.Address2))
                .ForMember(v => v.Line3, o => o.MapFrom(v => v.Address3))
                .ForMember(v => v.Line4, o => o.MapFrom(v => v.Address4))
                .ForMember(v => v.StateProvince, o => o.MapFrom(v => v.StateOrProvince));

            // Address5 has no domain counterpart. Country is always set to an empty string, so a
            // domain address's country is not carried into the QuickBooks address.
            CreateMap<Address, QbAddress>()
                .ForMember(v => v.Address1, o => o.MapFrom(v => v.Line1))
                .ForMember(v => v.Address2, o => o.MapFrom(v => v.Line2))
                .ForMember(v => v.Address3, o => o.MapFrom(v => v.Line3))
                .ForMember(v => v.Address4, o => o.MapFrom(v => v.Line4))
                .ForMember(r => r.Address5, o => o.Ignore())
                .ForMember(v => v.StateOrProvince, o => o.MapFrom(v => v.StateProvince))
                .ForMember(r => r.Country, o => o.UseValue(string.Empty));

            // Addresses and AccountPayableId are left unset here; only the single resolved
            // VendorAddress is filled.
            CreateMap<VendorRet, Vendor>()
                .ForMember(r => r.Name, o => o.MapFrom(v => v.Name))
                .ForMember(r => r.CompanyName, o => o.MapFrom(v => v.CompanyName))
                .ForMember(r => r.ListId, o => o.MapFrom(v => v.ListId))
                .ForMember(r => r.NameOnCheck, o => o.MapFrom(v => v.NameOnCheck))
                .ForMember(r => r.VendorAddress, o => o.ResolveUsing(v => ResolveQuickBooksAddress(v.VendorAddress, v.CompanyName, v.Name)))
                .ForMember(r => r.Contact, o => o.MapFrom(v => new Contact { FirstName = v.FirstName, LastName = v.LastName, Email = v.Email.ParseValidEmail() }))
                .ForMember(r => r.Addresses, o => o.Ignore())
                .ForMember(r => r.AccountPayableId, o => o.Ignore());

            // The domain contact is flattened back into FirstName, LastName and Email, and
            // IsPerson is always true. The arguments to UseValue are evaluated once while
            // Configure runs, so every mapped VendorRet receives that same VendorTypeRef and
            // TermsRef instance.
            CreateMap<Vendor, VendorRet>()
                .ForMember(r => r.Name, o => o.MapFrom(v => v.Name))
                .ForMember(r => r.CompanyName, o => o.MapFrom(v => v.CompanyName))
                .ForMember(r => r.NameOnCheck, o => o.MapFrom(v => v.NameOnCheck))
                .ForMember(r => r.FirstName, o => o.MapFrom(v => v.Contact.FirstName))
                .ForMember(r => r.LastName, o => o.MapFrom(v => v.Contact.LastName))
                .ForMember(r => r.VendorAddress, o => o.ResolveUsing(v => ResolveMelvivexTradingPartnerAddress(v)))
                .ForMember(r => r.Phone, o => o.MapFrom(v => v.Phone))
                .ForMember(r => r.Email, o => o.MapFrom(v => v.Contact.Email))
                .ForMember(r => r.VendorTypeRef, o => o.UseValue(new VendorTypeRef()))
                .ForMember(r => r.AccountPayableId, o => o.Ignore())
                .ForMember(r => r.AlternatePhone, o => o.Ignore())
                .ForMember(r => r.Balance, o => o.Ignore())
                .ForMember(r => r.Fax, o => o.Ignore())
                .ForMember(r => r.Ledger, o => o.Ignore())
                .ForMember(r => r.LinkedTradingPartnerId, o => o.Ignore())
                .ForMember(r => r.LinkedTradingPartnerName, o => o.Ignore())
                .ForMember(r => r.DepartmentCode, o => o.Ignore())
                .ForMember(r => r.IsTaxIdOrSocialSecurityNumber, o => o.Ignore())
                .ForMember(r => r.IsPerson, o => o.UseValue(true))
                .ForMember(r => r.TaxId, o => o.Ignore())
                .ForMember(r => r.SeqNumber, o => o.Ignore())
                .ForMember(r => r.Vendor1099, o => o.Ignore())
                .ForMember(r => r.Contact, o => o.Ignore())
                .ForMember(r => r.Addresses, o => o.Ignore())
                .ForMember(r => r.TimeCreated, o => o.Ignore())
                .ForMember(r => r.TimeModified, o => o.Ignore())
                .ForMember(r => r.EditSequence, o => o.Ignore())
                .ForMember(r => r.TermsRef, o => o.UseValue(new TermsRef()));

            // TaxRateName comes from the last entry of SalesTaxCodeLineRetList. For example, lines
            // whose ItemSalesTaxRef names are "A" then "B" give "B"; a null or empty list gives
            // null.
            CreateMap<SalesTaxCodeRet, ItemSalesTax>()
                .ForMember(r => r.ItemSalesTaxRef, o => o.ResolveUsing(r => new ItemSalesTaxRef { ListId = r.ListID, FullName = r.Name }))
                .ForMember(r => r.TaxRateName, o => o.MapFrom(r => r.SalesTaxCodeLineRetList == null || r.SalesTaxCodeLineRetList.Count == 0 ? null : r.SalesTaxCodeLineRetList.Last().ItemSalesTaxRef.FullName));

            // Takes only the line's SalesTaxCodeRef identity, as ListID and Name.
            CreateMap<InvoiceLineRet, SalesTaxCodeRet>()
                .ForMember(r => r.ListID, o => o.MapFrom(v => v.SalesTaxCodeRef.ListId))
                .ForMember(r => r.Name, o => o.MapFrom(v => v.SalesTaxCodeRef.FullName));

            // The default taxable and non-taxable code references map identically, ListId to
            // TaxRateId and FullName to TaxRateName.
            CreateMap<DefaultTaxableSalesTaxCodeRef, TaxRate>()
                .ForMember(r => r.TaxRateId, o => o.MapFrom(r => r.ListId))
                .ForMember(r => r.TaxRateName, o => o.MapFrom(r => r.FullName));

            CreateMap<DefaultNonTaxableSalesTaxCodeRef, TaxRate>()
                .ForMember(r => r.TaxRateId, o => o.MapFrom(r => r.ListId))
                .ForMember(r => r.TaxRateName, o => o.MapFrom(r => r.FullName));

            // Same TaxRate shape as the default references, read from a full sales tax code
            // record.
            CreateMap<SalesTaxCodeRet, TaxRate>()
               .ForMember(r => r.TaxRateId, o => o.MapFrom(r => r.ListID))
               .ForMember(r => r.TaxRateName, o => o.MapFrom(r => r.Name));

            // ListID is a new Guid on every mapping, so mapping the same group twice yields two
            // different ids. PrintItemsOnSalesTaxForms stays "false" only when it is exactly
            // "false"; null, blank, "False" or any other value becomes "true". IsTaxable and
            // IsTaxExempt copy the raw, unnormalized string.
            CreateMap<ItemGroupRet, SalesTaxCodeRet>()
                .ForMember(r => r.IsTaxable, o => o.MapFrom(r => r.PrintItemsOnSalesTaxForms))
                .ForMember(r => r.Name, o => o.MapFrom(r => r.Name))
                .ForMember(r => r.ListID, o => o.ResolveUsing(r => Guid.NewGuid().ToString()))
                .ForMember(r => r.PrintItemsOnSalesTaxForms, o => o.MapFrom(r => (!string.IsNullOrWhiteSpace(r.PrintItemsOnSalesTaxForms) && r.PrintItemsOnSalesTaxForms.Equals("false"))? "false":"true"))
                .ForMember(r => r.IsTaxExempt, o => o.MapFrom(r => r.PrintItemsOnSalesTaxForms))
                .ForMember(r => r.Description, o => o.MapFrom(r => r.Description))
                .ReverseMap();

            // Subtotals are left unset. SalesTaxCodeRef is rebuilt from the group's nested
            // SalesTaxCodeRet, and the group's items become ItemLineRet through whatever map
            // exists for their element type.
            CreateMap<ItemGroupRet, ItemSalesTax>()
                .ForMember(r => r.TaxRateName, o => o.MapFrom(r => r.Name))
                .ForMember(r => r.TaxableSubtotal, o => o.Ignore())
                .ForMember(r => r.NonTaxableSubtotal, o => o.Ignore())
                .ForMember(r => r.Description, o => o.MapFrom(r => r.Description))
                .ForMember(r => r.SalesTaxCodeRef, o => o.ResolveUsing(r => new SalesTaxCodeRef { ListId = r.SalesTaxCodeRet.ListID, FullName = r.SalesTaxCodeRet.Name }))
                .ForMember(r => r.ItemLineRet, o => o.MapFrom(r => r.ItemsInGroupRet));

            // Keeps the record's ListID as TaxRateListId. ItemLineRet is not filled, unlike the
            // item group map.
            CreateMap<ItemSalesTaxRet, ItemSalesTax>()
                .ForMember(r => r.TaxRateName, o => o.MapFrom(r => r.Name))
                .ForMember(r => r.TaxRateListId, o => o.MapFrom(r => r.ListID))
                .ForMember(r => r.TaxableSubtotal, o => o.Ignore())
                .ForMember(r => r.NonTaxableSubtotal, o => o.Ignore())
                .ForMember(r => r.Description, o => o.MapFrom(r => r.Description))
                .ForMember(r => r.SalesTaxCodeRef, o => o.MapFrom(r => r.SalesTaxCodeRef))
                .ForMember(r => r.ItemLineRet, o => o.Ignore());

            // No member options, so every TaxRate member is filled purely by name convention.
            CreateMap<ItemSalesTax, TaxRate>()
                ;

            // Only Address1 and Address2 are named; ReverseMap inverts them and other members
            // match by name.
            CreateMap<QbAddress, ShipAddress>()
                .ForMember(r => r.Address1, o => o.MapFrom(r => r.Address1))
                .ForMember(r => r.Address2, o => o.MapFrom(r => r.Address2))
                .ReverseMap();

            // A missing ItemRef is replaced by a new empty one, so ItemName takes that object's
            // FullName instead of failing. Amount prefers Rate and falls back to Amount, while
            // TotalAmount is always Amount. For example, Rate 5 and Amount 15 give Amount 5 and
            // TotalAmount 15.
            CreateMap<InvoiceLineRet, Line>()
                .ForMember(r => r.ItemName, o => o.MapFrom(r => (r.ItemRef ?? new ItemRef()).FullName))
                .ForMember(r => r.Quantity, o => o.ResolveUsing(r => SetLineItemQuantity(r.Quantity)))
                .ForMember(r => r.Amount, o => o.MapFrom(r => r.Rate ?? r.Amount))
                .ForMember(r => r.TotalAmount, o => o.MapFrom(r => r.Amount))
                .ForMember(r => r.Description, o => o.MapFrom(r => BuildInvoiceDescription(r)));

            // Credit memo lines are stored as negative values. For example, an Amount whose
            // ToDecimal result is 12.50 gives -12.50 for both Amount and TotalAmount.
            CreateMap<CreditMemoLineRet, Line>()
                .ForMember(r => r.Amount, o => o.MapFrom(r => -r.Amount.ToDecimal()))
                .ForMember(r => r.TotalAmount, o => o.MapFrom(r => -r.Amount.ToDecimal()))
                .ForMember(r => r.ItemName, o => o.MapFrom(r => r.Item))
                .ForMember(r => r.Description, o => o.MapFrom(r => BuildCreditMemoDescription(r)));
        }
    }
}
