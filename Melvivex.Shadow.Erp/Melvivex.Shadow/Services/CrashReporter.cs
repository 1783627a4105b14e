using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using DORSANO.Sync.Contracts.Telemetry;
using Melvivex.Shadow.Logging.TelemetrySending;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Services
{
    /// <summary>
    /// Sends crash reports to the telemetry service; a report that fails to go is stored, and sent
    /// by <see cref="ProcessFailedCrashReport"/> later.
    /// </summary>
    public class CrashReporter
    {
        private const string RegPattern = "<TransportTelemetryContext ";
        private readonly ITelemetryService _telemetryService;

        public CrashReporter(ITelemetryService telemetryService)
        {
            telemetryService.RequireNotNull("telemetryService");
            _telemetryService = telemetryService;
        }

        public static string CrashReportFilePath
        {
            get { return Path.Combine(CurrentUserPath.MelvivexAppPath, "CrashReport", "CrashReport.xml"); }
        }

        /// <summary>
        /// Sends the report with the user's contact and sign-in; stores it when the send fails.
        /// </summary>
        public bool Send(CrashReport report)
        {
            report.RequireNotNull("report");
            var context = new TransportTelemetryContext
            {
                ApplicationInstanceId = report.ApplicationId,
                ApplicationName = Process.GetCurrentProcess().ProcessName,
                ApplicationVersion = typeof(CrashReporter).Assembly.GetName().Version.ToString(),
                ContextId = Guid.NewGuid(),
                HostName = Environment.MachineName
            };
            var message = new TransportTelemetryMessage { EventName = "SyncAgent.Exception", ErrorType = "Exception", TimestampUtc = DateTime.UtcNow };
            message.Payload.Add("Payload", report.Payload);
            context.Messages.Add(message);
            context.AdditionalData.Add("Contact", report.Contact);
            context.AdditionalData.Add("UserId", report.UserId);
            context.AdditionalData.Add("UserName", report.UserName);
            context.AdditionalData.Add("CompanyId", report.CompanyId);

            try
            {
                _telemetryService.AddTelemetryMessagesAsync(context).Wait();
                return true;
            }
            catch (AggregateException)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(CrashReportFilePath));
                File.AppendAllText(CrashReportFilePath, Serialize(context));
                return false;
            }
        }

        /// <summary>
        /// Sends the stored reports one at a time; a report that fails to go stays on file, with
        /// the ones after it, for a later attempt.
        /// </summary>
        public void ProcessFailedCrashReport()
        {
            if (!File.Exists(CrashReportFilePath))
            {
                return;
            }

            // Reports are appended back to back in one file, so it is split on the root element's
            // opening text.
            var reports = Regex.Split(File.ReadAllText(CrashReportFilePath), RegPattern)
                .Where(r => r.Length > 0).Select(r => RegPattern + r).ToList();
            var sent = 0;
            try
            {
                foreach (var report in reports)
                {
                    _telemetryService.AddTelemetryMessagesAsync(Deserialize(report)).Wait();
                    sent++;
                }
            }
            finally
            {
                var unsent = reports.Skip(sent).ToList();
                if (unsent.Any())
                {
                    File.WriteAllText(CrashReportFilePath, string.Concat(unsent));
                }
                else
                {
                    File.Delete(CrashReportFilePath);
                }
            }
        }

        private static string Serialize(TransportTelemetryContext context)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(typeof(TransportTelemetryContext)).WriteObject(stream, context);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static TransportTelemetryContext Deserialize(string xml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                return (TransportTelemetryContext)new DataContractSerializer(typeof(TransportTelemetryContext)).ReadObject(stream);
            }
        }
    }
}
