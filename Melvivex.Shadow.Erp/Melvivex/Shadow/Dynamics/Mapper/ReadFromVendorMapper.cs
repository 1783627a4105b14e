/*
 * Fills a vendor import request from a GP vendor record: the reference gets a V_ prefix, the name
 * serves as both company and alias name, and new primary contact and address objects are attached.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Utilities;

namespace Melvivex.Shadow.Dynamics.Mapper
{
    public class ReadFromVendorMapper : Mapper<GPVendor, requestImportVendor>
    {
        protected override void ExecuteMapping(GPVendor input, requestImportVendor output)
        {
            input.RequireNotNull("input");
            output.RequireNotNull("output");

            output.companyName = input.Name;
            output.aliasName = input.Name;
            output.printOnCheckAs = input.PrintOnCheckAs;

            // Any positive IsBlocked means blocked; isBlockedSpecified marks the value as present
            // even when it is false.
            output.isBlocked = input.IsBlocked > 0;
            output.isBlockedSpecified = true;

            // The phone number is passed through GPStringHelper.FormatPhoneNumber here, whereas
            // the customer mapper copies it raw.
            output.primaryContact = new requestImportVendorPrimaryContact
            {
                firstName = input.FirstName,
                lastName = input.LastName,
                phoneNumber = GPStringHelper.FormatPhoneNumber(input.PhoneNumber1),
                emailAddress = input.EmailAddressToParse
            };

            // Uses the same V_ prefix as vendorRefId in the payable and payment command mappers.
            output.refId = "V_" + input.RefId;

            output.address = new requestImportVendorAddress
            {
                line1 = input.AddressLine1,
                line2 = input.AddressLine2,
                line3 = input.AddressLine3,
                line4 = input.AddressLine4,
                city = input.City,
                stateProvince = input.StateProvince,
                postalCode = input.PostalCode,
                country = input.Country
            };

        }
    }
}
