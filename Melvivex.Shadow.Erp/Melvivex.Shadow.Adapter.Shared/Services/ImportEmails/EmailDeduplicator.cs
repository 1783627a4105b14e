/*
 * Merges emails imported from a file with the emails already known for the same reference ids.
 * File entries with the same RefId are first folded into one entry with distinct emails. Each
 * merged entry then gets the union with the matching ERP entry's emails, if there is one. A null
 * file list gives an empty result.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.Services.ImportEmails;

namespace Melvivex.Shadow.Adapter.Shared.Services.ImportEmails
{
    public class EmailDeduplicator : IEmailDeduplicator
    {
        public IEnumerable<EntityEmails> DeduplicateEntityEmails(
            IEnumerable<EntityEmails> fileContacts,
            IEnumerable<EntityEmails> erpContacts)
        {
            var res = new List<EntityEmails>();

            if (fileContacts == null)
            {
                return res;
            }

            // Example: file rows V01 [a,b] and V01 [b,c] become V01 [a,b,c]. RefIds and emails
            // compare with ordinal, case-sensitive equality.
            fileContacts = fileContacts
                .GroupBy(x => x.RefId)
                .Select(g => new EntityEmails(g.Key, g.SelectMany(e => e.Emails).Distinct().ToArray()))
                .ToList();

            foreach (var contact in fileContacts)
            {
                IEnumerable<string> emails = null;

                // A null erpContacts throws ArgumentNullException here. Two ERP entries with this
                // RefId make SingleOrDefault throw InvalidOperationException.
                if (erpContacts.Any(x => x.RefId == contact.RefId))
                {
                    emails = erpContacts.SingleOrDefault(x => x.RefId == contact.RefId).Emails;
                }

                // Union keeps the file emails first and then adds unseen ERP ones, so [a,b,c] with
                // ERP [c,d] gives [a,b,c,d].
                res.Add(emails != null
                    ? new EntityEmails(contact.RefId, contact.Emails.Union(emails))
                    : new EntityEmails(contact.RefId, contact.Emails.Distinct()));
            }

            return res;
        }
    }
}
