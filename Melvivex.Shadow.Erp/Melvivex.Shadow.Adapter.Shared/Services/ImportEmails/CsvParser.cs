/*
 * Turns each line of a file into an EntityEmails holding an upper-cased reference id and its
 * addresses. If splitting a line throws ArgumentException or IndexOutOfRangeException, the line is
 * reported through telemetry with its text and left out of the result. Any other exception ends
 * the parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Adapter.Shared.Logging;

namespace Melvivex.Shadow.Adapter.Shared.Services.ImportEmails
{
    public class CsvParser : IImportEmailCsvParser
    {
        private readonly IFileReader _fileReader;
        private readonly SharedTelemetryPublisher _telemetryPublisher;

        public CsvParser(IFileReader fileReader, SharedTelemetryPublisher telemetryPublisher)
        {
            _fileReader = fileReader;
            _telemetryPublisher = telemetryPublisher;
        }

        /// <summary>
        /// Expected format for the CSV file is:
        /// VendorID,{Email1};{Email2};...;{EmailN}.
        /// </summary>
        public IEnumerable<EntityEmails> ParseCsv(string csvFilePath)
        {
            IEnumerable<string> lines = _fileReader.ReadFileLinesIntoEnumerable(csvFilePath);
            var res = new List<EntityEmails>();

            foreach (string line in lines)
            {
                try
                {
                    // The lookahead accepts only a comma followed by an even number of double
                    // quotes up to the end of the line, so commas inside quotes do not split. A
                    // line with no such comma gives one element, and pair[1] then throws
                    // IndexOutOfRangeException.
                    var pair = Regex.Split(line, ",(?=([^\"]*\"[^\"]*\")*[^\"]*$)");
                    var refId = pair[0].ToUpper().Trim();
                    var emails = Regex.Split(pair[1].Trim(), @"[,;]+").Select(x => x.Replace("\"", string.Empty).Trim()).ToList();
                    res.Add(new EntityEmails(refId, emails));
                }
                catch (ArgumentException e)
                {
                    _telemetryPublisher.PublishErrorTelemetry("ParseCsvEmailsArgumentException", e, string.Format("Problematic contact was {0}.", line));
                }
                catch (IndexOutOfRangeException e)
                {
                    _telemetryPublisher.PublishErrorTelemetry("ParseCsvEmailsIndexOutOfRangeException", e, string.Format("Problematic contact was {0}.", line));
                }
            }

            return res;
        }
    }
}
