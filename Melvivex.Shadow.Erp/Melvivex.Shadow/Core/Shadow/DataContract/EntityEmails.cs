/*
 * Pairs an entity reference id with its email addresses; both are set once in the constructor and
 * read-only afterwards.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Core.Shadow.DataContract
{
    public class EntityEmails
    {
        public EntityEmails(string refId, IEnumerable<string> emails)
        {
            RefId = refId;
            Emails = emails;
        }

        public string RefId { get; private set; }
        public IEnumerable<string> Emails { get; private set; }
    }
}
