/*
 * Contract for sync agent updates: whether an update should happen, asking the user when it is
 * optional, and a separate action for the mandatory case.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Properties;
using Melvivex.Shadow.Core.Shadow.Logging.MessageBodies;
using Melvivex.Shadow.Core.Shadow.Logging;
using Melvivex.Shadow.Core;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;
using System.Diagnostics.CodeAnalysis;
using System;

namespace Melvivex.Shadow
{
    public interface ISyncAgentVersionChecker
    {
        void MandatoryAction();
        bool UserConfirmToUpdateWhenOptional();
        bool ShouldSyncAgentUpdate();
    }
}
