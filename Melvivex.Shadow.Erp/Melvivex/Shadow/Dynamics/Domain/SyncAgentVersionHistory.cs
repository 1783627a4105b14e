/*
 * Plain entity for sync agent version records: the version, the update time and who made the
 * update, plus the fields it inherits from ErpDomainBase.
 */
using System;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class SyncAgentVersionHistory : ErpDomainBase
    {
        public virtual int Id { get; set; }
        public virtual string Version { get; set; }
        public virtual DateTime UpdatedDate { get; set; }
        public virtual string UpdatedBy { get; set; }
    }
}
