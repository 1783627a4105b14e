/*
 * Queries and updates emails per partner type; IERPRepository inherits both members.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Core.Shadow.Services.ImportEmails
{
    public interface IEntityEmailService
    {
        IEnumerable<EntityEmails> QueryExistingEmails(PartnerTypeEnum entityType);
        /// <summary>
        /// Takes an entity key and an address and returns a string, not a success flag.
        /// </summary>
        string UpdateEntityEmail(PartnerTypeEnum entityType, string entityKey, string emailAddress);
    }
}
