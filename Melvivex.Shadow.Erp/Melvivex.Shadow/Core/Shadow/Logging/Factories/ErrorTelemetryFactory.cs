/*
 * Builds error telemetry messages for an exception, with or without a list of items. Both Make
 * overloads share FillCommonFields, which sets the name and error details and then attaches recent
 * log lines. Those lines come from the local log file, kept only for today since the last
 * application startup, and cut to fit within a 9000-character budget after the serialized
 * message's own size. Any failure while reading the log is turned into a single log entry
 * describing the exception.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders;
using RalveVio.Telemetry;
using RalveVio.Telemetry.Messages;
using System;
using System.Diagnostics.CodeAnalysis;
using static System.Environment;
using System.IO;
using Newtonsoft.Json;

namespace Melvivex.Shadow.Core.Shadow.Logging.Factories
{
    public class ErrorTelemetryFactory : IErrorTelemetryFactory
    {
        /// <summary>
        /// Budget for the serialized message plus its log lines; the log gets whatever the message
        /// leaves over.
        /// </summary>
        private const int MaxLogCharacterLength = 9000;

        public ErrorTelemetryMessage<Exception> Make(ExceptionInformation exceptionInformation, Exception ex)
        {
            var message = new ErrorTelemetryMessage<Exception>(ex);
            FillCommonFields(message, exceptionInformation);
            return message;
        }

        public ItemsErrorTelemetryMessage<Exception, IEnumerable<ITelemeterizable>> Make(ExceptionInformation exceptionInformation, Exception ex, IEnumerable<ITelemeterizable> items)
        {
            var message = new ItemsErrorTelemetryMessage<Exception, IEnumerable<ITelemeterizable>>(ex, items);
            FillCommonFields(message, exceptionInformation);

            return message;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void FillCommonFields<T>(T telemetryMessage, ExceptionInformation exceptionInformation)
            where T : ErrorTelemetryMessage<Exception>
        {
            telemetryMessage.Name = "SyncAgent.Error";

            // A null exceptionInformation leaves the error code, message and name unset, and the
            // message is still returned.
            if (exceptionInformation != null)
            {
                telemetryMessage.ErrorCode = exceptionInformation.ErrorCode;
                telemetryMessage.ErrorMessage = exceptionInformation.ErrorMessage;
                telemetryMessage.ErrorName = exceptionInformation.Name;
            }

            try
            {
                // The message is measured before LogSteps is filled, so the leftover budget
                // excludes the log lines themselves.
                var messageAcrossDiskCharacterLength = JsonConvert.SerializeObject(telemetryMessage).Length;
                telemetryMessage.LogSteps = GetLogLines(messageAcrossDiskCharacterLength);
            }
            catch (Exception ex)
            {
                // Errors such as a missing log file or a failed serialization end up here, so Make
                // still returns a message.
                telemetryMessage.LogSteps = new[] { $"Exception thrown getting log steps: {ex}" };
            }
        }

        private static IEnumerable<string> GetLogLines(int characterCount)
        {
            var logLines = ReadLogLinesFromFile();
            // Reversing puts the newest lines first, so pruning and truncating keep the most
            // recent entries; the final reverse restores date order.
            logLines.Reverse();

            var prunedLog = PruneLog(logLines);
            // If the message is already 9000 characters or more, this is zero or less and no log
            // lines are kept.
            var charactersRemaining = MaxLogCharacterLength - characterCount;
            var truncatedLog = TruncateLog(prunedLog, charactersRemaining)
                .ToList();

            truncatedLog.Reverse();
            return truncatedLog;
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        private static List<string> ReadLogLinesFromFile()
        {
            var logLines = new List<string>();
            var appData = GetFolderPath(SpecialFolder.ApplicationData);

            // FileMode.Open throws when the file is absent; FillCommonFields catches it.
            using (var fs = new FileStream(
                $@"{appData}\Melvivex\Sync Agent\logs\log.txt",
                FileMode.Open,
                FileAccess.Read))
            using (var sr = new StreamReader(fs))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    logLines.Add(line);
                }
            }

            return logLines;
        }

        private static IEnumerable<string> PruneLog(List<string> logLines)
        {
            // Keeps only lines starting with a yyyy-MM-dd date, so lines without one, such as
            // stack trace continuations, are dropped.
            logLines = logLines.Where(l => Regex.IsMatch(l, "^[0-9]{4}-[0-9]{2}-[0-9]{2}"))
                .ToList();

            // Scanning newest first, this finds the first line that is a startup line or is not
            // from today; only the lines before it are kept, so the result covers today since the
            // latest startup, without the startup line itself.
            var ousterOfToday = logLines.FindIndex(l => l.EndsWith("Application Startup") || !l.StartsWith(DateTime.Now.ToString("yyyy-MM-dd")));
            return ousterOfToday < 0 ? logLines : logLines.Take(ousterOfToday);
        }

        private static IEnumerable<string> TruncateLog(IEnumerable<string> logLines, int charactersRemaining)
        {
            foreach (var line in logLines)
            {
                // Line lengths are counted without line breaks. With a budget of 100 and lines of
                // 40, 50 and 30, the remaining counts are 60 and 10, so both lines are kept; the
                // third goes to -20, and the loop stops there.
                charactersRemaining -= line.Length;
                if (charactersRemaining <= 0)
                {
                    break;
                }

                yield return line;
            }
        }
    }
}
