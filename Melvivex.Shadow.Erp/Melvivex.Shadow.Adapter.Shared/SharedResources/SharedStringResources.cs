/*
 * Exposes resource strings for database setup operations and confirmation prompts. Each property
 * reads the generated Properties.Resources class on every access, so the text follows that class's
 * culture lookup rather than being cached here.
 */
using Melvivex.Shadow.Core.Shadow.Resources;

namespace Melvivex.Shadow.Adapter.Shared.SharedResources
{
    public class SharedStringResources : ISharedStringResources
    {
        public string CreatingVPSchemaOperation
        {
            get { return Properties.Resources.CreatingVPSchemaOperation; }
        }

        public string CreatingVPRoleOperation
        {
            get { return Properties.Resources.CreatingVPRoleOperation; }
        }

        public string CreatingVPDatabaseObjectsOperation
        {
            get { return Properties.Resources.CreatingVPDatabaseObjectsOperation; }
        }

        public string GrantingVPRoleOperation
        {
            get { return Properties.Resources.CreatingVPDatabaseObjectsOperation; }
        }

        public string MessageYes
        {
            get { return Properties.Resources.MessageYes; }
        }

        public string MessageNo
        {
            get { return Properties.Resources.MessageNo; }
        }

        public string VPDbUpdateConfirmation
        {
            get { return Properties.Resources.VPDbUpdateConfirmation; }
        }

        public string MessageConfirmSkip
        {
            get { return Properties.Resources.MessageConfirmSkip; }
        }

        /// <summary>
        /// Reads SetupPreviousCaption, a resource whose name differs from the property's.
        /// </summary>
        public string MessageBack
        {
            get { return Properties.Resources.SetupPreviousCaption; }
        }

        public string InitializingVPDatabaseObjectsOperation
        {
            get { return Properties.Resources.InitializingVPDatabaseObjectsOperation; }
        }

        public string MessageConfirm
        {
            get { return Properties.Resources.MessageConfirm; }
        }
    }
}
