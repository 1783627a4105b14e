/*
 * Lets an exception expose a display name and a list of instructions.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Exceptions
{
    public interface IActionableException
    {
        string ExceptionDisplayName { get; }
        List<string> Instructions { get; }
    }
}
