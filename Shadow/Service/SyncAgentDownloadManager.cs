using System;
using System.Diagnostics;
using System.Windows.Forms;
using log4net;
using Melvivex.Shadow.CommonUI.Wpf;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Properties;
using CommonServiceLocator;
using Melvivex.Shadow.OAuth;

namespace Melvivex.Shadow.Service
{
    /// <summary>
    /// Chooses which download manager runs through a replaceable static Instance. The default
    /// implementation asks for a save location and, when one is chosen, requests the agent download
    /// with itself as the progress handler. It launches the saved installer on success and shuts
    /// the application down. Cancelling the dialog also shuts the application down.
    /// </summary>
    public abstract class SyncAgentDownloadManager
    {
        private static readonly SyncAgentDownloadManager _default = new DefaultSyncAgentDownloadManager();
        private static SyncAgentDownloadManager _current = _default;

        public static SyncAgentDownloadManager Instance
        {
            get { return _current; }
            // Assigning null restores the default manager, so Instance is never null.
            set { _current = value ?? _default; }
        }

        public static void DownloadOnly()
        {
            Instance.ExecuteDownloadOnly();
        }

        public abstract void ExecuteDownloadOnly();
    }

    /// <summary>
    /// Default class able to download and install a sync agent 
    /// </summary>
    internal class DefaultSyncAgentDownloadManager : SyncAgentDownloadManager, IDownloadAgentHandler
    {
        private const string InstallerDefaultExtension = "exe";

        private readonly ILog _log;

        public DefaultSyncAgentDownloadManager()
        {
            _log = LogManager.GetLogger(GetType());
        }

        public void HandleDownloadProgress(int percentage)
        {
            // Logs only at multiples of ten: 30 is logged, 35 is not.
            if (percentage % 10 == 0)
            {
                _log.InfoFormat("Downloading... {0}%", percentage);
            }
        }

        public void HandleDownloadSuccess()
        {
            // Runs the file chosen in ExecuteDownloadOnly, then closes the application.
            Process.Start(TargetFileName);
            CloseApp();
        }

        public string TargetFileName { get; private set; }

        public override void ExecuteDownloadOnly()
        {
            // Cleared first, so a cancelled dialog leaves it null and the download below is
            // skipped.
            TargetFileName = null;
            using (var saveDlg = new SaveFileDialog())
            {
                saveDlg.AddExtension = true;
                saveDlg.DefaultExt = InstallerDefaultExtension;
                saveDlg.FileName = Resources.SaveInstallerDefaultFileName;
                saveDlg.Filter = Resources.SaveInstallerFilter;
                saveDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                saveDlg.OverwritePrompt = true;
                if (saveDlg.ShowDialog() == DialogResult.OK)
                {
                    TargetFileName = saveDlg.FileName;
                }
                else
                {
                    // Cancelling the save dialog starts shutdown instead of returning to the
                    // caller with nothing chosen.
                    CloseApp();
                }
            }

            if (!string.IsNullOrWhiteSpace(TargetFileName))
            {
                ExecuteDownload();
            }
        }

        private static void CloseApp()
        {
            // The shutting-down flag is set before the closer runs, so the context already reports
            // shutdown while the app closes.
            ServiceLocator.Current.GetInstance<ISyncAgentContext>().SetIsShuttingDown(true);
            ServiceLocator.Current.GetInstance<IApplicationCloser>().Execute();
        }

        private void ExecuteDownload()
        {
            // The wait cursor lasts only until Execute returns. The request reports back through
            // this object's HandleDownloadProgress and HandleDownloadSuccess.
            using (WithCursor.Wait())
            {
                ServiceLocator.Current.GetInstance<IDownloadAgentRequest>()
                    .Execute(this);
            }
        }
    }
}
