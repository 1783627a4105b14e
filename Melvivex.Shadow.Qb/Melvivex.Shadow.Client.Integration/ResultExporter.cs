using System;
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Core.Extensions;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using RalveVio.Core.Utility.Csv;
using RalveVio.Core.VpAuth;
using Melvivex.Shadow.Client.Integration.Workflow;
using log4net;
using System.IO;

namespace Melvivex.Shadow.Client.Integration
{
    /// <summary>Exporter class to write sync results to .csv file.</summary>
    public class ResultExporter : IResultExporter
    {
        private readonly ICsvExport _csvExport;
        private readonly IVpSession _vpSession;
        private readonly ILog _log;
        private readonly IWorkflowManager _workflowManager;
        public string FailedRecordsFilePath { get; private set; } = string.Empty;
        public string SuccessfulRecordsFilePath { get; private set; } = string.Empty;

        /// <summary>Constructs an instance of ResultExporter from ICsvExport, ILogManager, IVpSession and IWorkflowManager.</summary>
        /// <param name="csvExport">Csv export provider.</param>
        /// <param name="logManager">Log manager.</param>
        /// <param name="vpSession">System session.</param>
        /// <param name="workflowManager">Workflow manager.</param>
        public ResultExporter(ICsvExport csvExport, ILogManager logManager, IVpSession vpSession, IWorkflowManager workflowManager)
        {
            _csvExport = csvExport;
            _vpSession = vpSession;
            _workflowManager = workflowManager;
            logManager.RequireNotNull("logManager");
            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        /// Runs Export on a worker thread through the workflow manager, so cancellation stays
        /// disabled for the whole export.
        /// </summary>
        public async Task ExportAsync<T>(T[] entities, string typePrefix, Func<T, bool> isSuccess)
        {
            await _workflowManager.RunAsync(() => Export(entities, typePrefix, isSuccess));
        }

        /// <summary>Exports successful and failed records to .csv file.</summary>
        /// <typeparam name="T">Type of the synced record.</typeparam>
        /// <param name="entities">List of synced records.</param>
        /// <param name="typePrefix">Type of the record being exported e.g. Customer.</param>
        /// <param name="isSuccess">Predicate function for determining success.</param>
        public void Export<T>(T[] entities, string typePrefix, Func<T, bool> isSuccess)
        {
            try
            {
                var companyName = _vpSession.CompanyName;
                
                // Files go under the roaming application data folder, in Melvivex\History\, with a
                // trailing separator added by hand.
                var exportDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Melvivex") + "\\History\\";

                // Creating the directory only when it is missing lets the first export on a
                // machine succeed.
                if (!Directory.Exists(exportDirectoryPath))
                {
                    Directory.CreateDirectory(exportDirectoryPath);
                }

                // The doubled braces leave a literal {0} placeholder for string.Format to fill
                // with Success or Failure, e.g. 20240101_093000_Acme_Customer_Success.csv. The
                // timestamp has second precision, so two exports of the same type within one
                // second share a name.
                var filePathTemplate = $@"{DateTime.Now:yyyyMMdd_HHmmss}_{companyName.RemoveIllegalFileNameChars()}_{typePrefix}_{{0}}.csv";

                // isSuccess is evaluated twice per entity, once here and once for failures, so it
                // should be side-effect free and return the same answer both times.
                var successList = entities
                    .Where(isSuccess)
                    .ToArray();

                // No success file is written for an empty set, and SuccessfulRecordsFilePath then
                // keeps the path from any earlier export.
                if (successList.Any())
                {
                    SuccessfulRecordsFilePath = Path.Combine(exportDirectoryPath, string.Format(filePathTemplate, "Success"));
                    _csvExport.Export(successList.Cast<object>(), SuccessfulRecordsFilePath, "No data available.");
                }

                var failureList = entities
                    .Where(x => !isSuccess(x))
                    .ToArray();

                // Same rule for failures: FailedRecordsFilePath changes only when at least one
                // record failed.
                if (failureList.Any())
                {
                    FailedRecordsFilePath = Path.Combine(exportDirectoryPath, string.Format(filePathTemplate, "Failure"));
                    _csvExport.Export(failureList.Cast<object>(), FailedRecordsFilePath, "No data available.");
                }
            }
            catch (Exception ex)
            {
                _log.Error($"Unable to export sync results to csv.", ex);
            }
        }
    }
}
