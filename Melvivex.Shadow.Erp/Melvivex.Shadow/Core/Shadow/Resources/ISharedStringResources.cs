/*
 * Read-only display texts: five operation descriptions, the yes, no, back, confirm and
 * skip-confirmation labels, and an update confirmation.
 */
namespace Melvivex.Shadow.Core.Shadow.Resources
{
    public interface ISharedStringResources
    {
        string CreatingVPSchemaOperation { get; }
        string CreatingVPRoleOperation { get; }
        string CreatingVPDatabaseObjectsOperation { get; }
        string GrantingVPRoleOperation { get; }
        string MessageYes { get; }
        string MessageNo { get; }
        string VPDbUpdateConfirmation { get; }
        string MessageConfirmSkip { get; }
        string MessageBack { get; }
        string MessageConfirm { get; }
        string InitializingVPDatabaseObjectsOperation { get; }
    }
}
