/*
 * Builds the lookup tables that pair sync types with request generators and response handlers.
 * Both Map overloads use IHandleType.Type to test each item against the supported set, and the two
 * private no-op classes fill the gaps. The two maps are keyed differently: the generator map uses
 * each generator's own runtime class, while the handler map uses the handled sync type. The
 * handler map gets exactly one entry per supported type. The generator map can leave out
 * generators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Melvivex.Extensions;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Handlers.ResponseHandlers;

namespace Melvivex.Shadow.Dynamics.Handlers.RequestGenerators
{
    public static class SyncFromMelvivexHandlerExtensions
    {
        #region NullSyncRequestGenerator

        private class NullSyncRequestGenerator : ISyncRequestGenerator
        {
            public bool AppendToRequest(request request, object gpSyncTypeRequest, int offset, int chunkSize, out int copiedCount)
            {
                copiedCount = 0;
                return true;
            }

            public GPSyncTypeRequest GenerateSyncRequest(IEnumerable<GPSyncTypeRequest> existingRequests, int syncRequestId)
            {
                return null;
            }

            public bool IsEnabled { get { return false; } }

            public Shadow.Dynamics.Enums.SyncDirection SyncDirection { get { return Enums.SyncDirection.FromMelvivex; } }
        }
        #endregion NullSyncRequestGenerator

        /// <summary>
        /// Keys are generator.GetType(), not the handled type. Two generators of the same class
        /// make Dictionary.Add throw ArgumentException.
        /// </summary>
        public static IDictionary<Type, ISyncRequestGenerator> Map(this IEnumerable<ISyncRequestGenerator> requestGenerators, ISet<Type> supportedSyncTypes)
        {
            requestGenerators.RequireNotNull("requestGenerators");
            supportedSyncTypes.RequireNotNull("supportedSyncTypes");

            var results = new Dictionary<Type, ISyncRequestGenerator>();

            requestGenerators.ForEach(generator =>
                                          {
                                              var handleType = generator as IHandleType;
                                              if (handleType != null)
                                              {
                                                  // A generator that handles an unsupported type is
                                                  // dropped, so its class has no key in the result at
                                                  // all.
                                                  if (supportedSyncTypes.Contains(handleType.Type))
                                                      results.Add(generator.GetType(), generator);
                                              }
                                              else
                                              {
                                                  results.Add(generator.GetType(), new NullSyncRequestGenerator());
                                              }
                                          }
                );

            return results;
        }

        #region NullSyncResponseHandler

        /// <summary>
        /// Ignores the reader, id and payload, so responses for supported types with no real
        /// handler are consumed silently.
        /// </summary>
        private class NullSyncResponseHandler : ISyncResponseHandler
        {
            public void HandleResponse(XmlReader reader, int syncRequestId, string payload)
            {
            }
        }

        #endregion NullSyncResponseHandler

        public static IDictionary<Type, ISyncResponseHandler> Map(
            this IEnumerable<ISyncResponseHandler> fromMelvivexHandlers,
            ISet<Type> supportedSyncTypes)
        {
            fromMelvivexHandlers.RequireNotNull("requestGenerators");
            supportedSyncTypes.RequireNotNull("to");

            var results = new Dictionary<Type, ISyncResponseHandler>();


            // Index of handled type to handler, covering supported types only. If two handlers
            // claim the same supported type, ToDictionary throws ArgumentException.
            var handlerAsHanderType = fromMelvivexHandlers.Select(handler =>
                                                                  new { handler, handle = handler as IHandleType })
                                                          .Where(c => c.handle != null)
                                                          .Where(c => supportedSyncTypes.Contains(c.handle.Type))
                                                          .Select(c => new { ToType = c.handle.Type, c.handler })
                                                          .ToDictionary(x => x.ToType,
                                                                        x => x.handler);

            // Iterating the supported set, rather than the handlers, gives every supported type an
            // entry. For example, with supported {A, B} and only a handler for A, B maps to a
            // NullSyncResponseHandler.
            foreach (Type type in supportedSyncTypes)
            {
                ISyncResponseHandler value = handlerAsHanderType.ContainsKey(type)
                                         ? handlerAsHanderType[type]
                                         : new NullSyncResponseHandler();

                results.Add(type, value);
            }


            return results;
        }
    }
}
