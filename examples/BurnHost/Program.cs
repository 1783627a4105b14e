// Stand-in for the WiX Burn engine, the host program that loads the installer UI (ShadowCastQb).
// It plays the engine's part for a headless run and no more: it loads the bootstrapper application
// through BootstrapperApplicationFactory in an application domain configured by BootstrapperCore.config
// (as Burn's managed host does), answers detect, plan and apply from the bundle description in
// BootstrapperApplicationData.xml, and prints the exit code the application quits with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BurnHost
{
    /// <summary>
    /// Parses the action and switches, creates the engine in the application's own domain, runs it,
    /// then prints each planned package state and the exit code.
    /// </summary>
    public static class Program
    {
        // BurnHost install|uninstall|repair [--installed] [--fail=CODE] [arguments for the application]
        public static int Main(string[] args)
        {
            // args[0] must name a LaunchAction, matched without regard to case. With no arguments
            // this throws before the engine starts.
            var action = (LaunchAction)Enum.Parse(typeof(LaunchAction), args[0], true);
            var failure = args.FirstOrDefault(a => a.StartsWith("--fail="));
            var engine = BurnEngine.Start(AppDomain.CurrentDomain.BaseDirectory);
            // Substring(7) removes the seven characters of "--fail=", so "--fail=1603" gives 1603.
            // All arguments after the first, except those starting with "--", are joined with
            // spaces; e.g. "install a --installed b" passes "a b".
            int exitCode = engine.Run(action, args.Contains("--installed"),
                failure == null ? 0 : int.Parse(failure.Substring(7)),
                string.Join(" ", args.Skip(1).Where(a => !a.StartsWith("--"))));
            foreach (var planned in engine.Planned)
            {
                Console.WriteLine("{0}: {1}", planned.Key, planned.Value);
            }
            Console.WriteLine("exit code: {0}", exitCode);
            return exitCode;
        }
    }

    /// <summary>
    /// Deriving from MarshalByRefObject lets Start build the engine inside the new domain and
    /// return a proxy, so the application's callbacks into the engine stay in that domain.
    /// </summary>
    public class BurnEngine : MarshalByRefObject, IBootstrapperEngine
    {
        const int E_NOTFOUND = unchecked((int)0x80070490);
        const int E_MOREDATA = unchecked((int)0x800700EA);

        /// <summary>
        /// Each value is a long, a string or a Version, depending on which setter or Run stored it;
        /// the getters convert from those types.
        /// </summary>
        readonly Dictionary<string, object> _variables = new Dictionary<string, object>();
        readonly Dictionary<string, RequestState> _planned = new Dictionary<string, RequestState>();
        readonly ManualResetEvent _quit = new ManualResetEvent(false);
        /// <summary>
        /// Run fills this list. Detect, Plan, Apply and GetPackageCount read it, so they rely on
        /// Run having run first.
        /// </summary>
        List<string> _packages;
        IBootstrapperApplication _ba;
        /// <summary>
        /// A single flag that reports every package as present or absent together.
        /// </summary>
        bool _installed;
        int _failCode;
        int _exitCode;

        /// <summary>Creates the engine in a new application domain whose configuration is the application's BootstrapperCore.config.</summary>
        public static BurnEngine Start(string applicationDirectory)
        {
            // Pointing ConfigurationFile at BootstrapperCore.config makes the factory read its
            // settings from that file inside the new domain.
            var setup = new AppDomainSetup
            {
                ApplicationBase = applicationDirectory,
                ConfigurationFile = Path.Combine(applicationDirectory, "BootstrapperCore.config")
            };
            var domain = AppDomain.CreateDomain("BootstrapperApplication", null, setup);
            return (BurnEngine)domain.CreateInstanceAndUnwrap(typeof(BurnEngine).Assembly.FullName, typeof(BurnEngine).FullName);
        }

        /// <summary>Package id to the state the plan requested for it.</summary>
        public Dictionary<string, RequestState> Planned
        {
            get { return _planned; }
        }

        /// <summary>Runs the application headless for the action and returns the code it quits with.
        /// failCode is the Windows error code the apply fails with, or 0.</summary>
        public int Run(LaunchAction action, bool installed, int failCode, string commandLine)
        {
            XNamespace ns = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";
            var data = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BootstrapperApplicationData.xml"));
            // Package ids in document order. This order sets the order of detect and plan
            // callbacks, and Apply reports a failure against the last id.
            _packages = data.Root.Elements(ns + "WixPackageProperties").Select(p => (string)p.Attribute("Package")).ToList();
            _installed = installed;
            _failCode = failCode;
            _variables["WixBundleVersion"] = new Version(1, 0, 0, 0);
            _variables["WixBundleAction"] = (long)action;

            // Command's fields are not public. They are set by reflection on a boxed copy, because
            // calling SetValue on an unboxed struct variable would change only a temporary box.
            object command = new Command();
            typeof(Command).GetField("action", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(command, action);
            typeof(Command).GetField("display", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(command, Display.None);
            typeof(Command).GetField("wzCommandLine", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(command, commandLine);
            var cmd = (Command)command;
            _ba = new BootstrapperApplicationFactory().Create(this, ref cmd);
            // Run itself never calls Detect, Plan or Apply; they run only if the application calls
            // them, and Run just waits for Quit.
            _ba.OnStartup();
            // If Quit is not called within 20 seconds, Run throws instead of returning an exit
            // code.
            if (!_quit.WaitOne(TimeSpan.FromSeconds(20)))
            {
                throw new TimeoutException("The bootstrapper application did not quit.");
            }
            return _exitCode;
        }

        public void Detect(IntPtr hwndParent)
        {
            // The callbacks run on a pool thread, so Detect returns before they fire.
            Task.Run(() =>
            {
                _ba.OnDetectBegin(_installed, _packages.Count);
                foreach (var id in _packages)
                {
                    _ba.OnDetectPackageBegin(id);
                    _ba.OnDetectPackageComplete(id, 0, _installed ? PackageState.Present : PackageState.Absent);
                }
                _ba.OnDetectComplete(0);
            });
        }

        public void Plan(LaunchAction action)
        {
            Task.Run(() =>
            {
                _ba.OnPlanBegin(_packages.Count);
                foreach (var id in _packages)
                {
                    var state = action == LaunchAction.Install ? RequestState.Present
                        : action == LaunchAction.Uninstall ? RequestState.Absent
                        : action == LaunchAction.Repair ? RequestState.Repair : RequestState.None;
                    // The application can change state through the ref parameter; the changed
                    // value is what gets recorded and planned.
                    _ba.OnPlanPackageBegin(id, ref state);
                    _planned[id] = state;
                    // E.g. Install without --installed plans Install. With --installed it requests
                    // Present for a package that is already present, so it plans None. Rollback is
                    // always None.
                    var execute = state == RequestState.Present && !_installed ? ActionState.Install
                        : state == RequestState.Absent && _installed ? ActionState.Uninstall
                        : state == RequestState.Repair && _installed ? ActionState.Repair : ActionState.None;
                    _ba.OnPlanPackageComplete(id, 0, _installed ? PackageState.Present : PackageState.Absent, state, execute, ActionState.None);
                }
                _ba.OnPlanComplete(0);
            });
        }

        public void Apply(IntPtr hwndParent)
        {
            Task.Run(() =>
            {
                _ba.OnApplyBegin();
                _ba.OnProgress(100, 100);
                int status = 0;
                if (_failCode != 0)
                {
                    // OR-ing the code into 0x80070000 sets the high bit, which makes the status
                    // negative. E.g. failCode 5 gives 0x80070005, and codes up to 0xFFFF land
                    // unchanged in the low bits.
                    status = unchecked((int)0x80070000) | _failCode;
                    _ba.OnError(ErrorType.WindowsInstaller, _packages.Last(), _failCode, "Package failed with error " + _failCode, 0, 0, new string[0], 0);
                }
                _ba.OnApplyComplete(status, ApplyRestart.None);
            });
        }

        public void Quit(int dwExitCode)
        {
            // The exit code is written before the event is set, so Run reads it only after Quit
            // has stored it.
            _exitCode = dwExitCode;
            _quit.Set();
        }

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            if (!_variables.ContainsKey(wzVariable)) { return E_NOTFOUND; }
            var value = _variables[wzVariable].ToString() + "\0";
            // If the buffer is too small, the caller gets the length it needs and E_MOREDATA, and
            // nothing is written, so the caller can retry with a larger buffer.
            if (pcchValue < value.Length)
            {
                pcchValue = value.Length;
                return E_MOREDATA;
            }
            Marshal.Copy(value.ToCharArray(), 0, wzValue, value.Length);
            return 0;
        }

        public int GetVariableNumeric(string wzVariable, out long pllValue)
        {
            // A missing name gives 0 together with E_NOTFOUND.
            pllValue = _variables.ContainsKey(wzVariable) ? Convert.ToInt64(_variables[wzVariable]) : 0;
            return _variables.ContainsKey(wzVariable) ? 0 : E_NOTFOUND;
        }

        public int GetVariableVersion(string wzVariable, out long pqwValue)
        {
            pqwValue = _variables.ContainsKey(wzVariable) ? Engine.VersionToLong((Version)_variables[wzVariable]) : 0;
            return _variables.ContainsKey(wzVariable) ? 0 : E_NOTFOUND;
        }

        public void SetVariableNumeric(string wzVariable, long llValue) { _variables[wzVariable] = llValue; }
        /// <summary>
        /// Any setter replaces both the value and its type stored under that name.
        /// </summary>
        public void SetVariableString(string wzVariable, IntPtr wzValue) { _variables[wzVariable] = Marshal.PtrToStringUni(wzValue); }
        public void SetVariableVersion(string wzVariable, long qwValue) { _variables[wzVariable] = Engine.LongToVersion(qwValue); }
        public void Log(LogLevel level, string wzMessage) { Console.WriteLine("[{0}] {1}", level, wzMessage); }
        public void CloseSplashScreen() { }
        public void GetPackageCount(out int pcPackages) { pcPackages = _packages.Count; }

        // The rest of the engine's interface is not used by the application.
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotSupportedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotSupportedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotSupportedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotSupportedException(); }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { throw new NotSupportedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotSupportedException(); }
        public int Elevate(IntPtr hwndParent) { throw new NotSupportedException(); }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotSupportedException(); }
    }
}
