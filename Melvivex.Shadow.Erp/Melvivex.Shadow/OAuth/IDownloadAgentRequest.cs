/*
 * Contract for a request that runs with a handler passed in, so the caller chooses which
 * IDownloadAgentHandler it works with.
 */
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.Logging;
using RalveVio.Core.VpAuth;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using System;

namespace Melvivex.Shadow.OAuth
{
    public interface IDownloadAgentRequest
    {
        void Execute(IDownloadAgentHandler handler);
    }
}
