/*
 * Runs the bootstrapper application headless through the BurnHost engine and checks the exit code
 * and the request state planned for each package on install, uninstall, repair and a failed apply.
 * Each test starts a new engine rooted at the test assembly's folder.
 */
using System;
using System.IO;
using BurnHost;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace Melvivex.ShadowCastQb.Tests
{
    // ShadowBootstrapper run headless by the BurnHost engine on the bundle in BootstrapperApplicationData.xml:
    // QbSdk (a prerequisite) and ShadowQb.
    public class HeadlessInstallTests
    {
        static BurnEngine StartEngine()
        {
            // CodeBase is a file URI. LocalPath turns it into a file path, and its directory is
            // where the bundle data is read from.
            return BurnEngine.Start(Path.GetDirectoryName(new Uri(typeof(HeadlessInstallTests).Assembly.CodeBase).LocalPath));
        }

        [Fact]
        public void Install_plans_the_packages_present_and_quits_0()
        {
            var engine = StartEngine();
            Assert.Equal(0, engine.Run(LaunchAction.Install, false, 0, ""));
            Assert.Equal(RequestState.Present, engine.Planned["QbSdk"]);
            Assert.Equal(RequestState.Present, engine.Planned["ShadowQb"]);
        }

        [Fact]
        public void Uninstall_plans_the_program_absent_keeps_the_prerequisite_and_quits_0()
        {
            var engine = StartEngine();
            Assert.Equal(0, engine.Run(LaunchAction.Uninstall, true, 0, ""));
            Assert.Equal(RequestState.Absent, engine.Planned["ShadowQb"]);
            // None means that uninstalling the program leaves the prerequisite unplanned, so it
            // stays installed.
            Assert.Equal(RequestState.None, engine.Planned["QbSdk"]);
        }

        [Fact]
        public void Repair_quits_0()
        {
            var engine = StartEngine();
            Assert.Equal(0, engine.Run(LaunchAction.Repair, true, 0, ""));
            Assert.Equal(RequestState.Repair, engine.Planned["ShadowQb"]);
        }

        [Fact]
        public void Failed_apply_quits_with_the_failure_code()
        {
            // This is the same install launch as the first test, but with 1603 instead of 0 in the
            // third argument. The exit code is then the negative int whose bits are 0x80070643,
            // not 0.
            Assert.Equal(unchecked((int)0x80070643), StartEngine().Run(LaunchAction.Install, false, 1603, ""));
        }
    }
}
