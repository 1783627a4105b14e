using System;
using System.IO;
using Xunit;

namespace Melvivex.Shadow.Erp.Tests
{
    /// <summary>
    /// The program as it runs in the test domain, set up once before a test composes it: the user's folder (the
    /// agent's settings, extensions and archive) is a fresh temporary folder, and the program, Shadow.exe, is the
    /// domain's entry assembly, from which the agent reads its version (FileVersionExtractor). The program is run
    /// in the domain for that; its Main, WPF's App.Run, cannot compile under Mono.
    /// </summary>
    internal static class AgentProgram
    {
        public static readonly string UserFolder = Path.Combine(Path.GetTempPath(), "Shadow.Tests." + Guid.NewGuid().ToString("N"));

        static AgentProgram()
        {
            // Before anything reads the agent's settings (UserSettings keeps the first it loads); APPDATA for the log
            // file the program's log4net configuration names.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", UserFolder);
            Environment.SetEnvironmentVariable("APPDATA", UserFolder);
            Assert.Throws<MissingMethodException>(() => AppDomain.CurrentDomain.ExecuteAssembly(typeof(ApplicationBootstrapper).Assembly.Location));
        }

        public static void Prepare()
        {
        }
    }
}
