/*
 * Takes EntityEmails from a file and from the ERP and returns one resulting sequence.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Core.Shadow.Services.ImportEmails
{
    public interface IEmailDeduplicator
    {
        IEnumerable<EntityEmails> DeduplicateEntityEmails(IEnumerable<EntityEmails> fileContacts, IEnumerable<EntityEmails> erpContacts);
    }
}
