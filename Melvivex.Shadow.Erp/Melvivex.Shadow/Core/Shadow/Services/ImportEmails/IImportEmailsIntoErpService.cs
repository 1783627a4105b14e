/*
 * Takes a CSV path and a PartnerTypeEnum and returns an ImportEmailResult.
 */
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Core.Shadow.Services.ImportEmails
{
    public interface IImportEmailsIntoErpService
    {
        ImportEmailResult ImportEmails(string csvFilePath, PartnerTypeEnum entityType);
    }
}
