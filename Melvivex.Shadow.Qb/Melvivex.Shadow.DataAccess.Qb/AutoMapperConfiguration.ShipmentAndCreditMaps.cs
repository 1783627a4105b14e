/*
 * Registers AutoMapper conversions from the accounting XML return types (accounts, invoices,
 * credit memos, their lines, and customer and currency references) to chart-of-accounts, GL
 * account, shipment invoice and customer credit models. The invoice and credit maps fill
 * CustomerId and CurrencyCode through the reference converters declared in the same method. They
 * also call the helpers GetProjectName, MapInvoiceItems, MapCustomerCreditItems and
 * SetLineItemQuantity. Credit memo amounts arrive as strings and are parsed and negated, so
 * credits carry the opposite sign to invoices.
 */
using System;
using AutoMapper;
using Melvivex.Shadow.Client.Common.CustomFields;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb
{
    public partial class AutoMapperConfiguration : Profile
    {
        #region Class Members

        #region Protected members

        protected override void Configure()
        {
            // The account's ListId fills both ExternalId and Id, so the two always hold the same
            // value.
            CreateMap<AccountRet, ChartOfAccounts>()
                .ForMember(d => d.Description, o => o.MapFrom(r => r.Name))
                .ForMember(d => d.AccountCode, o => o.MapFrom(r => r.AccountNumber))
                .ForMember(d => d.ExternalId, o => o.MapFrom(r => r.ListId))
                .ForMember(d => d.Id, o => o.MapFrom(r => r.ListId));

            // OurAcctCode takes the ListId, not the account number.
            CreateMap<AccountRet, GlAccount>()
                .ForMember(d => d.Name, o => o.MapFrom(r => r.Name))
                .ForMember(d => d.FullName, o => o.MapFrom(i => i.FullName))
                .ForMember(d => d.OurAcctCode, o => o.MapFrom(i => i.ListId));

            CreateMap<InvoiceLineRet, Client.Common.Models.Shipments.InvoiceLine>()
                .ForMember(d => d.ItemName, o => o.MapFrom(r => r.ItemRef.FullName ?? new ItemRef().FullName))
                .ForMember(d => d.Quantity, o => o.ResolveUsing(r => r.Quantity.ToDecimal()));

            // A missing ItemRef is replaced by a freshly constructed one, so ItemName comes from
            // its default FullName instead of throwing. The quantity from SetLineItemQuantity is
            // negated to match the credit sign convention.
            CreateMap<CreditMemoLineRet, Client.Common.Models.CustomerCredits.CustomerCreditItem>()
                .ForMember(d => d.ItemName, o => o.MapFrom(r => (r.ItemRef ?? new ItemRef()).FullName))
                .ForMember(d => d.Quantity, o => o.ResolveUsing(r => -SetLineItemQuantity(r.Quantity.ToDecimal())));

            CreateMap<InvoiceRet, Client.Common.Models.Shipments.Invoice>()
                .ForMember(d => d.Id, o => o.ResolveUsing(r => r.TransactionId))
                .ForMember(d => d.InvoiceNumber, o => o.MapFrom(r => r.RefNumber))
                .ForMember(d => d.InvoiceDate, o => o.MapFrom(r => r.TxnDate))
                .ForMember(d => d.BalanceDue, o => o.MapFrom(r => r.BalanceRemaining))
                .ForMember(d => d.CurrencyCode, o => o.MapFrom(r => r.CurrencyRef))
                .ForMember(d => d.InvoiceTotal, o => o.ResolveUsing(r => r.BalanceRemaining + Math.Abs(r.AppliedAmount)))
                .ForMember(d => d.Memo, o => o.ResolveUsing(r => r.Memo ?? r.CustomerMsgRef?.FullName))
                .ForMember(d => d.PONumber, o => o.MapFrom(r => r.PONumber))
                .ForMember(d => d.ProjectName, o => o.ResolveUsing(r => GetProjectName(r.CustomerRef ?? new CustomerRef())))
                .ForMember(d => d.ShippingAddress, o => o.ResolveUsing(r => r.ShipAddress))
                .ForMember(d => d.ShippingMethod, o => o.ResolveUsing(r => (r.ShipMethodRef ?? new ShipMethodRef()).FullName))
                .ForMember(d => d.TaxPercent, o => o.MapFrom(r => r.SalesTaxPercentage))
                .ForMember(d => d.TaxTotal, o => o.MapFrom(r => r.SalesTaxTotal))
                .ForMember(d => d.DueDate, o => o.MapFrom(r => r.DueDate))
                .ForMember(d => d.TermCode, o => o.MapFrom(r => (r.TermsRef ?? new TermsRef()).FullName))
                .ForMember(d => d.SubTotal, o => o.MapFrom(r => r.Subtotal))
                .ForMember(d => d.CustomerId, o => o.MapFrom(r => r.CustomerRef))
                .ForMember(d => d.Items, o => o.MapFrom(r => MapInvoiceItems(r)));

            // Used for CustomerId. Any invoice or credit whose customer reference is null or has
            // an empty ListId makes the whole mapping throw.
            CreateMap<CustomerRef, string>()
                .ConvertUsing(r =>
                {
                    if (r == null || r.ListId.IsNullOrEmpty())
                        throw new ArgumentNullException(@"Customer Ref can not be null");

                    return r.ListId;
                });

            // Used where a CurrencyRef feeds a string member such as CurrencyCode. An absent or
            // unnamed currency throws rather than mapping to an empty code.
            CreateMap<CurrencyRef, string>()
                .ConvertUsing(r =>
                {
                    if (r == null || r.FullName.IsNullOrEmpty())
                        throw new ArgumentNullException(@"Component cannot be a 'null' object.");

                    return r.FullName;
                });

            // Any CurrencyRef mapped to a decimal becomes 1, whatever its content.
            CreateMap<CurrencyRef, Decimal>()
                .ConvertUsing(r => 1);

            CreateMap<CreditMemoRet, Client.Common.Models.CustomerCredits.CustomerCredit>()
                .ForMember(d => d.Id, o => o.ResolveUsing(r => r.TransactionId))
                .ForMember(d => d.CreditNumber, o => o.MapFrom(r => r.RefNumber))
                .ForMember(d => d.CreditDate, o => o.MapFrom(r => r.TxnDate))
                .ForMember(d => d.BalanceDue, o => o.MapFrom(r => -(r.CreditRemaining ?? "0.00").ToDecimal())) // Reverse to the sign of the invoice amount
                .ForMember(d => d.CurrencyCode, o => o.MapFrom(r => r.CurrencyRef))
                .ForMember(d => d.CreditTotal, o => o.MapFrom(r => -(r.TotalAmount ?? "0.00").ToDecimal())) // Reverse to the sign of the invoice amount
                .ForMember(d => d.Memo, o => o.MapFrom(r => r.Memo))
                .ForMember(d => d.PONumber, o => o.MapFrom(r => r.PONumber))
                .ForMember(d => d.ProjectName, o => o.ResolveUsing(r => GetProjectName(r.CustomerRef ?? new CustomerRef())))
                .ForMember(d => d.ShippingAddress, o => o.ResolveUsing(r => r.ShipAddress))
                .ForMember(d => d.ShippingMethod, o => o.ResolveUsing(r => (r.ShipMethodRef ?? new ShipMethodRef()).FullName))
                .ForMember(d => d.TaxPercent, o => o.MapFrom(r => r.SalesTaxPercentage))
                .ForMember(d => d.TaxTotal, o => o.MapFrom(r => -(r.SalesTaxTotal ?? "0.00").ToDecimal())) // Reverse to the sign of the invoice amount
                .ForMember(d => d.DueDate, o => o.MapFrom(r => r.DueDate))
                .ForMember(d => d.TermCode, o => o.MapFrom(r => (r.TermsRef ?? new TermsRef()).FullName))
                .ForMember(d => d.SubTotal, o => o.MapFrom(r => -(r.Subtotal ?? "0.00").ToDecimal())) // Reverse to the sign of the invoice amount
                .ForMember(d => d.CustomerId, o => o.MapFrom(r => r.CustomerRef))
                .ForMember(d => d.Items, o => o.MapFrom(r => MapCustomerCreditItems(r)));
        }

        #endregion

        #region Private members
        #endregion

        #endregion
    }
}
