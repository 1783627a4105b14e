using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Melvivex.Shadow;
using Xunit;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// The error report: App's handler sends an unhandled exception through the crash reporter to
    /// the web service stand-in's telemetry route.
    /// </summary>
    [Collection("Start")]
    public class ErrorReportTests
    {
        [Fact]
        public void AnUnhandledExceptionReachesTheServersTelemetryRouteWithItsTypeAndMessage()
        {
            // Start points the reporter's server settings at the stand-in.
            var server = Start.Server;
            var sent = server.Telemetry.Count;
            // The handler needs nothing the constructor sets up. On the UI thread it logs and
            // reports, then goes on to show the report window, which stops there: WPF is absent.
            var app = FormatterServices.GetUninitializedObject(typeof(App));
            var handler = typeof(App).GetMethod("AppDomainUnhandledException", BindingFlags.NonPublic | BindingFlags.Instance);
            var unhandled = new UnhandledExceptionEventArgs(new InvalidOperationException("Boom"), true);
            var window = Record.Exception(() => Start.Ui.Invoke(() => handler.Invoke(app, new object[] { AppDomain.CurrentDomain, unhandled })));
            Assert.IsType<MissingMethodException>(window?.InnerException?.InnerException);

            Assert.Contains(server.Telemetry.Skip(sent), t => t.Contains("System.InvalidOperationException: Boom"));
        }
    }
}
