/*
 * Template for database actions that need elevated access. Execute always runs the access manager
 * first and then the subclass's OnAction, so a derived action never runs without that access step.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Managers;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    public abstract class VPDbElevatedActionManagerBase
    {
        private readonly IDboAccessManager   _accessManager;

        protected VPDbElevatedActionManagerBase(IDboAccessManager accessManager)
        {
            accessManager.RequireNotNull("accessManager");
            _accessManager = accessManager;
        }

        public void Execute()
        {
            _accessManager.Execute();

            OnAction();
        }

        /// <summary>
        /// Runs only after the access manager's Execute has returned.
        /// </summary>
        public abstract void OnAction();
    }
}
