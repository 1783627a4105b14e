/*
 * Wraps one QBFC session manager for a company file path, with its lifecycle tracked in Status.
 * Status is Ready after construction, Open once Connect has opened the connection and begun the
 * session, and Closed after Dispose. Every command from CreateCommand shares this session, its
 * single serializer and the log manager.
 */
using System;
using Interop.QBFC11;
using log4net;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.DataAccess.Qb.Core
{
    /// <summary>
    /// A QBFC session on one company file, opened under the given application name.
    /// </summary>
    public class QbSession : IQbSession
    {
        private readonly string _appName;
        private readonly ILogManager _logManager;
        private readonly ILog _log;
        private readonly QbXmlSerializer _serializer = new QbXmlSerializer();

        public QbSession(string appName, string filePath, ILogManager logManager)
        {
            logManager.RequireNotNull(nameof(logManager));

            _appName = appName;
            Path = filePath;
            _logManager = logManager;
            _log = logManager.GetLogger(GetType());
            Status = QbSessionStatus.Ready;
        }

        public QbSessionStatus Status { get; private set; }

        public string Path { get; }

        /// <summary>
        /// Null until Connect runs. It is internal, so other types in this assembly can reach it.
        /// </summary>
        internal QBSessionManager InnerSessionManager { get; private set; }

        public void Connect()
        {
            _log.InfoFormat("Opening QuickBooks session as {0} on {1}", _appName, Path);
            InnerSessionManager = new QBSessionManager();
            InnerSessionManager.OpenConnection(string.Empty, _appName);
            // A null Path is passed as an empty string. Status becomes Open only if both calls
            // before it return without throwing.
            InnerSessionManager.BeginSession(Path ?? string.Empty, ENOpenMode.omDontCare);
            Status = QbSessionStatus.Open;
        }

        public IQbCommand CreateCommand()
        {
            return new QbCommand(this, _serializer, _logManager);
        }

        public void Dispose()
        {
            // Ending and closing happen only from Open, so disposing a session that never
            // connected, or disposing twice, makes no QBFC calls.
            if (Status == QbSessionStatus.Open)
            {
                InnerSessionManager.EndSession();
                InnerSessionManager.CloseConnection();
            }

            Status = QbSessionStatus.Closed;
        }
    }
}
