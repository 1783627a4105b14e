/*
 * Writes failed email imports to a CSV file in the archive path and returns that file's name. The
 * name comes from a resource template filled with the archive path, the local time and the entity
 * type. It is built and returned even when the list is null and no file is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Melvivex.Shadow.Adapter.Shared.Properties;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Shadow.Services.ImportEmails;

namespace Melvivex.Shadow.Adapter.Shared.Services.ImportEmails
{
    public class EmailResultLogger : IEmailResultLogger
    {
        private readonly IErpSettingsContext _erpSettingsContext;

        public EmailResultLogger(IErpSettingsContext erpSettingsContext)
        {
            _erpSettingsContext = erpSettingsContext;
        }

        public string LogEmailImportFailures(IList<string> failedEmails, PartnerTypeEnum entityType)
        {
            // hh is the 12-hour clock with no AM/PM marker, so 13:05:09 becomes 010509 in the
            // name.
            var fileName = string.Format(
                Resources.ImportEmailsToErpFailureFileNameTemplate,
                _erpSettingsContext.ArchivePath,
                DateTime.Now.ToString("yyyyMMdd_hhmmss"),
                entityType);

            if (failedEmails != null)
            {
                var header = string.Format(
                    @"{0} ID,Email,Message" + Environment.NewLine,
                    entityType);

                // WriteAllText replaces any existing file with the header, for example 'Vendor
                // ID,Email,Message'. AppendAllLines then adds each failure on its own line after
                // it.
                File.WriteAllText(fileName, header);
                File.AppendAllLines(fileName, failedEmails);
                return fileName;
            }

            return fileName;
        }
    }
}
