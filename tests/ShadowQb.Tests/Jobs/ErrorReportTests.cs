using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using log4net;
using log4net.Config;
using Melvivex.Shadow;
using Xunit;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// The error report: App's handler logs an unhandled exception as fatal, and the appenders that
    /// the program's app.config sets up post that log to the web service stand-in.
    /// </summary>
    [Collection("Start")]
    public class ErrorReportTests
    {
        [Fact]
        public void AnUnhandledExceptionsFatalLogReachesTheServersTelemetryRoute()
        {
            // Start points the appenders' server settings at the stand-in.
            var server = Start.Server;
            var sent = server.Telemetry.Count;
            // As App's constructor does, but from the program's own config file: the test host's
            // config is not the program's.
            XmlConfigurator.Configure(new FileInfo(typeof(App).Assembly.Location + ".config"));
            try
            {
                // The handler needs nothing the constructor sets up. On the UI thread it logs, then
                // goes on to show the report window, which stops there: WPF is absent.
                var app = FormatterServices.GetUninitializedObject(typeof(App));
                var handler = typeof(App).GetMethod("AppDomainUnhandledException", BindingFlags.NonPublic | BindingFlags.Instance);
                var unhandled = new UnhandledExceptionEventArgs(new InvalidOperationException("Boom"), true);
                var window = Record.Exception(() => Start.Ui.Invoke(() => handler.Invoke(app, new object[] { AppDomain.CurrentDomain, unhandled })));
                Assert.IsType<MissingMethodException>(window?.InnerException?.InnerException);

                Assert.Contains("A fatal exception occurred.", server.Telemetry.Skip(sent));
            }
            finally
            {
                LogManager.ResetConfiguration();
            }
        }
    }
}
