/*
 * Checks the JSON envelope that TelemetryLogger renders through log4net. Each test gets its own
 * repository feeding a MemoryAppender, logs one message and parses the rendered text of the single
 * event. An info message lands at Level.Info in the BI stream, with its value as Data and the
 * machine name as the host. An error message lands at Level.Error in the Dev stream, with its
 * session kept and its error fields gathered under Data.
 */
using System;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Newtonsoft.Json.Linq;
using RalveVio.Telemetry.Messages;
using RalveVio.Telemetry.Services;
using Xunit;

namespace Melvivex.Shadow.Common.Tests.Telemetry
{
    public class TelemetryLoggerTests
    {
        private readonly MemoryAppender _appender = new MemoryAppender();
        private readonly TelemetryLogger _logger;

        public TelemetryLoggerTests()
        {
            // A repository named by a new Guid keeps events from other tests and from the global
            // configuration out of this appender.
            var repository = LogManager.CreateRepository(Guid.NewGuid().ToString());
            BasicConfigurator.Configure(repository, _appender);
            // The logger comes from this repository, so only the MemoryAppender configured above
            // sees what it writes.
            _logger = new TelemetryLogger(LogManager.GetLogger(repository.Name, "TelemetryLogger"));
        }

        /// <summary>
        /// Fails unless exactly one event was logged, then returns it; each use reads the appender
        /// again.
        /// </summary>
        private LoggingEvent Logged => Assert.Single(_appender.GetEvents());

        [Fact]
        public void LogInfo_writes_the_message_as_a_BI_envelope()
        {
            _logger.LogInfo(new SingleValueTelemetryMessage(42) { Name = "SyncAgent.Started" });

            var envelope = JObject.Parse(Logged.RenderedMessage);
            Assert.Equal(Level.Info, Logged.Level);
            Assert.Equal("Info", (string)envelope["LogLevel"]);
            Assert.Equal("SyncAgent.Started", (string)envelope["Body"]["Name"]);
            Assert.Equal("BI", (string)envelope["Body"]["Stream"]);
            Assert.Equal(42, (int)envelope["Body"]["Data"]);
            Assert.Equal(Environment.MachineName, (string)envelope["Body"]["App"]["Host"]);
        }

        [Fact]
        public void LogError_writes_the_error_fields_into_Data()
        {
            _logger.LogError(new ErrorTelemetryMessage<Exception>(new InvalidOperationException("boom"))
            {
                Name = "SyncAgent.Error",
                ErrorName = "SyncFailed",
                ErrorCode = "E42",
                ErrorMessage = "Sync failed",
                LogSteps = new[] { "step 1" },
                Session = new TelemetrySession { CompanyName = "Acme" }
            });

            var envelope = JObject.Parse(Logged.RenderedMessage);
            var data = envelope["Body"]["Data"];
            Assert.Equal(Level.Error, Logged.Level);
            Assert.Equal("Error", (string)envelope["LogLevel"]);
            Assert.Equal("Dev", (string)envelope["Body"]["Stream"]);
            Assert.Equal("Acme", (string)envelope["Body"]["Session"]["CompanyName"]);
            // The message's ErrorName is written under the key ExceptionName, and the exception's
            // own message is nested under Exception.
            Assert.Equal("SyncFailed", (string)data["ExceptionName"]);
            Assert.Equal("E42", (string)data["ErrorCode"]);
            Assert.Equal("Sync failed", (string)data["ErrorMessage"]);
            Assert.Equal("boom", (string)data["Exception"]["Message"]);
            Assert.Equal(new[] { "step 1" }, data["LogSteps"].Select(s => (string)s));
        }
    }
}
