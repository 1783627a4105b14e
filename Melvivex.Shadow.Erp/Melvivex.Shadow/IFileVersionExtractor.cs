/*
 * Contract for a one-step operation whose result comes back as a string.
 */
using System.Diagnostics;
using System.Reflection;

namespace Melvivex.Shadow
{
    public interface IFileVersionExtractor
    {
        string Execute();
    }
}
