/*
 * Lists what the file selection screen needs from the wizard: a restart, the recent files, the
 * chosen file and a way to choose one.
 */
using System.Collections.Generic;
using System.IO;
using Melvivex.Shadow.DataAccess.Qb.Services;

namespace Melvivex.Shadow.Client.QbSettings.QbConnect
{
    public interface IConfigurationContext
    {
        void Start();

        QbProfileConfiguration SelectedFile { get; }

        IEnumerable<FileInfo> RecentFiles { get; }

        void SelectFile(FileInfo fileInfo);
    }
}
