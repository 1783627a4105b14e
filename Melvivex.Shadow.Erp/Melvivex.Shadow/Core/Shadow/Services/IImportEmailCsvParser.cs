/*
 * Turns a CSV file path into a sequence of EntityEmails.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IImportEmailCsvParser
    {
        IEnumerable<EntityEmails> ParseCsv(string csvFilePath);
    }
}
