/*
 * Links a Melvivex bank account to a package bank account. The meta service receives a payload
 * that pairs the assigned account's client reference with the unlinked account's Id. The unlinked
 * account then takes that client reference locally.
 */
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class MelvivexBankAccountLinkingService : IMelvivexBankAccountLinkingService
    {
        private readonly IMetaService _metaService;

        public MelvivexBankAccountLinkingService(IMetaService metaService)
        {
            _metaService = metaService;
        }

        /// <summary>
        /// The local reference is set only after SetBankAccountLink returns, so a failing call
        /// leaves the unlinked account unchanged.
        /// </summary>
        public void LinkEntity(BankAccount unlinkedEntity, BankAccount assignedEntity)
        {
            unlinkedEntity.RequireNotNull("unlinkedEntity");
            assignedEntity.RequireNotNull("assignedEntity");

            _metaService.SetBankAccountLink(
                new BankAccountLinkPayload
                {
                    ClientReferenceId = assignedEntity.ClientReferenceId,
                    MelvivexId = unlinkedEntity.Id.Value
                });

            // Give back reference to new client ref ID that identifies to package bank account
            unlinkedEntity.ClientReferenceId = assignedEntity.ClientReferenceId;
        }
    }
}
