using System;

namespace Melvivex.Shadow.Client.Common.Wpf
{
    /// <summary>
    /// Folders of the signed-in user that dialogs open in.
    /// </summary>
    public enum KnownFolder
    {
        MyDocuments
    }

    /// <summary>
    /// Finds the path of a known folder of the signed-in user.
    /// </summary>
    public static class KnownFolders
    {
        public static string GetPath(KnownFolder folder)
        {
            switch (folder)
            {
                case KnownFolder.MyDocuments:
                    return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                default:
                    throw new ArgumentOutOfRangeException(nameof(folder));
            }
        }
    }
}
