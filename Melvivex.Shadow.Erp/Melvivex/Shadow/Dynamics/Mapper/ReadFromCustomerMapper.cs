/*
 * Fills a customer import request from a GP customer record: the reference gets a C_ prefix, the
 * name serves as both company and alias name, and new address and primary contact objects replace
 * any already on the output.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;

namespace Melvivex.Shadow.Dynamics.Mapper
{
    public class ReadFromCustomerMapper : Mapper<GPCustomer, requestImportCustomer>
    {
        protected override void ExecuteMapping(GPCustomer input, requestImportCustomer output)
        {
            input.RequireNotNull("input");
            output.RequireNotNull("output");

            // For example RefId "123" gives "C_123"; a null RefId gives just "C_".
            output.refId = "C_" + input.RefId;
            output.companyName = input.Name;
            output.aliasName = input.Name;
            output.address = new requestImportCustomerAddress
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

            // Phone1 is copied unformatted, unlike the phone number in the vendor mapper.
            output.primaryContact = new requestImportCustomerPrimaryContact
            {
                firstName = input.FirstName,
                lastName = input.LastName,
                phoneNumber = input.Phone1,
                emailAddress = input.EmailAddressToParse
            };

        }
    }
}
