using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.AppUpdate;
using Melvivex.Shadow.Service;
using Melvivex.Shadow.ViewModels;
using Melvivex.ShadowClient.Client.AppUpdate;
using Newtonsoft.Json.Linq;
using RalveVio.Core.VpAuth;
using Xunit;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// The update check as the program runs it after sign-in: the controller the container's
    /// factory makes, against the package the web service stand-in offers.
    /// </summary>
    [Collection("Start")]
    public class UpdateTests
    {
        /// <summary>
        /// The update check reads the version of the entry assembly, which the program, run as
        /// ShadowQb.exe, has and the test host's domain has not: the program is run in the domain,
        /// which makes it the entry assembly; its Main, WPF's App.Run, cannot compile under Mono.
        /// </summary>
        static UpdateTests()
        {
            Assert.Throws<MissingMethodException>(() => AppDomain.CurrentDomain.ExecuteAssembly(typeof(ApplicationManager).Assembly.Location));
        }

        [Fact]
        public void ANewerPackageIsOfferedAndDownloadedWithTheServersBytesAndTheSameVersionOffersNothing()
        {
            var start = new Start();
            Start.Ui.Invoke(() => start.Container.Resolve<MainViewModel>());
            var vp = start.Container.Resolve<IVpSession>();
            var signedIn = Task.Run(() => vp.SignIn());
            start.SignIn("Secret1", 0);
            signedIn.Wait();
            var current = new VersionManager().GetCurrentVersion();
            var bytes = Guid.NewGuid().ToByteArray();
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, bytes);
            var downloads = Path.Combine(Path.GetTempPath(), "Melvivex");
            Directory.CreateDirectory(downloads);
            var before = Directory.GetFiles(downloads);
            try
            {
                Offer(new Version(current.Major, current.Minor, current.Build, current.Revision + 1), file);
                var factory = start.Container.Resolve<IUpdateControllerFactory>();
                var run = Start.Ui.Invoke(() => factory.Resolve(vp).RunAsync());
                var offer = start.Shown<UpdateAvailableViewModel>(r => r.MainRegion);
                offer.Selection = offer.UpdateOptions.Single(o => o.Key == "DownloadAndInstall");
                Start.Ui.Invoke(() => offer.ContinueCommand.Execute(null));
                Assert.True(run.Wait(TimeSpan.FromSeconds(30)));
                Assert.True(run.Result.CloseApp);
                var downloaded = Directory.GetFiles(downloads).Except(before).Single();
                Assert.Equal(bytes, File.ReadAllBytes(downloaded));

                Offer(current, file);
                var again = Start.Ui.Invoke(() => factory.Resolve(vp).RunAsync());
                Assert.True(again.IsCompleted);
                Assert.False(again.Result.CloseApp);
                Assert.IsNotType<UpdateAvailableViewModel>(start.Regions.MainRegion);
            }
            finally
            {
                // The later starts find no newer package.
                Offer(current, file);
            }
        }

        private static void Offer(Version version, string file)
        {
            Start.Server.AddSeed(new JObject { ["package"] = new JObject { ["Version"] = version.ToString(), ["file"] = file } });
        }
    }
}
