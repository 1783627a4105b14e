/*
 * Copies a checkbook's name, bank routing and account numbers and accounting package id onto a
 * bank account import request.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;

namespace Melvivex.Shadow.Dynamics.Mapper
{
    public class ReadFromCheckbookMapper : Mapper<GPCheckbook, requestImportBankAccount>
    {
        protected override void ExecuteMapping(GPCheckbook input, requestImportBankAccount output)
        {
            // Both arguments are checked before copying, so a null input leaves output untouched.
            input.RequireNotNull("input");
            output.RequireNotNull("output");

            output.name = input.Name;
            output.routingNumber = input.BankRoutingNumber;
            output.accountNumber = input.BankAccountNumber;
            output.refId = input.AccountingPackageId;
        }
    }
}
