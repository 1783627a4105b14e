/*
 * A recent file offered in the selection list, wrapping its FileInfo.
 */
using System.IO;

namespace Melvivex.Shadow.Client.QbSettings.QbConnect
{
    public class StandardFileOption : IFileOption
    {
        public FileInfo Info { get; set; }
    }
}
