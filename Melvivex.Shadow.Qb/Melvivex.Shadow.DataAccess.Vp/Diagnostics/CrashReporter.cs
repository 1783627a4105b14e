/*
 * Sends crash reports to a telemetry service and uses one local file as a queue for reports that
 * could not be sent. Send builds a context from a CrashReport, appends its XML to the file, sends
 * it, and then strips that entry back out of the file. If the send fails, the chain stops and the
 * entry stays on disk. ProcessFailedCrashReport reads the queued entries back, then resends and
 * removes them one at a time. Every step reads the shared _telemetryContext field, so overlapping
 * calls on one instance would overwrite each other's context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;

using DORSANO.Sync.Contracts.Telemetry;

using Melvivex.Shadow.Core.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Diagnostics
{
    public class CrashReporter
    {
        private const string CrashReportFilename = "CrashReport.xml";
        private const string CrashReportPath = "CrashReport";
        /// <summary>
        /// Each serialized context starts with this text. Splitting the file on it separates the
        /// queued reports, and adding it back in front restores each one.
        /// </summary>
        private const string RegPattern = "<TransportTelemetryContext ";
        private readonly string applicationName = Process.GetCurrentProcess().ProcessName;
        private string applicationVersion = Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion;

        /// <summary>
        /// The context currently being built, sent or removed. Send's steps share it, and
        /// ProcessFailedCrashReport replaces it for each queued report.
        /// </summary>
        private TransportTelemetryContext _telemetryContext;

        public CrashReporter()
        {
        }

        public static string CrashReportFilePath
        {
            get { return Path.Combine(Path.Combine(CurrentUserPath.MelvivexAppPath, CrashReportPath), CrashReportFilename); }
        }

        public static string CrashReportDirectory
        {
            get { return Path.Combine(CurrentUserPath.MelvivexAppPath, CrashReportPath); }
        }

        /// <summary>
        /// Only SendCrashReportWorker can return false; the other steps return true or throw. A
        /// failed send therefore leaves the report queued before removal is reached, while file
        /// errors propagate to the caller.
        /// </summary>
        public bool Send(CrashReport report)
        {
            if (CreateCrashReport(report) &&
                WriteCrashReportToFile() &&
                SendCrashReportWorker() &&
                RemoveCrashReportFile())
            {
                return true;
            }

            return false;
        }

        public void ProcessFailedCrashReport()
        {
            List<TransportTelemetryContext> failedReportCrash = RetrieveCrashReportFromFile();
            bool succeeded = true;
            if (failedReportCrash.Any())
            {
                // The loop stops at the first failed send. For example, with three queued reports
                // where the second fails, the first is removed and the second and third stay in
                // the file.
                for (int i = 0; i < failedReportCrash.Count() && succeeded; i++)
                {
                    _telemetryContext = failedReportCrash[i];
                    succeeded = (SendCrashReportWorker() && RemoveCrashReportFile());
                }
            }
        }

        private static List<TransportTelemetryContext> RetrieveCrashReportFromFile()
        {
            if (!File.Exists(CrashReportFilePath))
            {
                return new List<TransportTelemetryContext>();
            }

            string failedReportCrash = File.ReadAllText(CrashReportFilePath);
            if (string.IsNullOrEmpty(failedReportCrash))
            {
                return new List<TransportTelemetryContext>();
            }

            // Text that starts with the prefix splits into an empty leading piece first, and the
            // length filter drops it.
            List<string> strings = Regex.Split(failedReportCrash, RegPattern).Where(r => r.Length > 0)
                .Select(r => RegPattern + r).ToList();
            if (strings.Any())
            {
                // A malformed entry makes Deserialize throw, and the exception propagates out of
                // ProcessFailedCrashReport.
                return strings.Select(x => (TransportTelemetryContext)Deserialize(x, typeof(TransportTelemetryContext))).ToList();
            }

            return new List<TransportTelemetryContext>();
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Documented case, double dispose will not throw exception")]
        private static string Serialize(object obj)
        {
            using (var stream = new MemoryStream())
            using (StreamReader reader = new StreamReader(stream))
            {
                DataContractSerializer s = new DataContractSerializer(obj.GetType());
                s.WriteObject(stream, obj);
                // Writing leaves the position at the end of the stream, so without this rewind
                // ReadToEnd would return an empty string.
                stream.Position = 0;

                return reader.ReadToEnd();
            }
        }

        private static object Deserialize(string xml, Type toType)
        {
            using (Stream stream = new MemoryStream())
            {
                // The text is encoded as UTF-8, matching the bytes that WriteCrashReportToFile
                // stored.
                byte[] data = Encoding.UTF8.GetBytes(xml);
                stream.Write(data, 0, data.Length);
                stream.Position = 0;
                DataContractSerializer deserializer = new DataContractSerializer(toType);
                return deserializer.ReadObject(stream);
            }
        }

        private bool CreateCrashReport(CrashReport report)
        {
            // Only the payload is required. Null user, company or application identifiers are
            // stored as given.
            report.Payload.RequireNotNull("payload");
            // The new ContextId is the key RemoveCrashReportFile searches for to find this report
            // in the queue file.
            _telemetryContext = new TransportTelemetryContext
            {
                ApplicationInstanceId = report.ApplicationId,
                ApplicationName = applicationName,
                ApplicationVersion = applicationVersion,
                ContextId = Guid.NewGuid(),
                HostName = Environment.MachineName
            };
            var message = new TransportTelemetryMessage
            {
                EventName = "VpSyncQb.Exception",
                ErrorType = "Exception",
                TimestampUtc = DateTime.UtcNow,
            };
            message.Payload.Add("Payload", report.Payload);
            _telemetryContext.Messages.Add(message);
            _telemetryContext.AdditionalData.Add("UserId", report.UserId);
            _telemetryContext.AdditionalData.Add("UserName", report.UserName);
            _telemetryContext.AdditionalData.Add("CompanyId", report.CompanyId);

            return true;
        }

        /// <summary>
        /// The report is written before the send, so it stays on disk if sending fails.
        /// </summary>
        private bool WriteCrashReportToFile()
        {
            if (!Directory.Exists(CrashReportDirectory))
            {
                Directory.CreateDirectory(CrashReportDirectory);
            }
            using (FileStream stream = File.Open(CrashReportFilePath, FileMode.OpenOrCreate))
            {
                var serializedTelemetryContext = Serialize(_telemetryContext);
                var encodedReport = Encoding.UTF8.GetBytes(serializedTelemetryContext);
                // OpenOrCreate does not truncate, so moving to the end appends this report after
                // any earlier reports that are still queued.
                stream.Position = stream.Length;
                stream.Write(encodedReport, 0, encodedReport.Length);
            }

            return true;
        }

        /// <summary>
        /// Rewrites the queue file without the current context's entry. If the file is missing or
        /// empty, the whole directory is deleted. If no entries are left after filtering, only the
        /// file is deleted.
        /// </summary>
        private bool RemoveCrashReportFile()
        {
            if (!Directory.Exists(CrashReportDirectory))
            {
                return true;
            }
            if (!File.Exists(CrashReportFilePath))
            {
                Directory.Delete(CrashReportDirectory, true);
                return true;
            }
            string failedReports = File.ReadAllText(CrashReportFilePath);
            if (string.IsNullOrEmpty(failedReports))
            {
                Directory.Delete(CrashReportDirectory, true);
                return true;
            }
            // An entry is dropped if its text contains the current ContextId anywhere, so every
            // entry with that id is removed.
            IEnumerable<string> reportsToKeep = Regex.Split(failedReports, RegPattern)
                    .Where(r => r.Length > 0 &&
                                !r.Contains(_telemetryContext.ContextId.ToString()))
                    .Select(r => RegPattern + r);
            StringBuilder se = new StringBuilder();
            foreach (string s in reportsToKeep)
            {
                se.Append(s);
            }
            var newFailedReports = se.ToString();

            File.Delete(CrashReportFilePath);
            if (!string.IsNullOrEmpty(newFailedReports))
            {
                using (FileStream stream = File.Open(CrashReportFilePath, FileMode.Create))
                {
                    var failedReportCrashBytes = Encoding.UTF8.GetBytes(newFailedReports);
                    stream.Write(failedReportCrashBytes, 0, failedReportCrashBytes.Length);
                }
            }

            return true;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool SendCrashReportWorker()
        {
            try
            {
                // Wait blocks until the send finishes. If the task faults, the exception comes out
                // here and is caught below.
                TelemetryService.Instance.AddTelemetryMessagesAsync(_telemetryContext).Wait();

                return true;
            }
            catch (Exception ex)
            {
                // The failure is written to the Windows Application event log and reported as
                // false, which stops Send's chain before the entry is removed.
                using (var eventLog = new EventLog())
                {
                    eventLog.Source = "Application";
                    eventLog.WriteEntry(ex.ToString(), EventLogEntryType.Error);
                }
                
                return false;
            }
        }
    }
}
