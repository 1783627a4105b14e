/*
 * Reads and creates QuickBooks vendors through an injected session. Find turns optional query
 * criteria into a vendor query request. It returns a shared empty response without sending
 * anything when an empty name or id list would match no vendor, and otherwise wraps the first
 * response item together with its status. Add shortens the fields of the caller's VendorAdd in
 * place to the listed lengths, sends it, and turns an error-severity status into a
 * QuickBooksException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    public class VendorRepository : IVendorRepository
    {
        private readonly IQbSession _session;

        public VendorRepository(IQbSession session)
        {
            _session = session;
        }

        public QueryResponse<VendorRet> Find(CompanyQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");
            
            // An empty but non-null FullNames or ListIds list means the caller asked for none of
            // the vendors, so no request is sent.
            if(AllVendorsFilteredOut(criteria))
            {
                return EmptyQueryResponse<VendorRet>.Instance;
            }

            // The two lists are parallel: the query value at index i is tagged by the element name
            // at the same index, so every branch below must add to both lists in step. For
            // example, IsActive true plus two ListIds gives Items [ActiveOnly, id1, id2] and names
            // [ActiveStatus, ListID, ListID].
            var itemQueryList = new List<object>();
            var itemsElementNameList = new List<CompanyQueryItemsType>();

            if (criteria.FromModifiedTime.HasValue)
            {
                itemQueryList.Add(criteria.FromModifiedTime.Value.ToQuickBooksDate());
                itemsElementNameList.Add(CompanyQueryItemsType.FromModifiedDate);
            }

            if (criteria.IsActive.HasValue)
            {
                // False selects inactive vendors only; a null IsActive adds no filter.
                itemQueryList.Add(criteria.IsActive.Value ? ActiveStatus.ActiveOnly : ActiveStatus.InactiveOnly);
                itemsElementNameList.Add(CompanyQueryItemsType.ActiveStatus);
            }

            if (criteria.ListIds != null && criteria.ListIds.Any())
            {
                itemQueryList.AddRange(criteria.ListIds);
                itemsElementNameList.AddRange(Enumerable.Repeat(CompanyQueryItemsType.ListID, criteria.ListIds.Count()));
            }

		    // No emptiness test is needed here, because an empty FullNames list has already
		    // returned early.
		    if (criteria.FullNames != null)
		    {
                itemQueryList.AddRange(criteria.FullNames);
                itemsElementNameList.AddRange(Enumerable.Repeat(CompanyQueryItemsType.FullName, criteria.FullNames.Count()));
            }

		    var request = new VendorQueryRqType
            {
                RequestId = "0",
                Items = itemQueryList.ToArray(), 
                ItemsElementName = itemsElementNameList.ToArray()
            };


            // Only the first item of the response is read; if it is not a VendorQueryRsType, the
            // cast yields null and Find returns null rather than an empty response.
            var response = _session.CreateCommand().ExecuteRequest(request).Items[0] as VendorQueryRsType;
            if(response != null)
            {
                // A response with no VendorRet still yields a QueryResponse with an empty list, so
                // the caller keeps the status.
                return response.VendorRet == null
                           ? new QueryResponse<VendorRet>(new ResponseStatus(response), new List<VendorRet>())
                           : new QueryResponse<VendorRet>(new ResponseStatus(response), response.VendorRet);
            }

            return null;
        }

        private static bool AllVendorsFilteredOut(CompanyQueryCriteria criteria)
        {
            var hasEmptyFullNameCriteria = criteria.FullNames != null && !criteria.FullNames.Any();
            var hasEmptyListIdsCriteria = criteria.ListIds != null && !criteria.ListIds.Any();
            
            return
                hasEmptyFullNameCriteria ||
                hasEmptyListIdsCriteria;
        }

        public VendorRet Add(VendorAdd vendorAdd)
        {
            vendorAdd.RequireNotNull("vendorAdd");
           
            // The argument is modified: fields are truncated before the request is built, so the
            // caller sees the shortened values afterward.
            TruncateFields(vendorAdd);

            var request = new VendorAddRqType
                              {
                                  VendorAdd = vendorAdd,
                                  RequestId = "0"
                              };

            var response = _session.ExecuteRequest(request);
            // Single throws unless the response has exactly one item; an item of another type
            // becomes null through the as cast before the null check.
            var result = response.Items.Single() as VendorAddRsType;
            result.EnsureNotNull("result");

            // Only an "Error" severity throws; any other severity returns the VendorRet that
            // QuickBooks sent back.
            if (result.StatusSeverity == "Error")
            {
                throw new QuickBooksException(result.StatusMessage);
            }

            return result.VendorRet;
        }
        
        private void TruncateFields(VendorAdd vendorAdd)
        {
            //See qbwc quickbooks sdk for these values (taken from version 6.0)
            vendorAdd.Name = vendorAdd.Name.TruncateWithEllipsis(41);
            vendorAdd.CompanyName = vendorAdd.CompanyName.TruncateWithEllipsis(41);
            vendorAdd.Salutation = vendorAdd.Salutation.TruncateWithEllipsis(15);
            vendorAdd.FirstName = vendorAdd.FirstName.TruncateWithEllipsis(25);
            vendorAdd.MiddleName = vendorAdd.MiddleName.TruncateWithEllipsis(5);
            vendorAdd.LastName = vendorAdd.LastName.TruncateWithEllipsis(25);
            vendorAdd.Phone = vendorAdd.Phone.TruncateWithEllipsis(21);
            vendorAdd.AltPhone = vendorAdd.AltPhone.TruncateWithEllipsis(21);
            vendorAdd.Fax = vendorAdd.Fax.TruncateWithEllipsis(21);
            vendorAdd.Email = vendorAdd.Email.TruncateWithEllipsis(1023);
            vendorAdd.Contact = vendorAdd.Contact.TruncateWithEllipsis(41);
            vendorAdd.NameOnCheck = vendorAdd.NameOnCheck.TruncateWithEllipsis(41);
            vendorAdd.AccountNumber = vendorAdd.AccountNumber.TruncateWithEllipsis(99);
            vendorAdd.Notes = vendorAdd.Notes.TruncateWithEllipsis(4095);

            vendorAdd.VendorTaxIdent = vendorAdd.VendorTaxIdent.TruncateWithEllipsis(15);

            // VendorAddress is optional, so its fields are only truncated when an address is set.
            if (vendorAdd.VendorAddress == null)
            {
                return;
            }
            vendorAdd.VendorAddress.Address1 = vendorAdd.VendorAddress.Address1.TruncateWithEllipsis(41);
            vendorAdd.VendorAddress.Address2 = vendorAdd.VendorAddress.Address2.TruncateWithEllipsis(41);
            vendorAdd.VendorAddress.Address3 = vendorAdd.VendorAddress.Address3.TruncateWithEllipsis(41);
            vendorAdd.VendorAddress.Address4 = vendorAdd.VendorAddress.Address4.TruncateWithEllipsis(41);
            vendorAdd.VendorAddress.Address5 = vendorAdd.VendorAddress.Address5.TruncateWithEllipsis(41);
            vendorAdd.VendorAddress.City = vendorAdd.VendorAddress.City.TruncateWithEllipsis(31);
            vendorAdd.VendorAddress.StateOrProvince = vendorAdd.VendorAddress.StateOrProvince.TruncateWithEllipsis(21);
            vendorAdd.VendorAddress.PostalCode = vendorAdd.VendorAddress.PostalCode.TruncateWithEllipsis(13);
            vendorAdd.VendorAddress.Country = vendorAdd.VendorAddress.Country.TruncateWithEllipsis(31);
        }
    }
}
