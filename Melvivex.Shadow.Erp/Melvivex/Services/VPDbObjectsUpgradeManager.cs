/*
 * Asks the user through a messenger message whether to update the sync database objects, then
 * blocks the calling thread until the answer arrives. A handler registered for this prompt's
 * completion message creates the objects on Yes or closes the application on No. It then sets the
 * completion source, which releases the wait.
 */
using Melvivex.Shadow.Core.Shadow.Resources;
using Melvivex.Shadow.Core.Shadow.Services;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using System.Diagnostics.CodeAnalysis;
using GalaSoft.MvvmLight.Messaging;
using System.Threading.Tasks;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Services
{
    public class VPDbObjectsUpgradeManager : IVPDbObjectsUpgradeManager
    {
        private readonly IMessenger _messenger;
        private readonly ISharedStringResources _stringResources;
        private readonly IVPDbObjectsCreator _vpDbObjectsCreator;
        private readonly IApplicationCloser _closer;

        public VPDbObjectsUpgradeManager(
            IMessenger messenger, 
            ISharedStringResources stringResources, 
            IVPDbObjectsCreator vpDbObjectsCreator, 
            IApplicationCloser closer)
        {
            messenger.RequireNotNull("messenger");
            stringResources.RequireNotNull("stringResources");
            vpDbObjectsCreator.RequireNotNull("vpDbObjectsCreator");
            closer.RequireNotNull("closer");

            _messenger = messenger;
            _stringResources = stringResources;
            _vpDbObjectsCreator = vpDbObjectsCreator;
            _closer = closer;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Execute()
        {
            var yesNoMessage = new YesNoWithActionsMessage
            {
                YesString = _stringResources.MessageYes,
                NoString = _stringResources.MessageNo,
                ConfirmPrompt = _stringResources.VPDbUpdateConfirmation,
            };

            TaskCompletionSource<object> completionSource = new TaskCompletionSource<object>();             

            // The prompt message itself is the registration token, so only completions sent with
            // that token reach this handler. keepTargetAlive holds the lambda strongly, so its
            // captured objects survive while Execute waits.
            _messenger.Register<CompletionMessage<YesNoWithActionsMessage, bool>>(this, yesNoMessage, b =>
            {
                if (b.Context)
                {
                    _vpDbObjectsCreator.CreateDatabaseObjects();
                }
                else
                {
                    _closer.Execute();
                }

                // If CreateDatabaseObjects throws, this line is never reached and the wait below
                // stays blocked.
                completionSource.SetResult(null);
            }, keepTargetAlive: true);

            _messenger.Send(yesNoMessage);

            // This blocks the calling thread until the handler sets the result. The completion
            // message therefore has to come from code that does not need this thread.
            completionSource.Task.Wait();
        }
    }
}
