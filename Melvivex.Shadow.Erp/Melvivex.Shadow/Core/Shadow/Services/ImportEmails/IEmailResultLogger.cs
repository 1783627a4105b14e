/*
 * Takes the failed email strings and the partner type and returns a string.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.BusEvents;

namespace Melvivex.Shadow.Core.Shadow.Services.ImportEmails
{
    public interface IEmailResultLogger
    {
        string LogEmailImportFailures(IList<string> failedEmails, PartnerTypeEnum entityType);
    }
}
