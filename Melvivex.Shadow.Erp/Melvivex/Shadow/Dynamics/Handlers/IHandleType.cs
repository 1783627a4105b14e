/*
 * Lets a handler expose the Type it deals with.
 */
using System;

namespace Melvivex.Shadow.Dynamics.Handlers
{
    public interface IHandleType
    {
        Type Type { get; }
    }
}
