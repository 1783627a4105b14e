using System;
using System.IO;
using System.Linq;
using System.Threading;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using log4net.Config;
using Melvivex.Shadow;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using Melvivex.Shadow.Service;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// Telemetry at start: ApplicationInitializer starts ShadowQb's TelemetryService, which writes what the
    /// program reports on its messenger to the AppLogger; the program's app.config posts that to the
    /// web service stand-in.
    /// </summary>
    [Collection("Start")]
    public class TelemetryTests
    {
        [Fact]
        public void AfterTheStartWhatTheProgramReportsReachesTheServerWithItsData()
        {
            var start = new Start();
            var sent = Start.Server.Telemetry.Count;
            XmlConfigurator.Configure(new FileInfo(typeof(App).Assembly.Location + ".config"));
            try
            {
                // What ApplicationManager.Load does first.
                start.Container.Resolve<ApplicationInitializer>().Initialize();
                // As SelectBillsDownController reports the bills it offers.
                start.Container.Resolve<IMessenger>().Send(new SingleValueTelemetryMessage(new { BillsValid = 2, BillsInvalid = 1 }) { Name = "BillsDownAvailable" });

                var body = Posted(sent, "BillsDownAvailable");
                Assert.Equal("BI", (string)body["Stream"]);
                Assert.Equal(2, (int?)body["Data"]["Value"]?["BillsValid"]);

                // As PullBillsDownController reports a bill that fails to come down, and as
                // UnhandledExceptionViewModel reports an unexpected job failure: each with its data.
                new InvalidOperationException("Vendor not found").LogException(new Bill { InvoiceNumber = "B-17" }, TelemetrySyncDirection.Down);
                body = Posted(sent, "Vendor not found");
                Assert.Equal("Dev", (string)body["Stream"]);
                Assert.Equal("Vendor not found", (string)body["Data"]["ExceptionName"]);
                Assert.Equal("B-17", (string)body["Data"]["ItemInformation"]?["InvoiceNumber"]);
                new UnhandledViewException("Job failed", new InvalidOperationException("Job failed")).LogException();
                body = Posted(sent, "Job failed");
                Assert.Equal("Dev", (string)body["Stream"]);
                Assert.Equal("Job failed", (string)body["Data"]["ExceptionName"]);
                Assert.False(string.IsNullOrEmpty((string)body["Data"]["ErrorCode"]));
            }
            finally
            {
                LogManager.ResetConfiguration();
            }
        }

        private static JToken Posted(int sent, string text)
        {
            string posted = null;
            for (var until = DateTime.UtcNow.AddSeconds(10); posted == null && DateTime.UtcNow < until; Thread.Sleep(20))
                posted = Start.Server.Telemetry.Skip(sent).FirstOrDefault(b => b.Contains(text));
            Assert.NotNull(posted);
            return JObject.Parse(posted)["Body"];
        }
    }
}
