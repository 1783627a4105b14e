/*
 * Takes a file path and returns its lines as a string sequence.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IFileReader
    {
        IEnumerable<string> ReadFileLinesIntoEnumerable(string filePath);
    }
}
