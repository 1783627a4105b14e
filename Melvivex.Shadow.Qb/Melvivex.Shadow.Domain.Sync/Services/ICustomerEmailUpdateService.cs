/*
 * Updates email addresses in one batch, keyed by Guid identifier.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface ICustomerEmailUpdateService
    {
        void UpdateEmails(Dictionary<Guid, string> idEmails);
    }
}
