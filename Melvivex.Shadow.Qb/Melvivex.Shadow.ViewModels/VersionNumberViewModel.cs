namespace Melvivex.Shadow.ViewModels
{
    using System.Diagnostics;
    using System.Reflection;
    using GalaSoft.MvvmLight;

    /// <summary>
    /// The version of the running program as shown to the user, e.g. "v1.2.3.4". The Shadow sync
    /// agent has its own copy over the ERP view-model base; this one serves ShadowQb.
    /// </summary>
    public class VersionNumberViewModel : ObservableObject
    {
        public VersionNumberViewModel()
        {
            // The file version of the program that was started; the entry assembly is missing
            // under some hosts, then this library's version is shown.
            var assembly = Assembly.GetEntryAssembly() ?? typeof(VersionNumberViewModel).Assembly;
            VersionNumber = "v" + FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;
        }

        public string VersionNumber { get; private set; }
    }
}
