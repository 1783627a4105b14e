/*
 * Lazily streams a text file's lines after the first. The file opens only when enumeration begins
 * and closes when enumeration ends or the enumerator is disposed.
 */
using System.Collections.Generic;
using System.IO;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class FileReader : IFileReader
    {
        public IEnumerable<string> ReadFileLinesIntoEnumerable(string filePath)
        {
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing. A missing file throws on the first MoveNext, not at the call.
            using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var sr = new StreamReader(fs))
            {
                //skip first line 
                sr.ReadLine();

                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    yield return line;
                }
            }
        }
    }
}
