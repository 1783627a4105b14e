using System.Collections.Generic;
using System.Linq;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Adapter.Shared.Properties;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Shadow.Services.ImportEmails;

namespace Melvivex.Shadow.Adapter.Shared.Services.ImportEmails
{
    /// <summary>
    /// Imports the e-mail addresses of a CSV file into the ERP: rows of one partner are merged with the
    /// addresses the ERP holds for it; a partner whose addresses the ERP already holds all of is skipped,
    /// the others get the merged list (the ERP keeps one field of addresses separated by ';'), and the
    /// failures go to a CSV log.
    /// </summary>
    public class ImportEmailsIntoErp : IImportEmailsIntoErpService
    {
        private readonly IImportEmailCsvParser _csvParser;
        private readonly IEmailDeduplicator _deduplicator;
        private readonly IEntityEmailService _entityEmailService;
        private readonly IEmailResultLogger _resultLogger;

        public ImportEmailsIntoErp(IImportEmailCsvParser csvParser, IEmailDeduplicator deduplicator,
            IEntityEmailService entityEmailService, IEmailResultLogger resultLogger)
        {
            csvParser.RequireNotNull("csvParser");
            deduplicator.RequireNotNull("deduplicator");
            entityEmailService.RequireNotNull("entityEmailService");
            resultLogger.RequireNotNull("resultLogger");

            _csvParser = csvParser;
            _deduplicator = deduplicator;
            _entityEmailService = entityEmailService;
            _resultLogger = resultLogger;
        }

        public ImportEmailResult ImportEmails(string csvFilePath, PartnerTypeEnum entityType)
        {
            var fileContacts = _csvParser.ParseCsv(csvFilePath);
            var erpContacts = _entityEmailService.QueryExistingEmails(entityType).ToList();
            var newContacts = _deduplicator.DeduplicateEntityEmails(fileContacts, erpContacts);

            var successCount = 0;
            var failures = new List<string>();
            foreach (var contact in newContacts)
            {
                var held = erpContacts.FirstOrDefault(x => x.RefId == contact.RefId);
                if (held != null && contact.Emails.All(held.Emails.Contains))
                {
                    continue;
                }

                var emails = string.Join(";", contact.Emails);
                var result = _entityEmailService.UpdateEntityEmail(entityType, contact.RefId, emails);
                if (result == Resources.SuccessfulEditEmailResult)
                {
                    successCount++;
                }
                else
                {
                    failures.Add(string.Join(",", contact.RefId, emails, result));
                }
            }

            // The failure log is written only when something failed.
            var errorLogFilePath = failures.Any() ? _resultLogger.LogEmailImportFailures(failures, entityType) : null;
            return new ImportEmailResult(successCount, failures.Count, errorLogFilePath);
        }
    }
}
