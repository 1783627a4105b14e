/*
 * A bank account entity that carries identity and link fields for IUnlinkedEntity, validation
 * state from EntityBase, and flags for lock, activity, verification and required signatures.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync
{
    public class BankAccount : EntityBase, IUnlinkedEntity
    {
        public Guid? Id { get; set; }
        public string ClientReferenceId { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public LinkStatus LinkStatus { get; set; }

        public bool IsLocked { get; set; }
        public bool IsActive { get; set; }
        public bool IsVerified { get; set; }
        public int NumberRequiredSignatures { get; set; }
    }
}
