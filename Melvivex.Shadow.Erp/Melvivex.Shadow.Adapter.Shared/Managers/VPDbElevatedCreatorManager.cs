/*
 * Supplies the action step for the dbo-access template: the inherited Execute first obtains
 * access, then OnAction hands off to the database creator manager.
 */
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.Managers;

namespace Melvivex.Shadow.Adapter.Shared.Managers
{
    /// <summary>
    /// Creates the database objects after the base class has first obtained dbo access.
    /// </summary>
    public class VPDbElevatedCreatorManager : VPDbElevatedActionManagerBase, IVPDbElevatedCreatorManager
    {
        private readonly IVPDbCreatorManager _vpDbCreatorManager;

        public VPDbElevatedCreatorManager(IDboAccessManager accessManager,
                                          IVPDbCreatorManager vpDbCreatorManager) : base(accessManager)
        {
            vpDbCreatorManager.RequireNotNull("vpDbCreatorManager");
            _vpDbCreatorManager = vpDbCreatorManager;
        }

        public override void OnAction()
        {
            // This blocks until the backup prompt completes, because the creator manager waits on
            // that task before running the create sequence.
            _vpDbCreatorManager.Execute();
        }
    }
}
