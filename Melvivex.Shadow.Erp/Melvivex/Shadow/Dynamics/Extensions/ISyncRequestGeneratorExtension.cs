using System;
using Melvivex.Shadow.Dynamics.Handlers;
using Melvivex.Shadow.Dynamics.Handlers.RequestGenerators;

namespace Melvivex.Shadow.Dynamics.Extensions
{
    /// <summary>
    /// Marker type returned when a generator declares no handled type, so callers get a non-null
    /// Type to compare or key on.
    /// </summary>
    public class HandlingNoType
    {
    }

    public static class SyncRequestGeneratorExtensions
    {
        /// <summary>
        /// Attempts to get the Type from the IHandleType interface and if it
        /// isn't implemented it returns the HandlingNoType type.
        /// </summary>
        /// <param name="syncRequestGenerator"></param>
        /// <returns></returns>
        public static Type GetTypeHandled(this ISyncRequestGenerator syncRequestGenerator)
        {
            // Also falls back when the generator implements IHandleType but its Type is null.
            return (syncRequestGenerator as IHandleType)?.Type ?? typeof(HandlingNoType);
        }
    }
}
