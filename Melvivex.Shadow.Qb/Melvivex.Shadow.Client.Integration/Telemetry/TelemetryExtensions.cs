/*
 * Builds error telemetry for an exception (alone, with one item, or with a list of items), fills
 * the shared fields, attaches a tail of the local log file and publishes the message on the
 * default MvvmLight messenger. The log is read in full and reversed to newest first. It is then
 * cut to today's timestamped lines after the last startup and trimmed to what remains of a
 * 9000-character budget once the message's own JSON is counted. Finally it is restored to file
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Workflow;

namespace Melvivex.Shadow.Client.Integration.Telemetry
{
    public static class TelemetryExtensions
    {
        /// <summary>
        /// Shared budget: the message's serialized length is subtracted first, so a 1200-character
        /// message leaves 7800 characters for log lines.
        /// </summary>
        private const int MaxLogCharacterLength = 9000;

        public static void LogException<T>(
            this T ex,
            TelemetrySyncDirection? direction = null) 
            where T : Exception
        {
            var message = new ErrorTelemetryMessage<Exception>(ex) { Direction = direction };
            FillErrorTelemetryMessage(message);
            Messenger.Default.Send(message);
        }

        public static void LogException<T, TItem>(
            this T ex, 
            TItem item, 
            TelemetrySyncDirection? direction = null)
            where T : Exception
            where TItem : ITelemeterizable
        {
            var message = new ItemErrorTelemetryMessage<Exception, ITelemeterizable>(ex, item) { Direction = direction };
            FillErrorTelemetryMessage(message);
            Messenger.Default.Send(message);
        }

        public static void LogException<T, TItemList>(
            this T ex, 
            TelemetrySyncDirection direction, 
            TItemList items)
            where T : Exception
            where TItemList : IEnumerable<ITelemeterizable>
        {
            var message = new ItemsErrorTelemetryMessage<Exception, IEnumerable<ITelemeterizable>>(ex, items) { Direction = direction };
            FillErrorTelemetryMessage(message);
            Messenger.Default.Send(message);
        }

        private static void FillErrorTelemetryMessage<T>(this ErrorTelemetryMessage<T> message)
            where T : Exception
        {
            message.Name = "VpSyncQb.Error";
            message.Session = TelemetryContextProvider.TelemetrySession;
            message.ContextId = TelemetryContextProvider.ContextId;

            var displayableException = message.Exception as IDisplayableException;
            if (displayableException != null)
            {
                message.ErrorCode = displayableException.ErrorCode;
                message.ErrorMessage = displayableException.UserFriendlyErrorMessage;
            }

            try
            {
                // Serialized before this assignment, so the length covers every field except the
                // log steps. Any failure, such as a missing log file, becomes a single log step
                // describing the exception instead of reaching the caller.
                message.LogSteps = GetLogLines(JsonConvert.SerializeObject(message).Length);
            }
            catch (Exception ex)
            {
                message.LogSteps = new[] {string.Format("Exception thrown getting log steps: {0}", ex)};
            }
        }

        private static IEnumerable<string> GetLogLines(int characterCount)
        {
            var logLines = ReadLogLinesFromFile();
            // Newest lines first, so pruning and truncation keep the most recent lines.
            logLines.Reverse();

            var filteredLogLines = PruneLog(logLines);

            var charactersRemaining = MaxLogCharacterLength - characterCount;
            var truncatedLogLines = TruncateLog(filteredLogLines, charactersRemaining).ToList();
            truncatedLogLines.Reverse();
            return truncatedLogLines;
        }

        private static IEnumerable<string> PruneLog(List<string> logLines)
        {
            // Keeps only lines that begin with a yyyy-MM-dd date, dropping undated continuation
            // text.
            logLines = logLines.Where(l => Regex.IsMatch(l, @"^[0-9]{4}-[0-9]{2}-[0-9]{2}")).ToList();

            // Scanning newest first, the first line that ends with Application Startup or is not
            // dated today marks the cut and is itself excluded. Example: [today, today, today
            // Application Startup, yesterday] gives index 2 and keeps two lines. With no such
            // line, all lines are kept.
            var breakIndex = logLines.FindIndex(
                l => l.EndsWith("Application Startup") || (!l.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"))));

            if (breakIndex < 0)
            {
                return logLines;
            }

            return logLines.Take(breakIndex);
        }

        private static List<string> ReadLogLinesFromFile()
        {
            var logLines = new List<string>();

            var userProfileData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // FileMode.Open throws when the file is absent; the caller turns that into a log step.
            using (var stream = new FileStream($@"{userProfileData}\Melvivex\Logs\vpsynclog.txt", FileMode.Open, FileAccess.Read))
            {
                using (var sr = new StreamReader(stream))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        logLines.Add(line);
                    }
                }
            }
            return logLines;
        }

        private static IEnumerable<string> TruncateLog(IEnumerable<string> logLines, int charactersRemaining)
        {
            foreach (var line in logLines)
            {
                charactersRemaining -= line.Length;
                // Length is subtracted before yielding, so the first line that would leave zero or
                // fewer characters ends the sequence, even if later, shorter lines would fit.
                // Example: with 100 left, lines of 60 and 50 yield only the first. A non-positive
                // starting budget yields nothing.
                if (charactersRemaining <= 0)
                {
                    break;
                }

                yield return line;
            }
        }
    }
}
